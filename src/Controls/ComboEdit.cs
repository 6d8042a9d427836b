using System.Windows.Forms;

namespace Garlavel.Controls
{
   /// <summary>
   /// Controle Padrão - ComboBox
   /// </summary>
   public class ComboEdit : ComboBox
   {
      /// <summary>
      /// Nome do campo da tabela ligado ao controle.
      /// </summary>
      public string DataField { get; set; }
   }
}
