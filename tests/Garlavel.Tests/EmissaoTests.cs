/*
 * Tests for MDF-e emission through the note list (FormConNotas) and the transmission dialog
 * (FormOpeTransmitir). Each test starts from a fresh database, so Ler can expect exactly one MDF-e
 * record. Forms are shown and pumped with DoEvents, then driven by control name or button caption.
 * AmbienteTeste.Responder collects the message boxes raised along the way and hands any opened
 * form to a handler. The list tests cover periods, the selection total and the UF, city and IBGE
 * checks that run before generation. The dialog tests cover the field checks, a failed send, a
 * resend, and a test authorization that is never sent.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Custom.Data;
using Garlavel.Paginas;
using Xunit;

namespace Garlavel.Tests
{
    /// <summary>
    /// Emissão de MDF-e: a lista de notas (FormConNotas) e o diálogo de transmissão (FormOpeTransmitir).
    /// </summary>
    public class EmissaoTests
    {
        /// <summary>
        /// Searches the whole control tree. Single makes a missing or duplicated name fail the
        /// test.
        /// </summary>
        private static T Campo<T>(Control form, string nome) where T : Control
        {
            return (T)form.Controls.Find(nome, true).Single();
        }

        private static int Veiculo()
        {
            using (DbSql db = new DbSql())
            {
                // Records a vehicle whose plate, IJK5L67, the dialog tests later expect in
                // comboVeiculo.
                Tabela_MDFe_Veiculo veiculo = new Tabela_MDFe_Veiculo { Placa = "IJK5L67", RENAVAM = "998877665", CapM3 = 60, CapKG = 25000, Tara = 8000, Tipo = 1, tpRod = TipoRodado.Truck, UF = "RS" };
                veiculo.Gravar(db);
                return veiculo.Codigo;
            }
        }

        private static FormConNotas AbrirNotas()
        {
            FormConNotas form = new FormConNotas();
            // Show followed by DoEvents lets the form's load work fill the grid before the test
            // reads it.
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static int[] Links(FormConNotas form)
        {
            // Reads the LINK column from the bound rows in display order, so the asserts check the
            // sort as well as the contents.
            return Campo<DataGridView>(form, "dataResultado").Rows.Cast<DataGridViewRow>().Select(r => Convert.ToInt32(((DataRowView)r.DataBoundItem)["LINK"])).ToArray();
        }

        private static void Selecionar(FormConNotas form, params int[] links)
        {
            DataGridView grade = Campo<DataGridView>(form, "dataResultado");
            grade.ClearSelection();
            foreach (DataGridViewRow linha in grade.Rows)
            {
                // Marks only the rows whose LINK was passed and clears every other row.
                linha.Selected = links.Contains(Convert.ToInt32(((DataRowView)linha.DataBoundItem)["LINK"]));
            }
        }

        private static void Preencher(Form form, string nome, string cpf)
        {
            Campo<ComboBox>(form, "comboNome").Text = nome;
            Campo<MaskedTextBox>(form, "textCPF").Text = cpf;
        }

        private static Tabela_MDFe Ler()
        {
            using (DbSql db = new DbSql())
            {
                // Loads every MDF-e with an empty filter. Single fails if the test created none or
                // more than one.
                return DbTabelaDef.CarregarTodos<Tabela_MDFe>(db, "").Single();
            }
        }

        [Fact]
        public void ListaAsNotasDoPeriodoESomaASelecao()
        {
            AmbienteTeste.NovoBanco();
            FormConNotas form = AbrirNotas();
            // The default period lists these six notes in this order.
            Assert.Equal(new[] { 5, 4, 10, 3, 2, 1 }, Links(form));
            Assert.True(Campo<Panel>(form, "panelResultado").Visible);

            // "Seleção" opens the filter panel. Choosing the option whose value is 30 widens the
            // list to include note 6, and index 5 widens it to ten notes.
            AmbienteTeste.Clicar(form, "Seleção");
            Assert.True(Campo<Panel>(form, "panelFiltros").Visible);
            Campo<ComboBox>(form, "comboFiltro").SelectedValue = 30;
            AmbienteTeste.Clicar(form, "OK");
            Assert.Equal(new[] { 6, 5, 4, 10, 3, 2, 1 }, Links(form));
            AmbienteTeste.Clicar(form, "Seleção");
            Campo<ComboBox>(form, "comboFiltro").SelectedIndex = 5;
            AmbienteTeste.Clicar(form, "OK");
            Assert.Equal(10, Links(form).Length);

            Selecionar(form, 1, 2);
            // Selecting notes 1 and 2 fills the two status bar panels with the count and their
            // summed value, 3880.90, in the grid's currency format.
            Assert.Equal(new[] { "2 Nota(s) selecionada(s)", string.Format("Valor Total Selecionado: R$ {0:###,###,##0.00}", 3880.90m) },
                Campo<StatusBar>(form, "statusResultado").Panels.Cast<StatusBarPanel>().Select(p => p.Text).ToArray());
            form.Close();
        }

        [Fact]
        public void GerarMDFeConfereUFCidadeECodigoIBGE()
        {
            AmbienteTeste.NovoBanco();
            using (DbSql db = new DbSql())
            {
                // The three updates blank one client's city, blank another's IBGE city code and
                // give a third the state EX. This gives the generate checks notes that break each
                // rule.
                db.Executar("UPDATE TABELA_CLI SET CIDADE = NULL WHERE CODIGO = 105");
                db.Executar("UPDATE TABELA_CLI SET CODIGO_CIDADE = NULL WHERE CODIGO = 102");
                db.Executar("UPDATE TABELA_CLI SET UF = 'EX' WHERE CODIGO = 103");
            }
            FormConNotas form = AbrirNotas();
            // Selects the given notes, presses "Gerar MDF-e" and returns the one message shown.
            // Single fails if generation raised more or fewer.
            Func<int[], string> gerar = links =>
            {
                Selecionar(form, links);
                return AmbienteTeste.Responder(() => AmbienteTeste.Clicar(form, "Gerar MDF-e")).Single();
            };
            // The wording is singular for one selected note and plural when several are selected.
            Assert.Equal("A nota selecionada não possui UF!", gerar(new[] { 5 }));
            Assert.Equal("Uma ou mais notas selecionadas não possuem UF!", gerar(new[] { 5, 1 }));
            Assert.Equal("A nota selecionada não possui Cidade!", gerar(new[] { 2 }));
            Assert.Equal("Uma ou mais notas selecionadas não possuem código IBGE!", gerar(new[] { 3, 1 }));
            // Notes 1 and 10 go to different destination states, which blocks a single MDF-e.
            Assert.StartsWith("As notas selecionadas têm mais de um estado de destino", gerar(new[] { 1, 10 }));
            Assert.StartsWith("O endereço do cliente é do estado [EX]", gerar(new[] { 4 }));
            form.Close();
        }

        [Fact]
        public void GerarAbreODialogoQueTransmiteImprimeETiraAsNotasDaLista()
        {
            AmbienteTeste.NovoBanco();
            // Starts the substitute SEFAZ that the transmission talks to.
            AmbienteTeste.IniciarSefaz();
            Veiculo();
            FormConNotas notas = AbrirNotas();
            Selecionar(notas, 1, 2);
            string[] dialogo = null;
            bool impressao = false;
            // Answering No to the test authorization question makes the dialog really transmit.
            // The handler sees each form that opens: it cancels the print preview, and it records,
            // fills and confirms the transmit dialog.
            Assert.Equal(new[] { "Você deseja gerar o MDF-e como (Autorizado para testes)?" }, AmbienteTeste.Responder(() => AmbienteTeste.Clicar(notas, "Gerar MDF-e"), DialogResult.No, f =>
            {
                if (f is FormImpressao)
                {
                    impressao = true;
                    AmbienteTeste.Clicar(f, "Cancelar");
                    return;
                }
                // Takes a snapshot of the dialog as it opens, before anything is filled in, for
                // comparison after it closes.
                dialogo = new[] { f.Text, Campo<Label>(f, "labelNumero").Text, Campo<Label>(f, "labelEstado").Text, Campo<TextBox>(f, "textStatus").Text,
                    Campo<ComboBox>(f, "comboModal").Text, Campo<ComboBox>(f, "comboVeiculo").Text, Campo<Label>(f, "labelVersaoMDFe").Text };
                Preencher(f, "JOSE DA SILVA", "52998224725");
                Campo<TextBox>(f, "textObservacoes").Text = "Entrega urgente";
                AmbienteTeste.Clicar(f, "OK");
            }));
            // The number is formatted with the 000,000 pattern, and a new MDF-e starts as not
            // sent, with the vehicle created above.
            Assert.Equal(new[] { "Transmitir MDF-e - AMBIENTE DE HOMOLOGAÇÃO", string.Format("Número do MDF-e: {0:000,000} - Série: 1", 1), "RS", "MDF-e Não enviado", "1 - Rodoviário", "IJK5L67", Program.VersaoAtual }, dialogo);
            Assert.True(impressao);
            // The notes that went into the MDF-e, 1 and 2, leave the list.
            Assert.Equal(new[] { 5, 4, 10, 3 }, Links(notas));

            Tabela_MDFe mdfe = Ler();
            // The stored record holds a 44-character access key, the protocol returned by the
            // substitute service, the typed driver data and RS as the unloading state.
            Assert.Equal(new object[] { StatusMDFe.Autorizado, 44, "900000000000001", "52998224725", "Entrega urgente", "RS" },
                new object[] { mdfe.StatusMDFe, mdfe.ChaveMDFe.Length, mdfe.ProtocoloMDFe, mdfe.RodMot_CPF, mdfe.Observacoes, mdfe.UFDescarga });
            Assert.StartsWith("100 - Autorizado", mdfe.ErroMDFe);
            using (DbSql db = new DbSql())
            {
                Assert.Equal(new[] { 1, 2 }, DbTabelaDef.CarregarTodos<Tabela_MDFe_Nota>(db, "").Select(n => n.Link).OrderBy(l => l).ToArray());
                // Number 1 is now used, so the next free number is 2.
                Assert.Equal(2, DbMDFeSql.GetMDFe_ProximoNumero(db));
            }
            notas.Close();
        }

        [Fact]
        public void DialogoConfereOsCamposEReenviaAposRejeicao()
        {
            AmbienteTeste.NovoBanco();
            Veiculo();
            // Opens the dialog straight from a list of links, without going through the note list.
            FormOpeTransmitir form = new FormOpeTransmitir(new[] { new InfoLink { Link = 1, UF = "RS" } }.ToList());
            form.Show();
            Application.DoEvents();
            // Presses OK, answers No to any question and returns the first message. Each call
            // below therefore reports only the first failing check.
            Func<string> ok = () => AmbienteTeste.Responder(() => AmbienteTeste.Clicar(form, "OK"), DialogResult.No).First();
            Assert.Equal("CPF do motorista não foi informado!", ok());
            Preencher(form, "", "52998224720");
            // The last two digits differ from the valid CPF used later, so the check-digit test
            // rejects it.
            Assert.Equal("CPF do motorista é inválido!", ok());
            Preencher(form, "", "52998224725");
            Assert.Equal("Nome do motorista não informado!", ok());
            Preencher(form, "JOSE DA SILVA", "52998224725");
            Campo<ComboBox>(form, "comboVeiculo").SelectedIndex = -1;
            Assert.Equal("Veículo não informado!", ok());

            // Sem servidor: a resposta fica em vermelho e gravada; o segundo envio leva o mesmo número.
            Campo<ComboBox>(form, "comboVeiculo").SelectedIndex = 0;
            // Nothing listens on port 1 of localhost, so the send fails.
            Config.Atual["MDFe.UrlRecepcao"] = "http://127.0.0.1:1/MDFeRecepcaoSinc";
            ok();
            TextBox retorno = Campo<TextBox>(form, "textRetorno");
            Assert.Equal(System.Drawing.Color.Red, retorno.ForeColor);
            // The error shown in red is also stored in ErroMDFe, and the record stays not sent.
            Assert.Equal(retorno.Text, Ler().ErroMDFe);
            Assert.Equal(StatusMDFe.NaoEnviado, Ler().StatusMDFe);

            AmbienteTeste.IniciarSefaz();
            // With the service running, the same dialog resends. The handler closes any form that
            // opens, such as the print preview.
            AmbienteTeste.Responder(() => AmbienteTeste.Clicar(form, "OK"), DialogResult.No, f => f.Close());
            Tabela_MDFe mdfe = Ler();
            // The resend keeps number 1. Characters 25 to 33 of the 44-digit access key are its
            // nine-digit MDF-e number field.
            Assert.Equal(new object[] { StatusMDFe.Autorizado, 1, "000000001" }, new object[] { mdfe.StatusMDFe, mdfe.Numero, mdfe.ChaveMDFe.Substring(25, 9) });
            form.Close();

            // Aberto pelo código: mostra o registro e trava o motorista, que já saiu de Não enviado.
            form = new FormOpeTransmitir(mdfe.CodigoMDFe);
            form.Show();
            Application.DoEvents();
            Assert.Equal(new object[] { "IJK5L67", "JOSE DA SILVA", "MDF-e Autorizado", mdfe.ErroMDFe, true, false },
                new object[] { Campo<ComboBox>(form, "comboVeiculo").Text, Campo<ComboBox>(form, "comboNome").Text, Campo<TextBox>(form, "textStatus").Text,
                    Campo<TextBox>(form, "textRetorno").Text, Campo<MaskedTextBox>(form, "textCPF").ReadOnly, Campo<ComboBox>(form, "comboNome").Enabled });

            // O motorista de um MDF-e anterior aparece na lista e preenche o CPF.
            form.Close();
            // A new dialog for another note offers the earlier driver in comboNome. Picking that
            // driver fills the CPF.
            form = new FormOpeTransmitir(new[] { new InfoLink { Link = 2, UF = "RS" } }.ToList());
            form.Show();
            Application.DoEvents();
            Campo<ComboBox>(form, "comboNome").SelectedIndex = 0;
            // Strips the mask and formats again, so the assert compares digits and not mask
            // layout.
            Assert.Equal("529.982.247-25", StringUtil.FormatarCPF(StringUtil.SomenteNumeros(Campo<MaskedTextBox>(form, "textCPF").Text)));
            form.Close();
        }

        [Fact]
        public void HomologacaoAutorizaParaTestesSemEnviar()
        {
            AmbienteTeste.NovoBanco();
            // The send URL is unreachable, yet answering Yes authorizes for tests without any
            // send. The record still gets a 44-character key, a signed XML and a dialog result of
            // OK.
            Config.Atual["MDFe.UrlRecepcao"] = "http://127.0.0.1:1/MDFeRecepcaoSinc";
            Veiculo();
            FormOpeTransmitir form = new FormOpeTransmitir(new[] { new InfoLink { Link = 1, UF = "RS" } }.ToList());
            form.Show();
            Application.DoEvents();
            Preencher(form, "JOSE DA SILVA", "52998224725");
            AmbienteTeste.Responder(() => AmbienteTeste.Clicar(form, "OK"), DialogResult.Yes, f => f.Close());
            Tabela_MDFe mdfe = Ler();
            Assert.Equal(new object[] { StatusMDFe.Autorizado, 44, DialogResult.OK }, new object[] { mdfe.StatusMDFe, mdfe.ChaveMDFe.Length, form.DialogResult });
            Assert.Contains("<Signature", mdfe.XmlMDFe);
            form.Close();
        }
    }
}
