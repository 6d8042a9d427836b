/*
 * Tests for the MDF-e history window, FormConMDFe. Every test gets a fresh database and substitute
 * SEFAZ in the constructor, and Dispose closes the window. Novo stores an MDF-e with its vehicle
 * and notes and moves it to the wanted status through the real commands. Abrir then opens the
 * window over those rows. The helpers read grid columns, pick rows, run the filter panel and press
 * toolbar items while collecting messages. Estado encodes which of six commands are enabled as a
 * string of 1 and 0.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Custom.Data;
using Garlavel.Controls;
using Xunit;
using static Garlavel.StatusMDFe;
using static Garlavel.Tests.AmbienteTeste;

namespace Garlavel.Tests
{
    /// <summary>Histórico de MDF-e (FormConMDFe): consulta, filtros, barra e ações sobre a linha.</summary>
    public class HistoricoTests : IDisposable
    {
        /// <summary>
        /// The message shown when a query returns no rows.
        /// </summary>
        const string Vazia = "Não foi encontrada nenhuma MDF-e para o período e seleção informados!";
        /// <summary>
        /// Static, so numbers keep increasing across tests in the same process. Tests therefore use
        /// the returned numbers rather than fixed ones.
        /// </summary>
        static int fNumero;
        FormConMDFe form;

        /// <summary>Base e SEFAZ substituta novas para cada teste.</summary>
        public HistoricoTests()
        {
            NovoBanco();
            IniciarSefaz();
        }

        /// <summary>Fecha o histórico.</summary>
        public void Dispose() => form?.Close();

        // Grava o MDF-e e o leva ao status pelos comandos; devolve o número.
        static int Novo(int dias, StatusMDFe status, params int[] links)
        {
            // The date is today minus dias. ErroMDFe starts as "Pendente", which is what an unsent
            // row shows.
            var m = new Tabela_MDFe { Numero = ++fNumero, Serie = 1, Dia = DateTime.Today.AddDays(-dias), Funcionario = 1, UFDescarga = "RS", RodMot_Nome = "José", RodMot_CPF = "52998224725", ErroMDFe = "Pendente" };
            using (DbSql db = new DbSql())
            {
                // Each MDF-e gets its own vehicle record.
                var v = new Tabela_MDFe_Veiculo { Placa = "IAB1D23", RENAVAM = "123", tpRod = TipoRodado.Truck, UF = "RS" };
                v.Gravar(db);
                m.RodVeiculo = v.Codigo;
                m.Gravar(db);
                foreach (int link in links) new Tabela_MDFe_Nota { CodigoMDFe = m.CodigoMDFe, Link = link }.Gravar(db);
            }
            int k = m.CodigoMDFe;
            var c = new Comandos();
            // The chain short-circuits. Not sent skips every command; every other status transmits
            // first, then Encerrado also closes and Cancelado also cancels. Any command whose
            // Sucesso is false fails the test.
            Assert.True((status == NaoEnviado || c.Transmitir(k).Sucesso) && (status != Encerrado || c.Encerrar(k).Sucesso) && (status != Cancelado || c.Cancelar(k, "Erro na digitacao do veiculo").Sucesso));
            return m.Numero;
        }

        // Um MDF-e de hoje (nota 1) por status, e o histórico aberto.
        void Abrir(params StatusMDFe[] status)
        {
            // Creates one MDF-e dated today, carrying note 1, for each status given.
            foreach (StatusMDFe s in status) Novo(0, s, 1);
            form = new FormConMDFe();
            // Swallows messages raised on load, such as the empty-query notice.
            Responder(() => { form.Show(); Application.DoEvents(); });
        }

        T Campo<T>(string nome) where T : Control => (T)form.Controls.Find(nome, true).Single();

        /// <summary>
        /// Returns the cell values of one column as strings, in row order.
        /// </summary>
        string[] Coluna(string coluna, string grade = "dataResultado") => Campo<DataGridView>(grade).Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[coluna].Value)).ToArray();

        int Numero() => int.Parse(Coluna("colNumero")[0]);

        /// <summary>
        /// Moving the current cell changes the current row, which the toolbar state and the note
        /// grid follow.
        /// </summary>
        void Selecionar(int linha) => Campo<DataGridView>("dataResultado").CurrentCell = Campo<DataGridView>("dataResultado")[0, linha];

        static Tabela_MDFe Ler(int numero)
        {
            // Loads the record by number. Single fails unless exactly one matches.
            using (DbSql db = new DbSql()) return DbTabelaDef.Carregar<Tabela_MDFe>(db, "Numero = " + numero).Single();
        }

        /// <summary>
        /// Presses a toolbar item, answers any question with resposta and returns the messages
        /// raised.
        /// </summary>
        string[] Clique(string item, DialogResult resposta = DialogResult.Yes, Action<Form> tratar = null) => Responder(() => Clicar(form, item), resposta, tratar).ToArray();

        void Filtrar(params string[] marcar)
        {
            Clicar(form, "Seleção");
            foreach (string nome in marcar) Campo<CheckBox>(nome).Checked = true;
            Clicar(form, "OK");
        }

        // 1/0 dos itens, na ordem do texto.
        string Estado()
        {
            var itens = Todos(form).OfType<ToolStrip>().SelectMany(b => b.Items.OfType<ToolStripDropDownItem>().SelectMany(p => p.DropDownItems.Cast<ToolStripItem>()).Concat(b.Items.Cast<ToolStripItem>()));
            // The order is fixed and "&" is stripped from captions. For example, "100001" means
            // only Transmitir and Deletar are enabled.
            return string.Concat("Transmitir|Imprimir DAMDFE|Encerrar|Incluir Condutor|Cancelar|Deletar".Split('|').Select(t => itens.First(i => i.Text.Replace("&", "") == t).Enabled ? 1 : 0));
        }

        [Fact]
        public void AbreComTodasAsDatasEAsNotasDaLinha()
        {
            // This one is 90 days old and not sent.
            Novo(90, NaoEnviado, 8);
            string chave = Ler(Novo(0, Autorizado, 1, 2)).ChaveMDFe;
            Novo(0, Encerrado, 6);
            Abrir();
            // Values are read column by column, two rows each. On opening, the 90-day unsent MDF-e
            // is listed and the Encerrado one is not.
            Assert.Equal(new[] { "0 - MDF-e Não enviado", "4 - MDF-e Autorizado", "ADMIN", "ADMIN", "", chave, "Pendente", "" },
                new[] { "colStatusMDFe", "colOperador", "colChaveMDFe", "colErro" }.SelectMany(c => Coluna(c)));
            Selecionar(1);
            // Row 1 is the authorized MDF-e with notes 1 and 2, shown as NF-e 1001 and 1002.
            Assert.Equal(new[] { "1001", "1002" }, Coluna("colNFeNumero", "dataNFe"));
        }

        [Fact]
        public void PeriodoEStatusFiltram()
        {
            string[] c = new[] { Novo(90, NaoEnviado, 8), Novo(2, NaoEnviado, 2), Novo(0, Encerrado, 1) }.Select(i => i.ToString()).ToArray();
            Abrir();
            Filtrar("checkEncerrado");
            // Once filtered, the period applies: the 90-day MDF-e drops out and the closed one
            // appears.
            Assert.Equal(new[] { c[1], c[2] }, Coluna("colNumero"));

            // Picking Ontem queries at once. No rows match, so the empty notice appears and the
            // filter panel stays open.
            Assert.Equal(new[] { Vazia }, Responder(() => Campo<FiltroPeriodo>("filtroPeriodo").Selecionar(FiltroPeriodo.Periodo.Ontem)));
            Assert.True(Campo<Panel>("panelFiltros").Visible);

            // A range from 99 to 60 days ago catches only the 90-day MDF-e.
            Campo<DataEdit>("dataInicial").Text = DateTime.Today.AddDays(-99).ToString("dd/MM/yyyy");
            Campo<DataEdit>("dataFinal").Text = DateTime.Today.AddDays(-60).ToString("dd/MM/yyyy");
            Filtrar();
            Assert.Equal(new[] { c[0] }, Coluna("colNumero"));

            Clicar(form, "Seleção");
            // Unchecking every status box must be refused when OK is pressed.
            foreach (var c2 in Todos(Campo<GroupBox>("groupStatus")).OfType<CheckBox>()) c2.Checked = false;
            Assert.Equal(new[] { "Nenhum Status de MDF-e foi selecionado!" }, Clique("OK"));
        }

        [Fact]
        public void ChaveDaNFeTrazOMDFeDaNota()
        {
            Novo(0, NaoEnviado, 1);
            int n = Novo(0, NaoEnviado, 2);
            Abrir();
            TextBox chave = Campo<TextBox>("txtChaveNFe");
            // This key belongs to the note carried only by MDF-e n, so the filter returns just n.
            chave.Text = "43261212345678000195550010000010021079348380";
            Filtrar();
            Assert.Equal(n, Numero());

            Clicar(form, "Seleção");
            chave.Text = chave.Text.Substring(1);
            Assert.Equal(new[] { "Informe os 44 dígitos da chave da NF-e." }, Clique("OK"));
            // Setting the text looks the key up at once, without pressing OK.
            Assert.Equal(new[] { "Não foi localizada a chave da NF-e." }, Responder(() => chave.Text = new string('9', 44)));
            // A nota existe, mas nenhum MDF-e a leva.
            Assert.Equal(new[] { "Não foi localizada a chave da NF-e." }, Responder(() => chave.Text = "43261212345678000195550010000010051079585952"));
            Assert.Equal(new[] { Vazia }, Clique("OK"));
        }

        [Fact]
        public void BarraSegueOStatusDaLinha()
        {
            Abrir(NaoEnviado, Autorizado, Encerrado, Cancelado);
            Filtrar("checkEncerrado", "checkCancelado");
            // Each string is the toolbar state for one row, in the order not sent, authorized,
            // closed, cancelled.
            Assert.Equal(new[] { "100001", "011110", "010000", "000000" }, Enumerable.Range(0, 4).Select(i =>
            {
                Selecionar(i);
                return Estado();
            }));
        }

        [Fact]
        public void TransmitirAtualizaALinha()
        {
            // De outro dia: gravar antes de transmitir mantém o dia da emissão.
            int n = Novo(5, NaoEnviado, 1);
            Abrir();
            // "Não" aos testes transmite à SEFAZ; a impressão é fechada.
            Assert.Contains("(Autorizado para testes)?", Clique("Transmitir", DialogResult.No, f => { if (f is FormOpeTransmitir) Clicar(f, "OK"); else f.Close(); }).Single());
            Assert.Equal(new[] { "4 - MDF-e Autorizado" }, Coluna("colStatusMDFe"));
            Assert.StartsWith("100 - Autorizado o uso do MDF-e", Coluna("colErro")[0]);
            // The issue date stays five days back after transmitting.
            Assert.Equal(DateTime.Today.AddDays(-5), Ler(n).Dia);
            Assert.Equal("011110", Estado());
        }

        [Fact]
        public void CancelarGravaOuAvisaARejeicao()
        {
            Abrir(Autorizado, Autorizado);
            int n = Numero();
            // Types the cancellation reason into the dialog's only text box.
            Action<Form> justificar = f => { Todos(f).OfType<TextBox>().Single().Text = "Erro na digitação do veículo"; Clicar(f, "OK"); };
            Assert.Contains("deseja cancelar", Clique("Cancelar", tratar: justificar).Single());
            Assert.Equal(new object[] { Cancelado, true }, new object[] { Ler(n).StatusMDFe, Ler(n).SITUACAO });
            // The cancelled MDF-e leaves the default list, so the other one moves to the top.
            Assert.Equal(n + 1, Numero());

            // Uma SEFAZ nova não conhece o MDF-e.
            IniciarSefaz();
            // A new SEFAZ rejects with code 217. The last message reports the rejection and the
            // record stays authorized.
            Assert.StartsWith("Erro ao cancelar MDF-e:\n217 - ", Clique("Cancelar", tratar: justificar).Last());
            Assert.Equal(Autorizado, Ler(n + 1).StatusMDFe);
        }

        [Fact]
        public void EncerrarGravaEncerrado()
        {
            Abrir(Autorizado);
            // Ticking Encerrado keeps the row visible after it is closed.
            Filtrar("checkEncerrado");
            Assert.Contains("deseja encerrar", Clique("Encerrar").Single());
            Assert.Equal(new[] { "3 - MDF-e Encerrado" }, Coluna("colStatusMDFe"));
            Assert.Equal(Encerrado, Ler(Numero()).StatusMDFe);
        }

        [Fact]
        public void IncluirCondutorGravaOMotorista()
        {
            Abrir(Autorizado);
            Assert.Empty(Clique("Incluir Condutor", tratar: f =>
            {
                // The name is saved trimmed. The event sequence becomes 1 and the status is
                // unchanged.
                Todos(f).OfType<TextBox>().Single().Text = " Maria Souza ";
                Todos(f).OfType<MaskedTextBox>().Single().Text = "11144477735";
                Clicar(f, "OK");
            }));
            Tabela_MDFe m = Ler(Numero());
            Assert.Equal(new object[] { "Maria Souza", "11144477735", 1, "4 - MDF-e Autorizado" }, new object[] { m.RodMot_Nome, m.RodMot_CPF, m.SeqEvento, Coluna("colStatusMDFe")[0] });
        }

        [Fact]
        public void DeletarSoNaoEnviado()
        {
            Abrir(NaoEnviado, Autorizado);
            int n = Numero();
            // Desabilitado no autorizado: o aviso só vem pelo comando.
            Selecionar(1);
            // The button is disabled for an authorized row, so command 4 is sent straight to the
            // handler to get its warning.
            Assert.Equal(new[] { "Somente MDF-e com status [Cadastro] ou [Pendência] podem ser deletadas!" }, Responder(() => typeof(FormConMDFe)
                .GetMethod("fMenu_Execute", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, new MenuInfoEventArgs(4) })));
            Selecionar(0);
            Assert.Contains("deseja deletar", Clique("Deletar").Single());
            Assert.Equal(n + 1, Numero());
            // After deleting the unsent MDF-e, one MDF-e and its one note row remain.
            using (DbSql db = new DbSql()) Assert.Equal(new object[] { 1L, 1L }, new[] { "TABELA_MDFE", "TABELA_MDFE_NOTA" }.Select(t => db.Escalar("SELECT COUNT(*) FROM " + t)));
        }
    }
}
