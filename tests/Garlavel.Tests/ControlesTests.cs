/*
 * Tests for the edit controls and the password check. A small subclass exposes the protected key
 * handler, so a test can see whether a key is refused without a real keyboard. The other tests set
 * values directly and read them back. They cover the change tracking of EditorUtil, digit
 * filtering in InteiroEdit, date parsing in DataEdit, period shifting in FiltroPeriodo, and
 * FormSenha.Validar, which checks logins against a fresh database.
 */
using System;
using System.Windows.Forms;
using Garlavel.Controls;
using Xunit;

namespace Garlavel.Tests
{
    /// <summary>
    /// Regras dos controles de edição e da conferência de senha.
    /// </summary>
    public class ControlesTests
    {
        /// <summary>
        /// Exists only to reach the protected OnKeyPress of InteiroEdit from a test.
        /// </summary>
        private class InteiroTeste : InteiroEdit
        {
            public bool Recusa(char tecla)
            {
                // A KeyPressEventArgs built by hand goes through the same handler that typing
                // would use.
                KeyPressEventArgs e = new KeyPressEventArgs(tecla);
                // After the call, Handled set to true means the control swallowed the key. For
                // example, 'a' returns true and '7' returns false.
                OnKeyPress(e);
                return e.Handled;
            }
        }

        [Fact]
        public void EditorUtil_AcusaAlteracaoAteOValorVoltar()
        {
            using (Form form = new Form())
            {
                // The editors sit inside a panel and EditorUtil gets only form.Controls. The
                // asserts below show that changes to nested controls are still detected.
                Panel painel = new Panel();
                TextBox placa = new TextBox { Text = "ABC1234" };
                InteiroEdit tara = new InteiroEdit { Text = "10" };
                CheckBox marca = new CheckBox();
                painel.Controls.AddRange(new Control[] { placa, tara, marca });
                form.Controls.Add(painel);
                EditorUtil editor = new EditorUtil(form.Controls);
                // Reset records the current values as the baseline, and ExisteAlterado compares
                // against it. That is why setting the field back to "10" reports no change again.
                editor.Reset();
                Assert.False(editor.ExisteAlterado());
                tara.Text = "11";
                Assert.True(editor.ExisteAlterado());
                tara.Text = "10";
                Assert.False(editor.ExisteAlterado());
                marca.Checked = true;
                Assert.True(editor.ExisteAlterado());
                // A second Reset adopts the checked box as the new baseline, so the same state no
                // longer counts as a change.
                editor.Reset();
                Assert.False(editor.ExisteAlterado());
            }
        }

        [Fact]
        public void InteiroEdit_AceitaSoAlgarismos()
        {
            using (InteiroTeste numero = new InteiroTeste())
            {
                Assert.True(numero.Recusa('a'));
                Assert.True(numero.Recusa('-'));
                Assert.False(numero.Recusa('7'));
                // Backspace must pass through, or the user could not delete digits.
                Assert.False(numero.Recusa('\b'));
                // Assigning Text also filters: "12a3" keeps only its digits and becomes "123".
                numero.Text = "12a3";
                Assert.Equal("123", numero.Text);
                // Pasting at position 3 of "123" filters "x4.5" down to "45", which gives "12345".
                numero.SelectionStart = 3;
                numero.Paste("x4.5");
                Assert.Equal("12345", numero.Text);
                Assert.Equal(12345, numero.Value);
                // DBNull clears the control: Value reads 0 and EditValue reads null.
                numero.EditValue = DBNull.Value;
                Assert.Equal(0, numero.Value);
                Assert.Null(numero.EditValue);
                numero.EditValue = 42;
                Assert.Equal("42", numero.Text);
            }
        }

        [Fact]
        public void DataEdit_LeDiaMesAno()
        {
            // With the mask on, the text is read as dd/MM/yyyy.
            using (DataEdit data = new DataEdit { UseMaskFormat = true })
            {
                data.Text = "25/12/2024";
                Assert.Equal(new DateTime(2024, 12, 25), data.Value);
                // An impossible day such as 31 February gives DateTime.MinValue instead of
                // throwing.
                data.Text = "31/02/2024";
                Assert.Equal(DateTime.MinValue, data.Value);
                // Incomplete text also gives MinValue, and EditValue reports null.
                data.Text = "2512";
                Assert.Equal(DateTime.MinValue, data.Value);
                Assert.Null(data.EditValue);
                data.EditValue = new DateTime(2024, 3, 5);
                Assert.Equal("05/03/2024", data.Text);
                // Turning the mask off rewrites the text as bare digits, ddMMyyyy, without losing
                // the date.
                data.UseMaskFormat = false;
                Assert.Equal("05032024", data.Text);
                Assert.Equal(new DateTime(2024, 3, 5), data.Value);
            }
        }

        [Fact]
        public void FiltroPeriodo_MudaOPeriodoEAvisa()
        {
            using (DataEdit inicial = new DataEdit())
            using (DataEdit final = new DataEdit())
            using (FiltroPeriodo filtro = new FiltroPeriodo { DataInicialControl = inicial, DataFinalControl = final })
            {
                // Counts DateChanged notifications. The total checked at the end shows which calls
                // raise them.
                int avisos = 0;
                filtro.DateChanged += (s, e) => avisos++;
                inicial.EditValue = new DateTime(2024, 1, 1);
                final.EditValue = new DateTime(2024, 1, 31);
                // A whole month moves by months.
                filtro.Deslocar(1);
                // January 1–31 shifted by one month becomes February 1–29. The end lands on the
                // last day of February in the leap year, not on January 31 plus a month.
                Assert.Equal(new DateTime(2024, 2, 1), inicial.Value);
                Assert.Equal(new DateTime(2024, 2, 29), final.Value);
                // Another range moves by its own number of days.
                inicial.EditValue = new DateTime(2024, 3, 5);
                final.EditValue = new DateTime(2024, 3, 14);
                // March 5–14 spans 10 days counting both ends, so one step back moves both dates
                // 10 days: February 24 to March 4.
                filtro.Deslocar(-1);
                Assert.Equal(new DateTime(2024, 2, 24), inicial.Value);
                Assert.Equal(new DateTime(2024, 3, 4), final.Value);
                filtro.Selecionar(FiltroPeriodo.Periodo.MesAnterior);
                // The expected range is computed from today, so the test does not depend on the
                // run date. It runs from the first day of the previous month to the day before the
                // current month starts.
                DateTime mes = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                Assert.Equal(mes.AddMonths(-1), inicial.Value);
                Assert.Equal(mes.AddDays(-1), final.Value);
                // Three notifications come from the two Deslocar calls and the one Selecionar
                // call. The four direct EditValue assignments add none.
                Assert.Equal(3, avisos);
            }
        }

        [Fact]
        public void FormSenha_ConfereUsuarioESenha()
        {
            // A fresh database supplies the seeded users that these logins are checked against.
            AmbienteTeste.NovoBanco();
            int codigo;
            string nome;
            // The user name is matched after trimming and regardless of case. The call returns the
            // code and the name in upper case.
            Assert.True(FormSenha.Validar("  maria ", "maria", out codigo, out nome));
            Assert.Equal(2, codigo);
            Assert.Equal("MARIA", nome);
            // A wrong password fails even for an existing user.
            Assert.False(FormSenha.Validar("MARIA", "1234", out codigo, out nome));
            Assert.False(FormSenha.Validar("ninguem", "maria", out codigo, out nome));
        }
    }
}
