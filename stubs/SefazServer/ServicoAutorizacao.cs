// Stand-in for the SEFAZ MDF-e web services (authorization and events), written for local runs and tests:
// the synchronous authorization service MDFeRecepcaoSinc.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using static SefazServer.Assinatura;
using static SefazServer.Programa;

namespace SefazServer
{
    /// <summary>
    /// MDFeRecepcaoSinc: takes base64(gzip(signed MDFe)), checks it and answers retMDFe with cStat 100 and
    /// protMDFe, or a rejection (215 malformed, 297 signature, 227 key vs. fields, 253 check digit,
    /// 252 environment, 204 duplicate).
    /// </summary>
    public class ServicoAutorizacao
    {
        private readonly Estado fEstado;
        private readonly string fAmbiente;

        /// <summary>Service over the given state, accepting tpAmb <paramref name="ambiente"/>.</summary>
        public ServicoAutorizacao(Estado estado, string ambiente)
        {
            fEstado = estado;
            fAmbiente = ambiente;
        }

        /// <summary>Handles one mdfeDadosMsg (null when the envelope was bad) and answers retMDFe.</summary>
        public string Processar(XmlElement dados)
        {
            XmlDocument documento = Ler(dados);
            XmlElement raiz = documento?.DocumentElement;
            XmlElement inf = raiz?["infMDFe", NsMDFe];
            if (raiz == null || raiz.LocalName != "MDFe" || raiz.NamespaceURI != NsMDFe || inf == null)
            {
                return Retorno("43", "215", "Rejeição: Falha no schema XML", "");
            }
            string cUF = Texto(inf, "ide/cUF");
            string id = inf.GetAttribute("Id");
            if (!Assinatura.Valida(raiz, id))
            {
                return Retorno(cUF, "297", "Rejeição: Assinatura difere do calculado", "");
            }
            string chave = id.StartsWith("MDFe", StringComparison.Ordinal) ? id.Substring(4) : "";
            if (chave.Length != 44 || !chave.All(char.IsDigit) || chave != Concatenar(inf))
            {
                return Retorno(cUF, "227",
                    "Rejeição: Chave de Acesso do campo Id difere da concatenação dos campos correspondentes", "");
            }
            if (DigitoVerificador(chave.Substring(0, 43)) != chave[43])
            {
                return Retorno(cUF, "253", "Rejeição: Digito Verificador da chave de acesso composta inválido", "");
            }
            if (Texto(inf, "ide/tpAmb") != fAmbiente)
            {
                return Retorno(cUF, "252", "Rejeição: Ambiente informado diverge do Ambiente de recebimento", "");
            }
            if (fEstado.Manifestos.TryGetValue(chave, out Manifesto existente))
            {
                return Retorno(cUF, "204", "Rejeição: Duplicidade de MDF-e [nProt:" + existente.Protocolo + "]", "");
            }

            string dhRecbto = DataHoraAgora();
            string protocolo = fEstado.Autorizar(chave, dhRecbto);
            const string motivo = "Autorizado o uso do MDF-e";
            string protMDFe = "<protMDFe versao=\"3.00\"><infProt>" + Tag("tpAmb", fAmbiente)
                + Tag("verAplic", VerAplic) + Tag("chMDFe", chave)
                + Tag("dhRecbto", dhRecbto) + Tag("nProt", protocolo)
                + Tag("digVal", DigestValue(raiz)) + Tag("cStat", "100")
                + Tag("xMotivo", motivo) + "</infProt></protMDFe>";
            return Retorno(cUF, "100", motivo, protMDFe);
        }

        /// <summary>
        /// Mod-11 check digit of the first 43 digits of a key: weights 2..9 from the right, remainder 0 or 1
        /// gives 0, else 11 - remainder.
        /// </summary>
        public static char DigitoVerificador(string chave43)
        {
            int soma = 0;
            for (int i = 0; i < chave43.Length; i++)
            {
                soma += (chave43[chave43.Length - 1 - i] - '0') * (2 + i % 8);
            }
            int resto = soma % 11;
            return (char)('0' + (resto < 2 ? 0 : 11 - resto));
        }

        /// <summary>Decodes base64, unzips and parses the payload; null when any step fails.</summary>
        private static XmlDocument Ler(XmlElement dados)
        {
            try
            {
                byte[] compactado = Convert.FromBase64String(dados.InnerText.Trim());
                var documento = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
                using (var gzip = new GZipStream(new MemoryStream(compactado), CompressionMode.Decompress))
                {
                    documento.Load(gzip);
                }
                return documento;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The key the fields should give: cUF, AAMM of dhEmi, emitter CNPJ, mod, serie, nMDF, tpEmis,
        /// cMDF and cDV.
        /// </summary>
        private static string Concatenar(XmlElement inf)
        {
            string dhEmi = Texto(inf, "ide/dhEmi");
            string aamm = dhEmi.Length >= 7 ? dhEmi.Substring(2, 2) + dhEmi.Substring(5, 2) : "";
            string documento = Texto(inf, "emit/CNPJ");
            if (documento == "")
            {
                documento = Texto(inf, "emit/CPF");
            }
            return Texto(inf, "ide/cUF") + aamm + documento.PadLeft(14, '0')
                + Texto(inf, "ide/mod") + Texto(inf, "ide/serie").PadLeft(3, '0')
                + Texto(inf, "ide/nMDF").PadLeft(9, '0') + Texto(inf, "ide/tpEmis")
                + Texto(inf, "ide/cMDF") + Texto(inf, "ide/cDV");
        }

        /// <summary>The retMDFe element with its fields and the optional protMDFe.</summary>
        private string Retorno(string cUF, string cStat, string motivo, string protMDFe)
        {
            return "<retMDFe versao=\"3.00\" xmlns=\"" + NsMDFe + "\">" + Tag("tpAmb", fAmbiente)
                + Tag("cUF", cUF) + Tag("verAplic", VerAplic) + Tag("cStat", cStat)
                + Tag("xMotivo", motivo) + protMDFe + "</retMDFe>";
        }
    }
}
