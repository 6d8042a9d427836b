using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Garlavel.Controls
{
   /// <summary>
   /// Caixa de data com máscara 00/00/0000 (dia/mês/ano).
   /// </summary>
   public class DataEdit : MaskedTextBox
   {
      /// <summary>
      /// Construtor da classe
      /// </summary>
      public DataEdit()
      {
         // The invariant culture makes the mask's date separator a "/" on any machine.
         Culture = CultureInfo.InvariantCulture;
         Mask = "00/00/0000";
         // A full date is typed over; inserting into it would find no room.
         InsertKeyMode = InsertKeyMode.Overwrite;
      }

      /// <summary>
      /// Nome do campo da tabela ligado ao controle.
      /// </summary>
      public string DataField { get; set; }

      /// <summary>
      /// Se Text traz as barras da máscara (true) ou só os algarismos (false).
      /// </summary>
      public bool UseMaskFormat
      {
         get { return TextMaskFormat != MaskFormat.ExcludePromptAndLiterals; }
         set { TextMaskFormat = value ? MaskFormat.IncludeLiterals : MaskFormat.ExcludePromptAndLiterals; }
      }

      /// <summary>
      /// Data digitada (dd/MM/aaaa); DateTime.MinValue quando incompleta ou inválida.
      /// </summary>
      public DateTime Value
      {
         get
         {
            DateTime data;
            string algarismos = new string(Text.Where(c => c >= '0' && c <= '9').ToArray());
            if (algarismos.Length == 8 && DateTime.TryParseExact(algarismos, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out data))
            {
               return data;
            }
            return DateTime.MinValue;
         }
      }

      /// <summary>
      /// Data como objeto: null quando incompleta. Uma data a mostra; null ou DBNull limpam a caixa.
      /// </summary>
      public object EditValue
      {
         get { return (Value == DateTime.MinValue) ? null : (object)Value; }
         set
         {
            if (value == null || value is DBNull)
            {
               Text = "";
            }
            else
            {
               Text = Convert.ToDateTime(value, CultureInfo.CurrentCulture).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            }
         }
      }
   }
}
