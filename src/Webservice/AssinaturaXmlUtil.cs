namespace LanreRio.Utils
{
    using System;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Cryptography.Xml;
    using System.Xml;

    /// <summary>
    /// Assinatura XML-DSig envelopada dos documentos fiscais: C14N, RSA-SHA1, digest SHA1 e o
    /// certificado em KeyInfo.
    /// </summary>
    public static class AssinaturaXmlUtil
    {
        /// <summary>
        /// Assina o elemento cujo atributo Id é <paramref name="id"/> e acrescenta a Signature
        /// ao elemento pai dele (MDFe, eventoMDFe).
        /// </summary>
        public static void Assinar(XmlDocument documento, string id, X509Certificate2 certificado)
        {
            XmlElement elemento = (XmlElement)documento.SelectSingleNode("//*[@Id='" + id + "']");
            if (elemento == null)
            {
                throw new ArgumentException("Elemento com Id " + id + " não encontrado.");
            }

            SignedXml assinado = new SignedXml(documento);
            assinado.SigningKey = certificado.GetRSAPrivateKey();
            assinado.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigC14NTransformUrl;
            assinado.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;

            Reference referencia = new Reference("#" + id);
            referencia.DigestMethod = SignedXml.XmlDsigSHA1Url;
            referencia.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            referencia.AddTransform(new XmlDsigC14NTransform());
            assinado.AddReference(referencia);

            KeyInfo keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(certificado));
            assinado.KeyInfo = keyInfo;

            assinado.ComputeSignature();
            elemento.ParentNode.AppendChild(documento.ImportNode(assinado.GetXml(), true));
        }
    }
}
