/*
 * Checks the printed and exported pages. A barcode drawn for a key must decode back to the same
 * key, and a DAMDFe built from records saved in a fresh database must show that barcode plus a red
 * notice. A grid report must interleave each master row with its detail rows and paginate. The
 * HTML export must contain only the visible grid columns, with escaped text. Barcodes are read
 * back with ZXing, and grids are built unbound to a form through Grade, whose "!" header suffix
 * lets tests tell header text from property names.
 */
using Custom.Data;
using Garlavel.Cloud;
using Garlavel.Paginas;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZXing;

namespace Garlavel.Tests
{
    public class PaginasTests
    {
        private const string Chave = "43261212345678000195580010000000011000000017";

        private static string LerCodigoBarras(Bitmap imagem)
        {
            BarcodeReader leitor = new BarcodeReader();
            leitor.Options.PossibleFormats = new[] { BarcodeFormat.CODE_128 };
            leitor.Options.TryHarder = true;
            // Decoding is limited to CODE_128 with the slower TryHarder search. When nothing
            // decodes, the method returns null, so an assertion fails cleanly instead of throwing.
            return leitor.Decode(imagem)?.Text;
        }

        private static DataGridView Grade(DataTable tabela, params string[] colunas)
        {
            // AutoGenerateColumns is off, so only the listed columns exist. The grid gets its own
            // BindingContext so it binds rows without being placed on a form.
            DataGridView grade = new DataGridView { AutoGenerateColumns = false, BindingContext = new BindingContext() };
            foreach (string coluna in colunas)
                grade.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = coluna, HeaderText = coluna + "!", Visible = coluna != "CodigoMDFe" });
            grade.DataSource = new DataView(tabela);
            return grade;
        }

        [Fact]
        public void CodigoDeBarrasDaChaveLeDeVoltaAChave()
        {
            using (Bitmap imagem = new Bitmap(700, 100))
            using (Graphics g = Graphics.FromImage(imagem))
            {
                g.Clear(Color.White);
                // The barcode is drawn into a rectangle with a 10-pixel white margin on each side,
                // leaving quiet space for the reader.
                DocumentoDAMDFe.DesenharCodigoBarras(g, Chave, new RectangleF(10, 10, 680, 80));
                Assert.Equal(Chave, LerCodigoBarras(imagem));
            }
        }

        [Fact]
        public void DamdfeDeUmaMDFeGravadaEmHomologacao()
        {
            // Starts each run from an empty database, so the codes assigned below are the first
            // ones in it.
            AmbienteTeste.NovoBanco();
            int codigo;
            using (DbSql db = new DbSql())
            {
                Tabela_MDFe_Veiculo veiculo = new Tabela_MDFe_Veiculo { Placa = "ABC1D23", RENAVAM = "12345678901", UF = "RS" };
                // The vehicle is saved first so that its generated Codigo exists for the MDF-e's
                // RodVeiculo field.
                veiculo.Gravar(db);
                // The stored XML has tpAmb 2, the environment the test name calls homologation,
                // and that value is what triggers the warning checked below.
                string xml = "<mdfeProc xmlns=\"http://www.portalfiscal.inf.br/mdfe\"><MDFe><infMDFe><ide><tpAmb>2</tpAmb>" +
                             "<dhEmi>2026-12-01T10:20:30-03:00</dhEmi><UFIni>RS</UFIni></ide></infMDFe></MDFe><protMDFe><infProt>" +
                             "<nProt>943260000000001</nProt><dhRecbto>2026-12-01T10:21:00-03:00</dhRecbto></infProt></protMDFe></mdfeProc>";
                Tabela_MDFe mdfe = new Tabela_MDFe { Numero = 1, Serie = 1, Dia = DateTime.Today, Data_Inclusao = DateTime.Today,
                                                     Unidade_Negocio = 1, StatusMDFe = StatusMDFe.Autorizado, UFDescarga = "SC",
                                                     RodVeiculo = veiculo.Codigo, RodMot_Nome = "Motorista", RodMot_CPF = "52998224725",
                                                     ChaveMDFe = Chave, ProtocoloMDFe = "943260000000001", XmlMDFe = xml, Observacoes = "Teste" };
                mdfe.Gravar(db);
                codigo = mdfe.CodigoMDFe;
                // Two note rows are linked to the saved MDF-e, yet the assertion expects
                // everything to fit on a single page.
                new Tabela_MDFe_Nota { CodigoMDFe = codigo, Link = 1 }.Gravar(db);
                new Tabela_MDFe_Nota { CodigoMDFe = codigo, Link = 2 }.Gravar(db);

                using (DocumentoDAMDFe documento = new DocumentoDAMDFe(db, codigo))
                {
                    Bitmap pagina = documento.DesenharPaginas().Single();
                    Assert.Equal(Chave, LerCodigoBarras(pagina));
                    // Aviso de homologação em vermelho no alto da folha.
                    Assert.Contains(Enumerable.Range(0, 827 * 30), i => pagina.GetPixel(i % 827, 40 + i / 827).ToArgb() == Color.Red.ToArgb());
                }
            }
            // Código inexistente: o erro sai antes de qualquer diálogo.
            Assert.Throws<InvalidOperationException>(() => new Comandos().Imprimir(codigo + 1, true));
        }

        [Fact]
        public void RelatorioDaGradeTemODetalheDeCadaLinhaEQuebraPagina()
        {
            DataTable mestre = new DataTable();
            mestre.Columns.Add("CodigoMDFe", typeof(int));
            mestre.Columns.Add("Numero", typeof(int));
            DataTable detalhe = new DataTable();
            detalhe.Columns.Add("CodigoMDFe", typeof(int));
            detalhe.Columns.Add("ChaveNFe", typeof(string));
            // Each of the 30 master rows gets exactly two detail rows, with key i matching master
            // CodigoMDFe i.
            for (int i = 1; i <= 30; i++)
            {
                mestre.Rows.Add(i, 100 + i);
                detalhe.Rows.Add(i, "nota " + i + "a");
                detalhe.Rows.Add(i, "nota " + i + "b");
            }

            DocumentoGrid documento = new GridImprimir(new HostInfo(Config.Atual), Grade(mestre, "Numero"),
                                                       Grade(detalhe, "ChaveNFe", "CodigoMDFe"), "CodigoMDFe")
                                          .CriarDocumento("Empresa", "MDF-e", "", "1.0");

            Assert.Equal(90, documento.Linhas.Count);
            Assert.Equal(new[] { "101" }, documento.Linhas[0].Valores);
            Assert.Equal(new[] { "nota 1a" }, documento.Linhas[1].Valores);
            Assert.Equal(new[] { "nota 1b" }, documento.Linhas[2].Valores);
            Assert.False(documento.Linhas[3].Detalhe);
            Assert.Equal(new[] { "nota 30b" }, documento.Linhas[89].Valores);
            // The 90 lines are expected to need exactly two pages.
            Assert.Equal(2, documento.DesenharPaginas().Count);
        }

        [Fact]
        public void ExportacaoGravaAsColunasVisiveisEmHtml()
        {
            DataTable tabela = new DataTable();
            tabela.Columns.Add("CodigoMDFe", typeof(int));
            tabela.Columns.Add("Série", typeof(int));
            tabela.Columns.Add("ChaveMDFe", typeof(string));
            tabela.Rows.Add(7, 1, Chave);
            // The temporary file is deleted right after it is read, before any assertion can fail.
            string arquivo = Path.GetTempFileName();

            using (FormExportarExcelHml exportar = new FormExportarExcelHml(new HostInfo(Config.Atual)))
                exportar.Gravar(arquivo, "Consulta <MDF-e>", Grade(tabela, "CodigoMDFe", "Série", "ChaveMDFe"));

            string html = File.ReadAllText(arquivo);
            File.Delete(arquivo);
            Assert.Contains("charset=utf-8", html);
            Assert.Contains("<title>Consulta &lt;MDF-e&gt;</title>", html);
            Assert.Contains("<th>Série!</th><th>ChaveMDFe!</th></tr>", html);
            // The Série cell is written plain, while the long key string is expected to carry the
            // Excel text number format. The hidden CodigoMDFe column contributes neither header
            // nor cell.
            Assert.Contains("<td>1</td><td style=\"mso-number-format:'\\@'\">" + Chave + "</td>", html);
            Assert.DoesNotContain("CodigoMDFe!", html);
        }
    }
}
