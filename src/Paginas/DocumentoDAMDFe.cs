using Custom.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Xml;
using ZXing;
using ZXing.Common;

namespace Garlavel.Paginas
{
    /// <summary>
    /// DAMDFE (Documento Auxiliar do MDF-e, modal rodoviário) de uma MDF-e gravada: emitente,
    /// identificação, chave em texto e em Code-128, protocolo, totais, veículo, condutor, chaves
    /// das NF-e e observações. As NF-e que não cabem na primeira folha seguem nas próximas.
    /// </summary>
    public class DocumentoDAMDFe : DocumentoPaginas
    {
        #region Propriedades
        private const float AlturaNFe = 14;
        private const float AlturaObservacoes = 90;
        private static readonly Font FonteLegenda = new Font("Arial", 6.5f);
        private static readonly Font FonteTexto = new Font("Arial", 8f);
        private static readonly Font FonteValor = new Font("Arial", 9f, FontStyle.Bold);
        private static readonly Font FonteAviso = new Font("Arial", 11f, FontStyle.Bold);
        private static readonly Font FonteTitulo = new Font("Arial", 18f, FontStyle.Bold);

        private readonly string fChave, fObservacoes, fEmitente = "";
        private readonly bool fHomologacao;
        private readonly List<string> fEmitenteLinhas = new List<string>();
        private readonly List<string> fChavesNFe = new List<string>();
        // Valores das linhas de células; a folha (índice 3 da identificação) entra ao desenhar.
        private readonly string[] fIdentificacao, fChaveProtocolo, fTotais, fVeiculoCondutor;
        private int fPagina, fProximaNFe;
        #endregion

