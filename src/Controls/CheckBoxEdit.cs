/*
 * Subclasses the WinForms CheckBox and CheckedListBox so that, before the base painting code runs,
 * the Graphics they draw with is set to one-bit, pixel-grid-fitted text without antialiasing.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;

namespace Garlavel.Controls
{
   /// <summary>
   /// Controle Padrão - CheckBox
   /// </summary>
   public class CheckBoxEdit : CheckBox
   {
      protected override void OnPaint(PaintEventArgs e)
      {
         // The hint is set on this paint pass's Graphics before the base call, so the base
         // painting and any Paint handlers see the one-bit, grid-fitted setting.
         e.Graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
         base.OnPaint(e);
      }
   }
}

namespace Garlavel.Controls
{
   /// <summary>
   /// Controle Padrão - CheckedListBox
   /// </summary>
   public class CheckedListBoxEdit : CheckedListBox
   {
      protected override void OnPaint(PaintEventArgs e)
      {
         // The Graphics is set before base.OnPaint for the same reason as in CheckBoxEdit.
         e.Graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
         base.OnPaint(e);
      }

      protected override void OnDrawItem(DrawItemEventArgs e)
      {
         // Item drawing gets its own Graphics in DrawItemEventArgs, so the hint must be set here
         // as well before base.OnDrawItem raises the DrawItem event.
         e.Graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
         base.OnDrawItem(e);
      }
   }
}
