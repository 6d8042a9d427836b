using System;
using System.Windows.Forms;
using AxXtremeCommandBars;
using XtremeCommandBars;

namespace Garlavel.Controls
{
    /// <summary>Um tema visual do programa.</summary>
    public abstract class Tema
    {
        /// <summary>Tema das barras de comando.</summary>
        public abstract XTPVisualTheme VisualTheme { get; }
    }

    /// <summary>Tema Office 2013: faixa branca e destaque azul.</summary>
    public class TemaOffice2013 : Tema
    {
        /// <inheritdoc/>
        public override XTPVisualTheme VisualTheme => XTPVisualTheme.xtpThemeOffice2013;
    }

    /// <summary>Aplica o tema e mostra as janelas do programa.</summary>
    public static class TemaUtil
    {
        /// <summary>O tema em uso (Office 2013 até que outro seja aplicado).</summary>
        public static Tema Atual { get; private set; } = new TemaOffice2013();

        /// <summary>Passa a usar o tema do tipo dado e o aplica às barras.</summary>
        /// <param name="tema">Tipo do tema (derivado de <see cref="Tema"/>).</param>
        /// <param name="barras">Barras de comando que recebem o tema (pode ser null).</param>
        public static void SetTema(Type tema, AxCommandBars barras)
        {
            Atual = (Tema)Activator.CreateInstance(tema);
            if (barras != null)
            {
                barras.VisualTheme = Atual.VisualTheme;
            }
        }

        /// <summary>Mostra uma janela filha MDI (o MdiParent já vem definido).</summary>
        /// <param name="form">A janela.</param>
        public static void Show(Form form)
        {
            form.Show();
            form.Activate();
        }

        /// <summary>Mostra uma janela de diálogo sobre a dona e devolve a resposta.</summary>
        /// <param name="form">O diálogo.</param>
        /// <param name="owner">A janela dona.</param>
        public static DialogResult ShowDialog(Form form, IWin32Window owner)
        {
            return form.ShowDialog(owner);
        }
    }
}