        #region Construtores
        /// <summary>
        /// Lê a MDF-e <paramref name="codigoMDFe"/>: o registro, o XML assinado (ambiente, emissão,
        /// UF de carregamento e o protocolo da SEFAZ), o emitente, o veículo e as NF-e. Falha quando
        /// a MDF-e não existe ou ainda não tem chave de acesso.
        /// </summary>
        public DocumentoDAMDFe(DbSql db, int codigoMDFe)
        {
            Tabela_MDFe mdfe = DbTabelaDef.Carregar<Tabela_MDFe>(db, "CodigoMDFe = " + codigoMDFe).FirstOrDefault();
            if (mdfe == null)
                throw new InvalidOperationException(string.Format("A MDF-e de código {0} não foi encontrada.", codigoMDFe));
            fChave = StringUtil.SomenteNumeros(mdfe.ChaveMDFe ?? "");
            if (fChave.Length != 44)
                throw new InvalidOperationException(string.Format("A MDF-e número {0} não tem chave de acesso: transmita-a antes de imprimir.", mdfe.Numero));
            DocumentName = "DAMDFE " + fChave;
            DefaultPageSettings.Margins = new Margins(40, 40, 40, 40);
            fObservacoes = mdfe.Observacoes ?? "";

            XmlDocument xml = new XmlDocument();
            if (!string.IsNullOrEmpty(mdfe.XmlMDFe))
                xml.LoadXml(mdfe.XmlMDFe);
            string ambiente = ValorXml(xml, "tpAmb");
            fHomologacao = ambiente != null ? ambiente == "2" : Program.IsProject;
            string protocolo = ValorXml(xml, "nProt") ?? mdfe.ProtocoloMDFe ?? "";
            if (ValorXml(xml, "dhRecbto") != null)
                protocolo += " - " + DataXml(ValorXml(xml, "dhRecbto"));
            string ufCarga = ValorXml(xml, "UFIni");

            DataTable unidade = db.Consultar("SELECT * FROM TABELA_UNIDADE_NEGOCIO WHERE CODIGO = @p0",
                                             mdfe.Unidade_Negocio != 0 ? mdfe.Unidade_Negocio : db.IdUnidadeAtual);
            foreach (DataRow u in unidade.Rows)
            {
                fEmitente = Campo(u, "RAZAO_SOCIAL");
                fEmitenteLinhas.Add("CNPJ: " + Formatar(Campo(u, "CNPJ"), @"00\.000\.000\/0000\-00", 14) + "    IE: " + Campo(u, "IE"));
                fEmitenteLinhas.Add(Campo(u, "ENDERECO") + ", " + Campo(u, "NUMERO_ENDERECO") + " - " + Campo(u, "BAIRRO"));
                fEmitenteLinhas.Add(Campo(u, "CIDADE") + " - " + Campo(u, "UF") + "    CEP: " + Formatar(Campo(u, "CEP"), @"00000\-000", 8));
                fEmitenteLinhas.Add("Fone: " + Campo(u, "FONE"));
                ufCarga = ufCarga ?? Campo(u, "UF");
            }
            fIdentificacao = new[] { "58", mdfe.Serie.ToString(), mdfe.Numero.ToString(), "",
                                     DataXml(ValorXml(xml, "dhEmi")) ?? mdfe.Dia.ToString("dd/MM/yyyy HH:mm:ss"), ufCarga, mdfe.UFDescarga };
            fChaveProtocolo = new[] { AgruparChave(fChave), protocolo };

            Tabela_MDFe_Veiculo veiculo = DbTabelaDef.Carregar<Tabela_MDFe_Veiculo>(db, "Codigo = " + mdfe.RodVeiculo).FirstOrDefault()
                                          ?? new Tabela_MDFe_Veiculo();
            fVeiculoCondutor = new[] { veiculo.Placa, veiculo.RENAVAM, veiculo.UF, mdfe.RodMot_Nome,
                                       string.IsNullOrEmpty(mdfe.RodMot_CPF) ? "" : StringUtil.FormatarCPF(mdfe.RodMot_CPF) };

            decimal peso = 0, valor = 0;
            DataTable notas = db.Consultar("SELECT N.CHAVENFE, N.VALOR, N.PESO_BRUTO FROM TABELA_MDFE_NOTA M " +
                                           "INNER JOIN TABELA_NOTA1 N ON M.LINK = N.LINK WHERE M.CODIGOMDFE = @p0 ORDER BY N.NUMERO", codigoMDFe);
            foreach (DataRow nota in notas.Rows)
            {
                fChavesNFe.Add("NF-e " + AgruparChave(Campo(nota, "CHAVENFE")));
                valor += nota.IsNull("VALOR") ? 0 : Convert.ToDecimal(nota["VALOR"]);
                peso += nota.IsNull("PESO_BRUTO") ? 0 : Convert.ToDecimal(nota["PESO_BRUTO"]);
            }
            CultureInfo brasil = new CultureInfo("pt-BR");
            fTotais = new[] { fChavesNFe.Count.ToString(), peso.ToString("N3", brasil), valor.ToString("N2", brasil) };
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Separa a chave em grupos de 4 dígitos: "4326 1212 ...".
        /// </summary>
        public static string AgruparChave(string chave)
        {
            chave = StringUtil.SomenteNumeros(chave ?? "");
            return string.Join(" ", Enumerable.Range(0, (chave.Length + 3) / 4)
                                              .Select(i => chave.Substring(i * 4, Math.Min(4, chave.Length - i * 4))));
        }

        /// <summary>
        /// Desenha <paramref name="conteudo"/> em Code-128 (gerado pelo ZXing), centrado na área e
        /// com a altura dela; as barras têm largura inteira quando cabem, para sair nítidas.
        /// </summary>
        public static void DesenharCodigoBarras(Graphics g, string conteudo, RectangleF area)
        {
            BitMatrix matriz = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { PureBarcode = true, Margin = 0, Width = 1, Height = 1 }
            }.Encode(conteudo);
            float modulo = area.Width / matriz.Width;
            if (modulo >= 1)
                modulo = (float)Math.Floor(modulo);
            float esquerda = area.Left + (area.Width - modulo * matriz.Width) / 2;
            for (int x = 0, fim; x < matriz.Width; x = fim + 1)
            {
                for (fim = x; fim < matriz.Width && matriz[fim, 0]; fim++) { }
                if (fim > x)
                    g.FillRectangle(Brushes.Black, esquerda + x * modulo, area.Top, (fim - x) * modulo, area.Height);
            }
        }

