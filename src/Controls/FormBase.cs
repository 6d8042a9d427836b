using System.Windows.Forms;

namespace Garlavel.Controls
{
   /// <summary>
   /// Janela base de todas as janelas do programa.
   /// </summary>
   public class FormBase : Form
   {
      /// <summary>
      /// Ajusta a janela (menu, dados) à interface MDI. A janela principal chama este método
      /// depois de mostrar uma janela filha; uma janela sem pai MDI o chama ao carregar.
      /// </summary>
      public virtual void OnInterface()
      {
      }
   }
}
