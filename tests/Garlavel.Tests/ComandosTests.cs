/*
 * Runs the MDF-e commands of Comandos against the substitute SEFAZ server and checks both the
 * returned InfoResult and what was saved. Each test that transmits starts from NovoMDFe, which
 * gives it a fresh database and a fresh server with no MDF-e on record, so the server's answers
 * depend only on that test's calls. Messages begin with a status code and a hyphen, which the
 * tests match. The XML kept in XmlMDFe is parsed again and its signature checked with SignedXml.
 * The access-key helpers and the justification cleanup of FormOpeCancelar are tested on their own.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.Xml;
using System.Windows.Forms;
using System.Xml;
using Custom.Data;
using LanreRio.Utils;
using Xunit;

namespace Garlavel.Tests
{
    /// <summary>
    /// Comandos do MDF-e contra o servidor substituto da SEFAZ: transmissão, eventos, exclusão e regras.
    /// </summary>
    public class ComandosTests
    {
        /// <summary>
        /// This is the namespace of the MDF-e elements; lookups by tag name must pass it or they
        /// find nothing.
        /// </summary>
        const string Ns = "http://www.portalfiscal.inf.br/mdfe";

        /// <summary>
        /// Grava um MDF-e como FormOpeTransmitir (veículo, registro, vínculos com as notas) numa base nova.
        /// </summary>
        static int NovoMDFe(params int[] links)
        {
            // NovoBanco builds a new Config.Atual, and IniciarSefaz then points its two MDF-e URLs
            // at the new server's port.
            AmbienteTeste.NovoBanco();
            AmbienteTeste.IniciarSefaz();
            using (DbSql db = new DbSql())
            {
                var veiculo = new Tabela_MDFe_Veiculo
                {
                    Placa = "IAB-1D23", RENAVAM = "12345678901", CapKG = 15000, CapM3 = 60, Tara = 8000,
                    tpCar = TipoCarroceria.FechadaBau, tpRod = TipoRodado.Truck, prop = TipoPropriedade.Proprio, UF = "RS"
                };
                veiculo.Gravar(db);
                // The number comes from GetMDFe_ProximoNumero and is recorded afterwards with
                // UpdateMDFe_Numero, so another MDF-e in the same database would get the next
                // number.
                var mdfe = new Tabela_MDFe
                {
                    Numero = DbMDFeSql.GetMDFe_ProximoNumero(db), Serie = 1, Dia = DateTime.Today, Data_Inclusao = DateTime.Today,
                    Unidade_Negocio = db.IdUnidadeAtual, Funcionario = 1, StatusMDFe = StatusMDFe.NaoEnviado, UFDescarga = "RS",
                    RodVeiculo = veiculo.Codigo, RodMot_Nome = "José da Silva", RodMot_CPF = "52998224725", Observacoes = "Carga frágil"
                };
                mdfe.Gravar(db);
                // Each link ties the MDF-e to a note of the erp.sql seed, and those notes decide
                // the unload towns, values and weights in the XML.
                foreach (int link in links)
                {
                    new Tabela_MDFe_Nota { CodigoMDFe = mdfe.CodigoMDFe, Link = link }.Gravar(db);
                }
                DbMDFeSql.UpdateMDFe_Numero(db, mdfe.Numero, mdfe.Serie);
                return mdfe.CodigoMDFe;
            }
        }

        static int Autorizado()
        {
            int codigo = NovoMDFe(1, 2);
            InfoResult resultado = new Comandos().Transmitir(codigo);
            // Passing the message makes a failed transmission show the server's answer in the test
            // output.
            Assert.True(resultado.Sucesso, resultado.Mensagem);
            return codigo;
        }

        static Tabela_MDFe Ler(int codigo)
        {
            using (DbSql db = new DbSql())
            {
                return DbTabelaDef.Carregar<Tabela_MDFe>(db, "CodigoMDFe = " + codigo).Single();
            }
        }

        static XmlDocument Xml(string texto)
        {
            // Whitespace is kept because the signature digest covers the exact text, and
            // reformatting would make a valid signature fail.
            var documento = new XmlDocument { PreserveWhitespace = true };
            documento.LoadXml(texto);
            return documento;
        }

        static string Texto(XmlDocument documento, string nome)
        {
            return documento.GetElementsByTagName(nome, Ns)[0].InnerText;
        }

        static bool AssinaturaValida(XmlDocument documento)
        {
            // CheckSignature with no key uses the key carried in the signature's KeyInfo. It
            // confirms the document is unchanged since signing, not who signed it.
            var assinado = new SignedXml(documento);
            assinado.LoadXml((XmlElement)documento.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
            return assinado.CheckSignature();
        }

        [Fact]
        public void Transmitir_Autoriza_E_GuardaChaveProtocoloEMdfeProc()
        {
            int codigo = NovoMDFe(1, 2, 6);

            InfoResult resultado = new Comandos().Transmitir(codigo);

            Assert.True(resultado.Sucesso, resultado.Mensagem);
            Tabela_MDFe registro = Ler(codigo);
            Assert.Equal(StatusMDFe.Autorizado, registro.StatusMDFe);
            Assert.Equal("100 - Autorizado o uso do MDF-e - Protocolo: " + registro.ProtocoloMDFe, resultado.Mensagem);
            // The stored protocol has 15 characters and is the one quoted in the message and in
            // nProt.
            Assert.Equal(15, registro.ProtocoloMDFe.Length);
            // The first 35 digits are, in order: the state code 43, the year and month of issue,
            // the CNPJ from the test certificate, model 58, series 001, the nine-digit number and
            // emission type 1. The random code and check digit that follow are not compared.
            Assert.Equal("43" + DateTime.Now.ToString("yyMM") + "12345678000195" + "58" + "001" + registro.Numero.ToString("D9") + "1",
                registro.ChaveMDFe.Substring(0, 35));
            XmlDocument xml = Xml(registro.XmlMDFe);
            Assert.Equal("mdfeProc", xml.DocumentElement.LocalName);
            Assert.Equal(registro.ProtocoloMDFe, Texto(xml, "nProt"));
            Assert.Equal("MDFe" + registro.ChaveMDFe, ((XmlElement)xml.GetElementsByTagName("infMDFe", Ns)[0]).GetAttribute("Id"));
            // Notas 1 e 6 descarregam em Caxias do Sul, a 2 em Pelotas.
            XmlNodeList municipios = xml.GetElementsByTagName("infMunDescarga", Ns);
            Assert.Equal(2, municipios.Count);
            Assert.Equal("4305108", ((XmlElement)municipios[0])["cMunDescarga", Ns].InnerText);
            // Two of the three notes share the first unload town, so their keys are grouped under
            // it.
            Assert.Equal(2, ((XmlElement)municipios[0]).GetElementsByTagName("chNFe", Ns).Count);
            Assert.Equal("3", Texto(xml, "qNFe"));
            // Totals are written with two decimals for value and four for weight.
            Assert.Equal("4640.90", Texto(xml, "vCarga"));
            Assert.Equal("1025.5000", Texto(xml, "qCarga"));
            // The hyphen of the stored placa is dropped, and the body type is written with two
            // digits.
            Assert.Equal("IAB1D23", Texto(xml, "placa"));
            Assert.Equal("02", Texto(xml, "tpCar"));
            Assert.True(AssinaturaValida(xml));
        }

        [Fact]
        public void TransmitirTestes_AutorizaSemEnviar_ComXmlAssinado()
        {
            int codigo = NovoMDFe(1);

            InfoResult resultado = new Comandos().TransmitirTestes(codigo);

            Assert.True(resultado.Sucesso, resultado.Mensagem);
            Assert.Contains("testes", resultado.Mensagem);
            Tabela_MDFe registro = Ler(codigo);
            // TransmitirTestes sets Autorizado without a protocol and keeps the bare MDFe document
            // instead of mdfeProc.
            Assert.Equal(StatusMDFe.Autorizado, registro.StatusMDFe);
            Assert.True(string.IsNullOrEmpty(registro.ProtocoloMDFe));
            XmlDocument xml = Xml(registro.XmlMDFe);
            Assert.Equal("MDFe", xml.DocumentElement.LocalName);
            // cDV in the XML must match the 44th character of the key, which is its check digit.
            Assert.Equal(registro.ChaveMDFe.Substring(43), Texto(xml, "cDV"));
            // O servidor não conhece este MDF-e: o cancelamento é rejeitado.
            Assert.StartsWith("217 - ", new Comandos().Cancelar(codigo, "Teste de cancelamento sem envio").Mensagem);
        }

        [Fact]
        public void XmlAssinado_VerificaComSignedXml_E_FalhaSeAlterado()
        {
            int codigo = NovoMDFe(1);
            Assert.True(new Comandos().TransmitirTestes(codigo).Sucesso);
            XmlDocument xml = Xml(Ler(codigo).XmlMDFe);
            Assert.Equal(SignedXml.XmlDsigRSASHA1Url, xml.GetElementsByTagName("SignatureMethod", SignedXml.XmlDsigNamespaceUrl)[0].Attributes["Algorithm"].Value);
            Assert.True(AssinaturaValida(xml));

            // Changing vCarga after signing breaks the reference digest, so the check must fail.
            xml.GetElementsByTagName("vCarga", Ns)[0].InnerText = "1.00";
            Assert.False(AssinaturaValida(xml));
        }

        [Fact]
        public void Cancelar_Cancela_E_SegundoCancelamentoRejeitado()
        {
            int codigo = Autorizado();

            InfoResult resultado = new Comandos().Cancelar(codigo, "Erro na digitacao do veiculo");

            Assert.True(resultado.Sucesso, resultado.Mensagem);
            // A successful cancellation message starts with 135. SITUACAO stays true, and
            // repeating the request returns 218 without success.
            Assert.StartsWith("135 - ", resultado.Mensagem);
            Tabela_MDFe registro = Ler(codigo);
            Assert.Equal(StatusMDFe.Cancelado, registro.StatusMDFe);
            Assert.True(registro.SITUACAO);

            InfoResult segundo = new Comandos().Cancelar(codigo, "Erro na digitacao do veiculo");
            Assert.False(segundo.Sucesso);
            Assert.StartsWith("218 - ", segundo.Mensagem);
        }

        [Fact]
        public void Cancelar_JustificativaCurta_Rejeitada_SemAlterarRegistro()
        {
            int codigo = Autorizado();

            // A five-letter justification is refused with 580, and the record keeps its Autorizado
            // status.
            InfoResult resultado = new Comandos().Cancelar(codigo, "Curta");

            Assert.False(resultado.Sucesso);
            Assert.StartsWith("580 - ", resultado.Mensagem);
            Assert.Equal(StatusMDFe.Autorizado, Ler(codigo).StatusMDFe);
        }

        [Fact]
        public void Encerrar_Encerra_E_DepoisNaoCancela()
        {
            int codigo = Autorizado();

            InfoResult resultado = new Comandos().Encerrar(codigo);

            Assert.True(resultado.Sucesso, resultado.Mensagem);
            Assert.Equal(StatusMDFe.Encerrado, Ler(codigo).StatusMDFe);
            // Once closed by Encerrar, the MDF-e cannot be cancelled: the request returns 609 and
            // the status stays Encerrado.
            InfoResult cancelar = new Comandos().Cancelar(codigo, "Cancelamento depois do encerramento");
            Assert.False(cancelar.Sucesso);
            Assert.StartsWith("609 - ", cancelar.Mensagem);
            Assert.Equal(StatusMDFe.Encerrado, Ler(codigo).StatusMDFe);
        }

        [Fact]
        public void Condutor_IncluiComSequencia_E_GuardaMotorista()
        {
            int codigo = Autorizado();

            // The first CPF is formatted and the second is digits only, and both are accepted.
            // Each event raises SeqEvento, which ends at 2. The last driver's name and CPF replace
            // the stored ones without changing the status.
            InfoResult primeiro = new Comandos().Condutor(codigo, "Maria Souza", "111.444.777-35");
            InfoResult segundo = new Comandos().Condutor(codigo, "Pedro Lima", "52998224725");

            Assert.True(primeiro.Sucesso, primeiro.Mensagem);
            Assert.True(segundo.Sucesso, segundo.Mensagem);
            Tabela_MDFe registro = Ler(codigo);
            Assert.Equal(2, registro.SeqEvento);
            Assert.Equal("Pedro Lima", registro.RodMot_Nome);
            Assert.Equal("52998224725", registro.RodMot_CPF);
            Assert.Equal(StatusMDFe.Autorizado, registro.StatusMDFe);
        }

        /// <summary>
        /// The last two cases trace the mod 11 rule, with weights starting at 2 on the rightmost
        /// digit. For the first, 6×2 = 12, remainder 1, and 11 − 1 = 10 is written as 0. For the
        /// second, 1×2 = 2, remainder 2, and 11 − 2 = 9.
        /// </summary>
        [Theory]
        [InlineData("4326121234567800019555001000001001107926919", 9)]
        [InlineData("0000000000000000000000000000000000000000006", 0)]
        [InlineData("0000000000000000000000000000000000000000001", 9)]
        public void ChaveAcesso_DigitoModulo11(string chave43, int digito)
        {
            Assert.Equal(digito, ChaveAcessoUtil.CalcularDV(chave43));
        }

        [Fact]
        public void ChaveAcesso_MontaOsCampos()
        {
            // Fields are padded to fixed widths: series 1 becomes 001, number 1001 becomes
            // 000001001 and code 7926919 becomes 07926919. The 43 digits then end in check digit
            // 9, as in the first case above.
            string chave = ChaveAcessoUtil.Gerar(43, new DateTime(2026, 12, 5), "12345678000195", 55, 1, 1001, 1, 7926919);
            Assert.Equal("43261212345678000195550010000010011079269199", chave);
        }

        [Fact]
        public void Transmitir_AmbienteErrado_Rejeitado_E_ReenvioAutoriza()
        {
            int codigo = NovoMDFe(1);
            // Sending with ambiente 1 gets 252. The record stays NaoEnviado and keeps no key, so
            // the same MDF-e can be sent again once the setting is back to 2.
            Config.Atual["MDFe.Ambiente"] = "1";

            InfoResult rejeitado = new Comandos().Transmitir(codigo);

            Assert.False(rejeitado.Sucesso);
            Assert.StartsWith("252 - ", rejeitado.Mensagem);
            Tabela_MDFe registro = Ler(codigo);
            Assert.Equal(StatusMDFe.NaoEnviado, registro.StatusMDFe);
            Assert.True(string.IsNullOrEmpty(registro.ChaveMDFe));

            Config.Atual["MDFe.Ambiente"] = "2";
            Assert.True(new Comandos().Transmitir(codigo).Sucesso);
        }

        [Fact]
        public void Transmitir_SemConexao_NaoTemSucesso()
        {
            int codigo = NovoMDFe(1);
            // A port taken and released leaves nothing listening, so the request cannot connect
            // and the status stays NaoEnviado.
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            int porta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            Config.Atual["MDFe.UrlRecepcao"] = "http://127.0.0.1:" + porta + "/MDFeRecepcaoSinc";

            InfoResult resultado = new Comandos().Transmitir(codigo);

            Assert.False(resultado.Sucesso);
            Assert.StartsWith("Falha de comunicação", resultado.Mensagem);
            Assert.Equal(StatusMDFe.NaoEnviado, Ler(codigo).StatusMDFe);
        }

        [Fact]
        public void FormOpeCancelar_JustificativaSemAcentos()
        {
            using (var form = new FormOpeCancelar())
            {
                // The input has accents, a line break and spaces at both ends. The ends are
                // trimmed, the accents removed, and the \r\n becomes two spaces.
                form.Controls.OfType<TextBox>().Single().Text = " Emissão com êrro\r\nde digitação ";
                Assert.Equal("Emissao com erro  de digitacao", form.Justificativa);
            }
        }
    }
}