        /// <inheritdoc/>
        protected override void Reiniciar()
        {
            fPagina = 0;
            fProximaNFe = 0;
        }

        /// <summary>
        /// A primeira folha traz o DAMDFE inteiro; as seguintes, a continuação da lista de NF-e.
        /// </summary>
        protected override bool DesenharPagina(Graphics g, Rectangle area)
        {
            fPagina++;
            float x = area.Left, w = area.Width, y = area.Top;
            if (fHomologacao)
            {
                Escrever(g, "AMBIENTE DE HOMOLOGAÇÃO - SEM VALOR FISCAL", FonteAviso, new RectangleF(x, y, w, 20), StringAlignment.Center, Brushes.Red);
                y += 22;
            }

            // NF-e por folha (duas por linha): a lista começa 372 abaixo na primeira (blocos da
            // identificação e folga) e 44 nas outras.
            int primeira = 2 * (int)((area.Bottom - AlturaObservacoes - 6 - y - 372) / AlturaNFe);
            int outras = 2 * (int)((area.Bottom - y - 44) / AlturaNFe);
            string folha = fPagina + "/" + (1 + (Math.Max(0, fChavesNFe.Count - primeira) + outras - 1) / outras);

            float fimLista = area.Bottom;
            if (fPagina == 1)
            {
                fIdentificacao[3] = folha;
                y = DesenharIdentificacao(g, x, y, w);
                fimLista -= AlturaObservacoes + 6;
                Celula(g, new RectangleF(x, fimLista + 6, w, AlturaObservacoes), "OBSERVAÇÕES", null);
                g.DrawString(fObservacoes, FonteTexto, Brushes.Black, new RectangleF(x + 3, fimLista + 20, w - 6, AlturaObservacoes - 22));
            }
            else
            {
                Linha(g, x, y, w, 34, new[] { 3f, 1f }, new[] { "DAMDFE - CONTINUAÇÃO DOS DOCUMENTOS VINCULADOS - CHAVE DE ACESSO", "FL" },
                      new[] { fChaveProtocolo[0], folha });
                y += 40;
            }

            g.DrawRectangle(Pens.Black, x, y, w, fimLista - y);
            int cabem = 2 * (int)((fimLista - y - 4) / AlturaNFe);
            for (int i = 0; i < cabem && fProximaNFe < fChavesNFe.Count; i++, fProximaNFe++)
                Escrever(g, fChavesNFe[fProximaNFe], FonteTexto, new RectangleF(x + 6 + (i % 2) * w / 2, y + 4 + (i / 2) * AlturaNFe, w / 2 - 12, AlturaNFe));
            return fProximaNFe < fChavesNFe.Count;
        }

