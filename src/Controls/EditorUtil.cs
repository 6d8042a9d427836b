using System.Collections.Generic;
using System.Windows.Forms;

namespace Garlavel.Controls
{
   /// <summary>
   /// Acompanha as alterações nos controles de edição de uma janela (caixas de texto, listas e
   /// caixas de marcar, em qualquer nível): Reset guarda os valores atuais e ExisteAlterado diz se
   /// algum mudou desde então.
   /// </summary>
   public class EditorUtil
   {
      private readonly Control.ControlCollection fControles;
      private readonly Dictionary<Control, object> fOriginais = new Dictionary<Control, object>();

      /// <summary>
      /// Construtor da classe
      /// </summary>
      /// <param name="controles">Controles da janela; os controles dentro deles também contam</param>
      public EditorUtil(Control.ControlCollection controles)
      {
         fControles = controles;
      }

      /// <summary>
      /// Guarda os valores atuais como originais.
      /// </summary>
      public void Reset()
      {
         fOriginais.Clear();
         Percorrer(fControles, (controle, valor) => fOriginais[controle] = valor);
      }

      /// <summary>
      /// Diz se algum controle tem valor diferente do guardado no último Reset.
      /// </summary>
      public bool ExisteAlterado()
      {
         bool alterado = false;
         Percorrer(fControles, (controle, valor) =>
         {
            object original;
            if (fOriginais.TryGetValue(controle, out original) && !Equals(original, valor))
            {
               alterado = true;
            }
         });
         return alterado;
      }

      /// <summary>
      /// Calls acao with each edit control and its value. An edit control's own children (the
      /// inner box of a combo, for one) are not visited.
      /// </summary>
      private static void Percorrer(Control.ControlCollection controles, System.Action<Control, object> acao)
      {
         foreach (Control controle in controles)
         {
            if (controle is TextBoxBase || controle is ComboBox)
            {
               acao(controle, controle.Text);
            }
            else if (controle is CheckBox)
            {
               acao(controle, ((CheckBox)controle).CheckState);
            }
            else if (controle is RadioButton)
            {
               acao(controle, ((RadioButton)controle).Checked);
            }
            else
            {
               Percorrer(controle.Controls, acao);
            }
         }
      }
   }
}
