using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Garlavel.Controls
{
   /// <summary>
   /// Caixa de texto que aceita só algarismos e dá o número inteiro digitado.
   /// </summary>
   public class InteiroEdit : TextBox
   {
      /// <summary>
      /// Nome do campo da tabela ligado ao controle.
      /// </summary>
      public string DataField { get; set; }

      /// <summary>
      /// Número digitado; 0 quando a caixa está vazia ou o número não cabe num inteiro.
      /// </summary>
      public int Value
      {
         get
         {
            int numero;
            return int.TryParse(Text, NumberStyles.None, CultureInfo.InvariantCulture, out numero) ? numero : 0;
         }
         set { Text = value.ToString(CultureInfo.InvariantCulture); }
      }

      /// <summary>
      /// Valor como objeto: null quando vazia. Aceita números; null ou DBNull limpam a caixa.
      /// </summary>
      public object EditValue
      {
         get { return (Text.Length == 0) ? null : (object)Value; }
         set
         {
            if (value == null || value is DBNull)
            {
               Text = "";
            }
            else
            {
               Text = Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }
         }
      }

      protected override void OnKeyPress(KeyPressEventArgs e)
      {
         // Control keys (backspace, Ctrl+C, Ctrl+V...) pass; other non-digits are dropped.
         if (!char.IsControl(e.KeyChar) && !(e.KeyChar >= '0' && e.KeyChar <= '9'))
         {
            e.Handled = true;
         }
         base.OnKeyPress(e);
      }

      protected override void OnTextChanged(EventArgs e)
      {
         // Pasted or assigned text keeps only its digits. Setting Text raises this again with the
         // clean text, and that call notifies the listeners.
         string algarismos = new string(Text.Where(c => c >= '0' && c <= '9').ToArray());
         if (algarismos != Text)
         {
            int posicao = Math.Max(0, SelectionStart - (Text.Length - algarismos.Length));
            Text = algarismos;
            SelectionStart = Math.Min(posicao, algarismos.Length);
            return;
         }
         base.OnTextChanged(e);
      }
   }
}
