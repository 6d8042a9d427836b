// Stands in for the Codejock ActiveX control suite (Xtreme SuiteControls: push button and tab control), which
// needs COM and cannot run under Mono. Written from the program's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using XtremeSuiteControls;

namespace AxXtremeSuiteControls
{
    /// <summary>
    /// Botão que avisa o clique por ClickEvent. O texto ficava no estado perdido do ActiveX: "OK". Estilo do
    /// sistema, porque o Mono não desenha o texto de botões comuns com menos de 22 pixels de altura.
    /// </summary>
    public class AxPushButton : Button, ISupportInitialize
    {
        /// <summary>Cria o botão.</summary>
        public AxPushButton()
        {
            Text = "OK";
            FlatStyle = FlatStyle.System;
        }

        /// <summary>Estado do ActiveX no designer (perdido; aceita null).</summary>
        public AxHost.State OcxState { get; set; }

        /// <summary>O botão foi clicado.</summary>
        public event EventHandler ClickEvent;

        /// <summary>Nada a fazer.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Nada a fazer.</summary>
        public void EndInit()
        {
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ClickEvent?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Controle de abas. Cada aba mostra um controle irmão (dado pela janela), que o formulário põe sobre a área
    /// da página (GetClientRect); os das outras abas ficam ocultos.
    /// </summary>
    public class AxTabControl : TabControl, ISupportInitialize
    {
        private readonly Dictionary<TabPage, Control> filhos = new Dictionary<TabPage, Control>();

        /// <summary>Estado do ActiveX no designer (perdido; aceita null).</summary>
        public AxHost.State OcxState { get; set; }

        /// <summary>Nada a fazer.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Nada a fazer.</summary>
        public void EndInit()
        {
        }

        /// <summary>Insere uma aba que mostra o controle da janela <paramref name="child"/> (não há imagens).</summary>
        public void InsertItem(int index, string caption, int child, int image)
        {
            var pagina = new TabPage(caption);
            TabPages.Insert(index, pagina);
            filhos[pagina] = FromHandle(new IntPtr(child));
            OnSelectedIndexChanged(EventArgs.Empty);
        }

        /// <summary>A aba da posição.</summary>
        public TabControlItem Item(int index)
        {
            return new TabControlItem(GetTabRect(index));
        }

        /// <summary>Área da página, em coordenadas do controle.</summary>
        public void GetClientRect(out int left, out int top, out int right, out int bottom)
        {
            new TabControlItem(DisplayRectangle).GetRect(out left, out top, out right, out bottom);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            foreach (var par in filhos)
            {
                par.Value.Visible = par.Key == SelectedTab;
                if (par.Key == SelectedTab)
                {
                    par.Value.BringToFront();
                }
            }
        }
    }
}

namespace XtremeSuiteControls
{
    /// <summary>Aba do controle de abas.</summary>
    public class TabControlItem
    {
        private readonly System.Drawing.Rectangle retangulo;

        internal TabControlItem(System.Drawing.Rectangle retangulo)
        {
            this.retangulo = retangulo;
        }

        /// <summary>Retângulo do cabeçalho da aba, em coordenadas do controle.</summary>
        public void GetRect(out int left, out int top, out int right, out int bottom)
        {
            left = retangulo.Left;
            top = retangulo.Top;
            right = retangulo.Right;
            bottom = retangulo.Bottom;
        }
    }
}
