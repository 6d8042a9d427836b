using System;
using System.Windows.Forms;
using AxXtremeCommandBars;
using XtremeCommandBars;

namespace Garlavel.Controls
{
    /// <summary>Tema visual do programa.</summary>
    public abstract class Tema
    {
        /// <summary>Tema das barras de comando.</summary>
        public abstract XTPVisualTheme VisualTheme { get; }
    }

    /// <summary>Tema Office 2013: faixa branca, destaque azul.</summary>
    public class TemaOffice2013 : Tema
    {
        /// <inheritdoc/>
        public override XTPVisualTheme VisualTheme => XTPVisualTheme.xtpThemeOffice2013;
    }

    /// <summary>Aplica o tema e mostra as janelas do programa.</summary>
    public static class TemaUtil
    {
        /// <summary>O tema em uso (Office 2013 até outro ser aplicado).</summary>
        public static Tema Atual { get; private set; } = new TemaOffice2013();

        /// <summary>Passa a usar o tema do tipo dado (derivado de <see cref="Tema"/>) e o aplica às barras.</summary>
        public static void SetTema(Type tema, AxCommandBars barras)
        {
            Atual = (Tema)Activator.CreateInstance(tema);
            barras.VisualTheme = Atual.VisualTheme;
        }

        /// <summary>Mostra e ativa uma janela filha MDI (com MdiParent já definido).</summary>
        public static void Show(Form form)
        {
            form.Show();
            form.Activate();
        }

        /// <summary>Mostra um diálogo sobre a janela dona e devolve a resposta.</summary>
        public static DialogResult ShowDialog(Form form, IWin32Window owner)
        {
            return form.ShowDialog(owner);
        }
    }
}
