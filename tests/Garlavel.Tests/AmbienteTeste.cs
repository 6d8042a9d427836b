using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Garlavel.Tests
{
    /// <summary>
    /// Ambiente dos testes: base de dados nova com os dados do ERP, configurações, certificado descartável e o
    /// servidor substituto da SEFAZ.
    /// </summary>
    public static class AmbienteTeste
    {
        private static readonly string fPasta = Path.Combine(Path.GetTempPath(), "garlavel-testes-" + Process.GetCurrentProcess().Id);
        private static readonly string fSaida = Path.GetDirectoryName(typeof(AmbienteTeste).Assembly.Location);
        private static int fBancos;
        private static int fPorta;
        private static Process fSefaz;

        /// <summary>
        /// Cria uma base de dados nova com os dados do ERP e aponta as configurações para ela, com o usuário 1.
        /// </summary>
        public static void NovoBanco()
        {
            Directory.CreateDirectory(fPasta);
            string certificado = Path.Combine(fPasta, "certificado.pfx");
            if (!File.Exists(certificado)) CriarCertificado(certificado);
            NameValueCollection valores = new NameValueCollection
            {
                { "Db.Tipo", "Arquivo" }, { "Db.Arquivo", Path.Combine(fPasta, "teste" + (++fBancos) + ".db") },
                { "Db.UnidadeNegocio", "1" }, { "Lic.Nome", "Transportes Exemplo Ltda" }, { "Lic.NumeroSerie", "0000-0000-0001" },
                { "Lic.Maquina", "1" }, { "Lic.NSU", "000001" }, { "Lic.UF", "RS" }, { "MDFe.Ambiente", "2" },
                { "MDFe.UrlRecepcao", "http://127.0.0.1:" + fPorta + "/MDFeRecepcaoSinc" },
                { "MDFe.UrlEvento", "http://127.0.0.1:" + fPorta + "/MDFeRecepcaoEvento" },
                { "MDFe.Certificado", certificado }, { "MDFe.CertificadoSenha", "1234" }
            };
            Config.Atual = new Config(valores) { UsuarioID = 1, UsuarioNome = "ADMIN" };
            using (DbSql db = new DbSql())
            {
                db.Executar(File.ReadAllText(Path.Combine(fSaida, "erp.sql")));
            }
        }

        /// <summary>
        /// Inicia um servidor substituto da SEFAZ novo, sem MDF-e registrados, numa porta livre, e aponta as configurações para ele.
        /// </summary>
        public static int IniciarSefaz()
        {
            if (fSefaz != null && !fSefaz.HasExited) fSefaz.Kill();
            TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            fPorta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            string estado = Path.Combine(fPasta, "sefaz" + fPorta + ".txt");
            fSefaz = Executar("mono", "\"" + Path.Combine(fSaida, "SefazServer.exe") + "\" " + fPorta + " \"" + estado + "\"");
            while (!(fSefaz.StandardOutput.ReadLine() ?? "pronto").Contains("pronto")) { }
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (!fSefaz.HasExited) fSefaz.Kill(); };
            Config.Atual["MDFe.UrlRecepcao"] = "http://127.0.0.1:" + fPorta + "/MDFeRecepcaoSinc";
            Config.Atual["MDFe.UrlEvento"] = "http://127.0.0.1:" + fPorta + "/MDFeRecepcaoEvento";
            return fPorta;
        }

        private static void CriarCertificado(string pfx)
        {
            string chave = Path.Combine(fPasta, "chave.pem"), cert = Path.Combine(fPasta, "cert.pem");
            Executar("openssl", "req -x509 -newkey rsa:2048 -nodes -days 30 -subj \"/CN=TRANSPORTES EXEMPLO LTDA:12345678000195\" -keyout \"" + chave + "\" -out \"" + cert + "\"").WaitForExit();
            Executar("openssl", "pkcs12 -export -in \"" + cert + "\" -inkey \"" + chave + "\" -out \"" + pfx + "\" -passout pass:1234 -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1").WaitForExit();
        }

        private static Process Executar(string programa, string argumentos)
        {
            return Process.Start(new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardOutput = true });
        }
    }
}
