using System.Windows.Forms;
using System.Drawing.Text;

namespace Garlavel.Controls
{
   /// <summary>
   /// Controle Padrão - Label
   /// </summary>
   public class LabelEdit : Label
   {
      protected override void OnPaint(PaintEventArgs e)
      {
         // Same text rendering as CheckBoxEdit.
         e.Graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
         base.OnPaint(e);
      }
   }
}
