namespace LanreRio.Utils
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Net;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Envio SOAP 1.2 aos web services do MDF-e: a mensagem vai em mdfeDadosMsg no namespace
    /// do WSDL do serviço.
    /// </summary>
    public static class ClienteSoap
    {
        /// <summary>
        /// Tempo máximo de espera pela resposta, em milissegundos.
        /// </summary>
        const int TempoLimite = 60000;

        /// <summary>
        /// Posta <paramref name="conteudo"/> (texto ou XML já escapado para o corpo) ao serviço e
        /// devolve a resposta. Falha de conexão ou resposta que não é XML gera exceção.
        /// </summary>
        public static XmlDocument Enviar(string url, string servico, string conteudo)
        {
            if (String.IsNullOrEmpty(url))
            {
                throw new InvalidOperationException("Endereço do serviço " + servico + " não configurado.");
            }

            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<soap12:Envelope xmlns:soap12=\"http://www.w3.org/2003/05/soap-envelope\"><soap12:Body>" +
                "<mdfeDadosMsg xmlns=\"http://www.portalfiscal.inf.br/mdfe/wsdl/" + servico + "\">" + conteudo +
                "</mdfeDadosMsg></soap12:Body></soap12:Envelope>";
            byte[] dados = new UTF8Encoding(false).GetBytes(envelope);

            HttpWebRequest requisicao = (HttpWebRequest)WebRequest.Create(url);
            requisicao.Method = "POST";
            requisicao.ContentType = "application/soap+xml; charset=utf-8";
            requisicao.Timeout = TempoLimite;
            requisicao.ReadWriteTimeout = TempoLimite;
            requisicao.ContentLength = dados.Length;
            using (Stream saida = requisicao.GetRequestStream())
            {
                saida.Write(dados, 0, dados.Length);
            }

            HttpWebResponse resposta;
            try
            {
                resposta = (HttpWebResponse)requisicao.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // A SOAP fault chega como erro HTTP com o XML no corpo.
                resposta = (HttpWebResponse)ex.Response;
            }

            using (resposta)
            using (StreamReader leitor = new StreamReader(resposta.GetResponseStream(), Encoding.UTF8))
            {
                string texto = leitor.ReadToEnd();
                XmlDocument documento = new XmlDocument();
                try
                {
                    documento.LoadXml(texto);
                }
                catch (XmlException)
                {
                    throw new WebException(String.Format("Resposta inválida do serviço {0} (HTTP {1}): {2}",
                        servico, (int)resposta.StatusCode, texto.Length > 200 ? texto.Substring(0, 200) : texto));
                }

                return documento;
            }
        }

        /// <summary>
        /// Compacta o texto UTF-8 com gzip e devolve em base64 (MDFeRecepcaoSinc).
        /// </summary>
        public static string CompactarBase64(string texto)
        {
            byte[] dados = new UTF8Encoding(false).GetBytes(texto);
            using (MemoryStream memoria = new MemoryStream())
            {
                using (GZipStream gzip = new GZipStream(memoria, CompressionMode.Compress))
                {
                    gzip.Write(dados, 0, dados.Length);
                }

                return Convert.ToBase64String(memoria.ToArray());
            }
        }
    }
}