        /// <summary>
        /// Blocos da primeira folha, do emitente ao título da lista de NF-e (368 de altura).
        /// Devolve onde a lista começa.
        /// </summary>
        private float DesenharIdentificacao(Graphics g, float x, float y, float w)
        {
            float esquerda = w * 0.62f;
            g.DrawRectangle(Pens.Black, x, y, w, 100);
            g.DrawLine(Pens.Black, x + esquerda, y, x + esquerda, y + 100);
            Escrever(g, fEmitente, FonteValor, new RectangleF(x + 6, y + 6, esquerda - 12, 16));
            for (int i = 0; i < fEmitenteLinhas.Count; i++)
                Escrever(g, fEmitenteLinhas[i], FonteTexto, new RectangleF(x + 6, y + 28 + i * 16, esquerda - 12, 16));
            Escrever(g, "DAMDFE", FonteTitulo, new RectangleF(x + esquerda, y + 14, w - esquerda, 32), StringAlignment.Center);
            using (StringFormat centro = new StringFormat { Alignment = StringAlignment.Center })
            {
                g.DrawString("Documento Auxiliar de Manifesto Eletrônico de Documentos Fiscais", FonteTexto, Brushes.Black,
                             new RectangleF(x + esquerda + 10, y + 54, w - esquerda - 20, 40), centro);
            }
            g.DrawRectangle(Pens.Black, x, y + 100, w, 20);
            Escrever(g, "MODAL RODOVIÁRIO DE CARGA", FonteValor, new RectangleF(x, y + 103, w, 16), StringAlignment.Center);
            y += 120;

            Linha(g, x, y, w, 34, new[] { 0.8f, 0.8f, 1.2f, 0.8f, 2.2f, 1f, 1f },
                  new[] { "MODELO", "SÉRIE", "NÚMERO", "FL", "DATA E HORA DE EMISSÃO", "UF CARREG.", "UF DESCARREG." }, fIdentificacao);
            Celula(g, new RectangleF(x, y + 34, w, 80), "CONTROLE DO FISCO", null);
            DesenharCodigoBarras(g, fChave, new RectangleF(x + w * 0.1f, y + 50, w * 0.8f, 56));
            y += 114;
            Linha(g, x, y, w, 34, new[] { 0.62f, 0.38f }, new[] { "CHAVE DE ACESSO", "PROTOCOLO DE AUTORIZAÇÃO" }, fChaveProtocolo);
            Linha(g, x, y + 34, w, 34, new[] { 1f, 1f, 1f }, new[] { "QTD. NF-e", "PESO TOTAL (KG)", "VALOR TOTAL DA CARGA (R$)" }, fTotais);
            Linha(g, x, y + 68, w, 16, new[] { 1f, 1f }, new[] { "VEÍCULO", "CONDUTOR" }, new string[2]);
            Linha(g, x, y + 84, w, 34, new[] { 0.5f, 0.7f, 0.3f, 1.1f, 0.6f }, new[] { "PLACA", "RENAVAM", "UF", "NOME", "CPF" }, fVeiculoCondutor);
            Linha(g, x, y + 118, w, 16, new[] { 1f }, new[] { "DOCUMENTOS VINCULADOS (CHAVES DAS NF-e)" }, new string[1]);
            return y + 134;
        }

        /// <summary>
        /// Uma linha de células que repartem a largura nas proporções dadas.
        /// </summary>
        private static void Linha(Graphics g, float x, float y, float w, float altura, float[] pesos, string[] legendas, string[] valores)
        {
            for (int i = 0; i < pesos.Length; i++)
            {
                float largura = w * pesos[i] / pesos.Sum();
                Celula(g, new RectangleF(x, y, largura, altura), legendas[i], valores[i]);
                x += largura;
            }
        }

        /// <summary>
        /// Caixa com a legenda pequena em cima e o valor em negrito embaixo.
        /// </summary>
        private static void Celula(Graphics g, RectangleF r, string legenda, string valor)
        {
            g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width, r.Height);
            Escrever(g, legenda, FonteLegenda, new RectangleF(r.X + 3, r.Y + 4, r.Width - 6, 12));
            Escrever(g, valor, FonteValor, new RectangleF(r.X + 3, r.Y + 16, r.Width - 6, r.Height - 17));
        }

        /// <summary>
        /// Texto do primeiro elemento MDF-e com esse nome no XML, ou null.
        /// </summary>
        private static string ValorXml(XmlDocument xml, string nome)
        {
            XmlNodeList nos = xml.GetElementsByTagName(nome, "http://www.portalfiscal.inf.br/mdfe");
            return nos.Count > 0 ? nos[0].InnerText : null;
        }

        /// <summary>
        /// Data e hora do XML ("2026-12-01T10:20:30-03:00") como escritas, em dd/MM/yyyy HH:mm:ss.
        /// </summary>
        private static string DataXml(string valor)
        {
            DateTimeOffset data;
            return DateTimeOffset.TryParse(valor, CultureInfo.InvariantCulture, DateTimeStyles.None, out data)
                ? data.DateTime.ToString("dd/MM/yyyy HH:mm:ss") : null;
        }

        private static string Campo(DataRow linha, string coluna)
        {
            return Convert.ToString(linha[coluna]).Trim();
        }

        /// <summary>
        /// Aplica a máscara quando o texto tem exatamente <paramref name="digitos"/> dígitos.
        /// </summary>
        private static string Formatar(string texto, string mascara, int digitos)
        {
            string numeros = StringUtil.SomenteNumeros(texto);
            return numeros.Length == digitos ? long.Parse(numeros).ToString(mascara) : texto;
        }
        #endregion
    }
}
