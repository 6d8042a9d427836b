// Stand-in for the SEFAZ MDF-e web services (authorization MDFeRecepcaoSinc and events MDFeRecepcaoEvento),
// written for local runs and tests: the tax authority's servers cannot be reached here.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace SefazServer
{
    /// <summary>
    /// Entry point: <c>mono SefazServer.exe &lt;port&gt; &lt;stateFile&gt; [1]</c>. Listens on
    /// http://127.0.0.1:port/ and answers the two SOAP 1.2 services; the optional third argument "1"
    /// makes it the production environment (tpAmb 1), otherwise it is homologação (tpAmb 2).
    /// </summary>
    public static class Programa
    {
        /// <summary>SOAP 1.2 envelope namespace.</summary>
        public const string NsSoap = "http://www.w3.org/2003/05/soap-envelope";

        /// <summary>Base of the services' WSDL namespaces (the service name follows).</summary>
        public const string NsWsdl = "http://www.portalfiscal.inf.br/mdfe/wsdl/";

        /// <summary>verAplic of every answer.</summary>
        public const string VerAplic = "SefazServer_3.00";

        /// <summary>Starts the listener and serves one request at a time until the process is ended.</summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[0], out int porta))
            {
                Console.Error.WriteLine("Uso: mono SefazServer.exe <porta> <arquivoEstado> [ambiente 1|2]");
                return 2;
            }
            string ambiente = args.Length > 2 && args[2] == "1" ? "1" : "2";
            var estado = new Estado(args[1]);
            var autorizacao = new ServicoAutorizacao(estado, ambiente);
            var evento = new ServicoEvento(estado, ambiente);

            var ouvinte = new HttpListener();
            ouvinte.Prefixes.Add("http://127.0.0.1:" + porta + "/");
            ouvinte.Start();
            Console.WriteLine("SefazServer pronto na porta " + porta);
            Console.Out.Flush();

            while (true)
            {
                HttpListenerContext contexto = ouvinte.GetContext();
                try
                {
                    Atender(contexto, autorizacao, evento);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    contexto.Response.Abort();
                }
            }
        }

        /// <summary>Routes one request by its path; unknown paths get HTTP 404.</summary>
        private static void Atender(HttpListenerContext contexto, ServicoAutorizacao autorizacao, ServicoEvento evento)
        {
            string caminho = contexto.Request.Url.AbsolutePath.TrimEnd('/');
            string servico = caminho.Substring(caminho.LastIndexOf('/') + 1);
            HttpListenerResponse resposta = contexto.Response;
            if (caminho != "/" + servico || (servico != "MDFeRecepcaoSinc" && servico != "MDFeRecepcaoEvento"))
            {
                resposta.StatusCode = 404;
                resposta.Close();
                return;
            }
            string corpo;
            using (var leitor = new StreamReader(contexto.Request.InputStream, Encoding.UTF8))
            {
                corpo = leitor.ReadToEnd();
            }
            XmlElement dados = LerDadosMsg(corpo);
            string resultado = servico == "MDFeRecepcaoSinc" ? autorizacao.Processar(dados) : evento.Processar(dados);
            string nomeResultado = servico == "MDFeRecepcaoSinc" ? "mdfeRecepcaoResult" : "mdfeRecepcaoEventoResult";

            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap12:Envelope xmlns:soap12=\"" + NsSoap
                + "\"><soap12:Body><" + nomeResultado + " xmlns=\"" + NsWsdl + servico + "\">" + resultado + "</"
                + nomeResultado + "></soap12:Body></soap12:Envelope>";
            byte[] bytes = new UTF8Encoding(false).GetBytes(envelope);
            resposta.StatusCode = 200;
            resposta.ContentType = "application/soap+xml; charset=utf-8";
            resposta.ContentLength64 = bytes.Length;
            resposta.OutputStream.Write(bytes, 0, bytes.Length);
            resposta.Close();
        }

        /// <summary>
        /// The <c>mdfeDadosMsg</c> element of a SOAP envelope, or null when the envelope is malformed or lacks it.
        /// </summary>
        private static XmlElement LerDadosMsg(string corpo)
        {
            try
            {
                var documento = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
                documento.LoadXml(corpo);
                return documento.GetElementsByTagName("mdfeDadosMsg", "*")[0] as XmlElement;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        /// <summary>An element with escaped text: <c>&lt;nome&gt;valor&lt;/nome&gt;</c>.</summary>
        public static string Tag(string nome, string valor)
        {
            return "<" + nome + ">" + System.Security.SecurityElement.Escape(valor ?? "") + "</" + nome + ">";
        }

        /// <summary>Current local date and time in the MDF-e format (yyyy-MM-ddTHH:mm:sszzz).</summary>
        public static string DataHoraAgora()
        {
            return DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:sszzz");
        }
    }
}
