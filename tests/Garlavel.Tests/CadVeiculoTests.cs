/*
 * Drives FormCadVeiculo as a user would, against a fresh database. Abrir seeds the vehicles by
 * placa and opens the form. The tests then set text boxes and combos found by name, press buttons
 * with AmbienteTeste.Clicar and answer message boxes with AmbienteTeste.Responder, which also
 * returns their texts. The labelStatus text tells the mode: "Registro n/total" while browsing
 * saved vehicles, "Inclusão" while a new one is edited.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Garlavel.Tests
{
    /// <summary>
    /// Cadastro de veículos (FormCadVeiculo) sobre a base de dados.
    /// </summary>
    public class CadVeiculoTests
    {
        /// <summary>
        /// Searches the whole control tree; Single throws if no control, or more than one, has that
        /// name.
        /// </summary>
        private static T Campo<T>(Form form, string nome) where T : Control
        {
            return (T)form.Controls.Find(nome, true).Single();
        }

        /// <summary>
        /// With no placas the vehicle table stays empty and the form opens in inclusion. Every
        /// seeded vehicle gets the same fields apart from the placa, so tests tell them apart only
        /// by placa.
        /// </summary>
        private static FormCadVeiculo Abrir(params string[] placas)
        {
            AmbienteTeste.NovoBanco();
            using (DbSql db = new DbSql())
            {
                foreach (string placa in placas)
                {
                    new Tabela_MDFe_Veiculo { Placa = placa, RENAVAM = "123", CapM3 = 30, CapKG = 9000, Tara = 4000, Tipo = 1, tpRod = TipoRodado.Truck, tpCar = TipoCarroceria.FechadaBau, prop = TipoPropriedade.TACAgregado, UF = "SC" }.Gravar(db);
                }
            }
            FormCadVeiculo form = new FormCadVeiculo();
            form.Show();
            // Processes the window messages queued by Show before the test reads or sets any
            // control.
            Application.DoEvents();
            return form;
        }

        private static void Preencher(Form form, string placa, string renavam, string m3, string kg, string tara)
        {
            // All five boxes are written on each call, so a blank argument clears what an earlier
            // call set.
            Campo<TextBox>(form, "textPlaca").Text = placa;
            Campo<TextBox>(form, "textRenavan").Text = renavam;
            Campo<TextBox>(form, "textCapacidadeM3").Text = m3;
            Campo<TextBox>(form, "textCapacidadeKg").Text = kg;
            Campo<TextBox>(form, "textTara").Text = tara;
        }

        private static string Status(Form form)
        {
            return Campo<Label>(form, "labelStatus").Text;
        }

        [Fact]
        public void AbreNoPrimeiroVeiculoEPercorreComABarra()
        {
            FormCadVeiculo form = Abrir("AAA1111", "BBB2222");
            Assert.Equal("Registro 1/2", Status(form));
            Assert.Equal("AAA1111", Campo<TextBox>(form, "textPlaca").Text);
            // The scroll bar counts from 1: value 2 shows the second of the two vehicles.
            Campo<HScrollBar>(form, "scrollRegistros").Value = 2;
            Assert.Equal(new[] { "Registro 2/2", "BBB2222", "SC", "02 - Fechada/Baú" },
                new[] { Status(form), Campo<TextBox>(form, "textPlaca").Text, Campo<ComboBox>(form, "comboEstado").Text, Campo<ComboBox>(form, "comboTipoCarroceria").Text });
            form.Close();
        }

        [Fact]
        public void SemVeiculoAbreEmInclusaoENovoTrazOsPadroes()
        {
            FormCadVeiculo form = Abrir();
            Assert.Equal("Inclusão", Status(form));
            form.Close();

            form = Abrir("AAA1111");
            AmbienteTeste.Clicar(form, "Novo");
            Assert.Equal("Inclusão", Status(form));
            // Novo fills the combos with these selected values, in the order of the names listed,
            // and disables the scroll bar while a new vehicle is edited.
            Assert.Equal(new object[] { 1, 6, 0, 0, "RS" }, new[] { "comboTipoVeiculo", "comboTipoRodado", "comboTipoCarroceria", "comboTipoPropriedade", "comboEstado" }.Select(n => Campo<ComboBox>(form, n).SelectedValue).ToArray());
            Assert.False(Campo<HScrollBar>(form, "scrollRegistros").Enabled);
            form.Close();
        }

        [Fact]
        public void GravarConfereOsCamposNaOrdemEIncluiOuAltera()
        {
            FormCadVeiculo form = Abrir("AAA1111");
            AmbienteTeste.Clicar(form, "Novo");
            // Clicks Gravar and answers OK to any message box. SingleOrDefault gives null when no
            // box opened and throws if more than one did.
            Func<string> gravar = () => AmbienteTeste.Responder(() => AmbienteTeste.Clicar(form, "Gravar")).SingleOrDefault();
            Assert.Equal("Placa não informada", gravar());
            // Each call fixes one more field, so the messages follow the order of the checks. The
            // padded lower-case placa still clashes with AAA1111, so placas are trimmed and
            // compared without regard to case.
            Preencher(form, " aaa1111 ", "", "", "", "");
            Assert.Equal("Placa já cadastrada para outro veículo", gravar());
            Preencher(form, "CCC3333", "", "", "", "");
            Assert.Equal("RENAVAN não informado", gravar());
            // A capacity of "0" counts as not informed.
            Preencher(form, "CCC3333", "98765", "0", "", "");
            Assert.Equal("Capacidade M³ não informada", gravar());
            Preencher(form, "CCC3333", "98765", "45", "", "");
            Assert.Equal("Capacidade Kg não informada", gravar());
            Preencher(form, "CCC3333", "98765", "45", "15000", "");
            Assert.Equal("Tara Kg não informada", gravar());
            Preencher(form, "CCC3333", "98765", "45", "15000", "6000");
            Campo<ComboBox>(form, "comboEstado").SelectedValue = "PR";
            Assert.Null(gravar());
            // After a new vehicle is saved, the form stays in inclusion mode.
            Assert.Equal("Inclusão", Status(form));

            using (DbSql db = new DbSql())
            {
                Tabela_MDFe_Veiculo novo = DbTabelaDef.Carregar<Tabela_MDFe_Veiculo>(db, "Placa = 'CCC3333'").Single();
                // The combos left untouched after Novo are saved with the values Novo set, and the
                // chosen state PR is kept.
                Assert.Equal(new object[] { "98765", 45, 15000, 6000, 1, TipoRodado.Outros, TipoCarroceria.NaoAplicavel, TipoPropriedade.Proprio, "PR" },
                    new object[] { novo.RENAVAM, novo.CapM3, novo.CapKG, novo.Tara, novo.Tipo, novo.tpRod, novo.tpCar, novo.prop, novo.UF });

                // Cancelar volta ao veículo recém-gravado; alterado, ele é gravado no lugar e mantém a própria placa.
                AmbienteTeste.Clicar(form, "Cancelar");
                Assert.Equal("Registro 2/2", Status(form));
                Campo<TextBox>(form, "textTara").Text = "6500";
                Assert.Null(gravar());
                // The new tara lands on the same Codigo and the count stays at 2, so saving an
                // existing vehicle updates it instead of adding one.
                Assert.Equal(6500, DbTabelaDef.Carregar<Tabela_MDFe_Veiculo>(db, "Codigo = " + novo.Codigo).Single().Tara);
                Assert.Equal(2, DbTabelaDef.CarregarTodos<Tabela_MDFe_Veiculo>(db, "").Count);
            }
            form.Close();
        }

        [Fact]
        public void DeletarPerguntaEExcluiMostrandoOPrimeiro()
        {
            FormCadVeiculo form = Abrir("AAA1111", "BBB2222");
            // Answering No leaves one message, the confirmation, and keeps both vehicles. Yes
            // deletes the shown vehicle and moves to the remaining one. Deleting the last vehicle
            // puts the form in inclusion.
            Assert.Single(AmbienteTeste.Responder(() => AmbienteTeste.Clicar(form, "Deletar"), DialogResult.No));
            Assert.Equal("Registro 1/2", Status(form));
            AmbienteTeste.Responder(() => AmbienteTeste.Clicar(form, "Deletar"), DialogResult.Yes);
            Assert.Equal(new[] { "Registro 1/1", "BBB2222" }, new[] { Status(form), Campo<TextBox>(form, "textPlaca").Text });
            AmbienteTeste.Responder(() => AmbienteTeste.Clicar(form, "Deletar"), DialogResult.Yes);
            Assert.Equal("Inclusão", Status(form));
            using (DbSql db = new DbSql())
            {
                Assert.Empty(DbTabelaDef.CarregarTodos<Tabela_MDFe_Veiculo>(db, ""));
            }
            form.Close();
        }

        [Fact]
        public void AlteracaoPendentePerguntaAoNavegarEAoFechar()
        {
            FormCadVeiculo form = Abrir("AAA1111", "BBB2222");
            // The private Scroll handler is called through reflection with a step from 1 to 2,
            // because setting Value does not raise the Scroll event.
            MethodInfo rolar = typeof(FormCadVeiculo).GetMethod("scrollRegistros_Scroll", BindingFlags.NonPublic | BindingFlags.Instance);
            ScrollEventArgs evento = new ScrollEventArgs(ScrollEventType.SmallIncrement, 1, 2);

            // Sim, com a placa vazia: a gravação falha e a barra fica no registro atual.
            Campo<TextBox>(form, "textPlaca").Text = "";
            // Responder gives Yes to every box, so the validation error that follows the save
            // prompt is answered too, and both texts come back in order.
            Assert.Equal(new[] { "O registro atual foi alterado.\nDeseja gravá-lo?", "Placa não informada" },
                AmbienteTeste.Responder(() => rolar.Invoke(form, new object[] { null, evento }), DialogResult.Yes));
            // The failed save makes the handler write the old position back into NewValue, so the
            // bar stays on record 1.
            Assert.Equal(1, evento.NewValue);

            // Sim ao fechar com a placa vazia mantém a janela; Não descarta a alteração.
            AmbienteTeste.Responder(() => form.Close(), DialogResult.Yes);
            Assert.False(form.IsDisposed);
            AmbienteTeste.Responder(() => form.Close(), DialogResult.No);
            Assert.True(form.IsDisposed);
            // Only the No answer lets the form close. The database still holds AAA1111, so the
            // blanked placa was never written.
            using (DbSql db = new DbSql())
            {
                Assert.Equal("AAA1111", DbTabelaDef.CarregarTodos<Tabela_MDFe_Veiculo>(db, "")[0].Placa);
            }
        }
    }
}
