using System.Drawing;
using System.Windows.Forms;

namespace Garlavel.Controls
{
   /// <summary>
   /// Linha horizontal que separa áreas de uma janela, desenhada no meio da altura do controle.
   /// </summary>
   public class ShapeControl : Control
   {
      private Color fLineColor = SystemColors.ControlDark;

      /// <summary>
      /// Construtor da classe
      /// </summary>
      public ShapeControl()
      {
         SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
            ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
         SetStyle(ControlStyles.Selectable, false);
         TabStop = false;
      }

      /// <summary>
      /// Cor da linha.
      /// </summary>
      public Color LineColor
      {
         get { return fLineColor; }
         set
         {
            fLineColor = value;
            Invalidate();
         }
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);
         int meio = Height / 2;
         using (Pen caneta = new Pen(fLineColor))
         {
            e.Graphics.DrawLine(caneta, 0, meio, Width - 1, meio);
         }
      }
   }
}
