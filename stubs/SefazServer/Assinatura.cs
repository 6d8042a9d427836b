// Stand-in for the SEFAZ MDF-e web services (authorization and events), written for local runs and tests:
// the XML-DSig check and the small XML reading helpers it shares.
using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace SefazServer
{
    /// <summary>Reads MDF-e documents and checks their enveloped signatures.</summary>
    public static class Assinatura
    {
        /// <summary>MDF-e layout namespace.</summary>
        public const string NsMDFe = "http://www.portalfiscal.inf.br/mdfe";

        /// <summary>
        /// True when <paramref name="raiz"/> carries one enveloped signature whose only Reference is
        /// "#"+<paramref name="id"/> and that verifies with the X509 certificate in its KeyInfo (the
        /// certificate's chain is not checked, so self-signed ones pass).
        /// </summary>
        public static bool Valida(XmlElement raiz, string id)
        {
            try
            {
                var assinaturas = raiz.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
                if (assinaturas.Count != 1 || assinaturas[0].ParentNode != raiz)
                {
                    return false;
                }
                var assinado = new SignedXml(raiz.OwnerDocument);
                assinado.LoadXml((XmlElement)assinaturas[0]);
                if (assinado.SignedInfo.References.Count != 1
                    || ((Reference)assinado.SignedInfo.References[0]).Uri != "#" + id)
                {
                    return false;
                }
                foreach (KeyInfoClause clausula in assinado.KeyInfo)
                {
                    if (clausula is KeyInfoX509Data dados && dados.Certificates != null && dados.Certificates.Count > 0)
                    {
                        return assinado.CheckSignature((X509Certificate2)dados.Certificates[0], true);
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The signature's DigestValue (base64 SHA1), or "" when absent.</summary>
        public static string DigestValue(XmlElement raiz)
        {
            var nos = raiz.GetElementsByTagName("DigestValue", SignedXml.XmlDsigNamespaceUrl);
            return nos.Count > 0 ? nos[0].InnerText.Trim() : "";
        }

        /// <summary>
        /// The trimmed text at a path of MDF-e elements below <paramref name="no"/> (names separated by
        /// '/', all in the MDF-e namespace), or "" when any step is missing.
        /// </summary>
        public static string Texto(XmlNode no, string caminho)
        {
            XmlElement atual = no as XmlElement;
            foreach (string nome in caminho.Split('/'))
            {
                atual = atual?[nome, NsMDFe];
            }
            return atual?.InnerText.Trim() ?? "";
        }
    }
}
