/*
 * Drives MenuInfo through the Windows Forms strips it creates on a form and checks how those
 * strips behave. CriarMenu attaches the command bars to a fresh form. It also subscribes Execute
 * so that every reported IconeID lands in the shared list acionados. Each test adds buttons,
 * popups or panes and then finds the resulting ToolStrip or StatusStrip items by their text. It
 * clicks or reads those items and compares what reached Execute or the item state with the
 * expected ids.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AxXtremeCommandBars;
using Garlavel.Controls;
using XtremeCommandBars;
using Xunit;

namespace Garlavel.Tests
{
    /// <summary>
    /// Regras do MenuInfo: os comandos chegam a Execute com o seu id, e SetEnabled/SetVisible/SetChecked
    /// alcançam o controle do id.
    /// </summary>
    public class MenuInfoTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so this list only ever holds the ids
        /// clicked within the current test.
        /// </summary>
        private readonly List<int> acionados = new List<int>();

        /// <summary>Formulário de janela filha com as barras anexadas e o menu da barra de ferramentas.</summary>
        private MenuInfo CriarMenu(Form form, out AxCommandBars barras)
        {
            barras = new AxCommandBars();
            form.Controls.Add(barras);
            // The bars are attached to the form's window handle, which makes the form create its
            // handle before MenuInfo is built on top of it.
            barras.AttachToWindow(form.Handle.ToInt32());
            var menu = new MenuInfo(barras, Repositorio.Current.Icons, true, XTPBarPosition.xtpBarTop, true);
            menu.Execute += (s, e) => acionados.Add(e.IconeID);
            return menu;
        }

        /// <summary>
        /// Single throws when no item or more than one item carries the text, so every lookup also
        /// asserts that the label is unique in that collection.
        /// </summary>
        private static ToolStripItem Item(ToolStripItemCollection itens, string texto)
        {
            return itens.Cast<ToolStripItem>().Single(i => i.Text == texto);
        }

        [Fact]
        public void Execute_InformaOIdDoBotaoEDoItemDoMenuClicados()
        {
            using (var form = new Form())
            {
                var menu = CriarMenu(form, out _);
                // Novo is added but never clicked, and the popup id 50 is not clicked directly
                // either, so neither id may appear among the recorded ids.
                menu.AdicionarControle(1, "&Novo", "", true, false, false);
                menu.AdicionarControle(3, "&Gravar", "", true, false, false);
                var popup = menu.AdicionarPopUp(50, "MDF Eletrônico", "", true, false);
                menu.AdicionarControleDoPopUp(popup, 17, "&Transmitir", "", true, false, null);
                var barra = form.Controls.OfType<ToolStrip>().Single();

                Item(barra.Items, "&Gravar").PerformClick();
                var suspenso = (ToolStripDropDownItem)Item(barra.Items, "MDF Eletrônico");
                Item(suspenso.DropDownItems, "&Transmitir").PerformClick();

                // Only the two clicked leaf items are recorded, in click order: 3 from the toolbar
                // button, then 17 from inside the dropdown.
                Assert.Equal(new[] { 3, 17 }, acionados);
            }
        }

        [Fact]
        public void AdicionarPane_SoOPainelClicavelAcionaExecute()
        {
            using (var form = new Form())
            {
                var menu = CriarMenu(form, out var barras);
                menu.AdicionarPane(barras.StatusBar, 9001, false, "Empresa", "Empresa Licenciada");
                // The first pane is found by its third argument, while this pane has an empty
                // third argument and is found by its fourth, the tooltip-like text.
                menu.AdicionarPane(barras.StatusBar, 9014, true, "", "Local da Instalação");
                var status = form.Controls.OfType<StatusStrip>().Single();

                Item(status.Items, "Empresa").PerformClick();
                Item(status.Items, "Local da Instalação").PerformClick();

                // Both panes are clicked, but only the one added with true reports its id, so 9001
                // is absent.
                Assert.Equal(new[] { 9014 }, acionados);
            }
        }

        [Fact]
        public void SetEnabledVisibleChecked_AlcancamOControleDoId()
        {
            using (var form = new Form())
            {
                var menu = CriarMenu(form, out _);
                menu.AdicionarControle(70, "&Seleção", "", true, false, false);
                // Control 71 is added with different flags from 70 and starts hidden, as the next
                // assertion checks.
                menu.AdicionarControle(71, "&Notas", "", false, true, false);
                var notas = (ToolStripButton)Item(form.Controls.OfType<ToolStrip>().Single().Items, "&Notas");
                Assert.False(menu.FindControl(71).Visible);

                menu.SetVisible(71, true);
                menu.SetChecked(71, true);
                menu.SetEnabled(71, false);

                // Available is read instead of the button's Visible because the form is never
                // shown, and a ToolStripItem only reports Visible when it is actually displayed.
                Assert.True(menu.FindControl(71).Visible && notas.Available);
                Assert.True(notas.Checked);
                Assert.False(notas.Enabled);
                // Control 70 keeps its state, which shows that the setters reach only the control
                // with the given id.
                Assert.True(menu.FindControl(70).Enabled);
            }
        }

        [Fact]
        public void MenuDaJanelaPrincipal_PublicaAsBarrasEmCommandBarsDefault()
        {
            using (var form = new Form())
            {
                var barras = new AxCommandBars();
                form.Controls.Add(barras);
                // With false as the third argument and no AttachToWindow call, building the menu
                // and adding a ribbon is expected to make this AxCommandBars the instance exposed
                // by CommandBars.Default.
                new MenuInfo(barras, Repositorio.Current.Icons, false, XTPBarPosition.xtpBarTop, true).AddRibbonBar("Ribbon");
                Assert.Same(barras, CommandBars.Default.axCommandBars);
            }
        }
    }
}
