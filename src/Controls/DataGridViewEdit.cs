using System.Drawing;
using System.Windows.Forms;

namespace Garlavel.Controls
{
   /// <summary>
   /// Controle Padrão - DataGridView, com uma borda de 1 pixel na cor BorderColor.
   /// </summary>
   public class DataGridViewEdit : DataGridView
   {
      private Color fBorderColor = SystemColors.ControlDark;

      /// <summary>
      /// Construtor da classe: a grade mostra só as colunas declaradas pelo designer.
      /// </summary>
      public DataGridViewEdit()
      {
         AutoGenerateColumns = false;
      }

      /// <summary>
      /// Cor da borda desenhada em volta da grade.
      /// </summary>
      public Color BorderColor
      {
         get { return fBorderColor; }
         set
         {
            fBorderColor = value;
            Invalidate();
         }
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);
         using (Pen caneta = new Pen(fBorderColor))
         {
            e.Graphics.DrawRectangle(caneta, 0, 0, Width - 1, Height - 1);
         }
      }

      protected override void OnSelectionChanged(System.EventArgs e)
      {
         // Mono reports the selection while the bound rows are being cleared, when they no longer
         // have a data item; the change is reported again once the new rows are bound.
         foreach (DataGridViewRow linha in SelectedRows)
         {
            if (linha.DataBoundItem == null) return;
         }
         if (CurrentRow != null && CurrentRow.DataBoundItem == null) return;
         base.OnSelectionChanged(e);
      }

      protected override void OnResize(System.EventArgs e)
      {
         base.OnResize(e);
         // The border moves with the size, so the whole grid is painted again.
         Invalidate();
      }
   }
}
