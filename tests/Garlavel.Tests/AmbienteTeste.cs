using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;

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

        /// <summary>
        /// Executa a ação respondendo cada janela modal que abrir: uma caixa de mensagem recebe a resposta (e o seu
        /// texto vai para a lista devolvida); outro formulário vai para tratar (que pode fechá-lo ou clicar nele).
        /// </summary>
        public static List<string> Responder(Action acao, DialogResult resposta = DialogResult.OK, Action<Form> tratar = null)
        {
            List<string> mensagens = new List<string>();
            Type caixa = typeof(Form).Assembly.GetType("System.Windows.Forms.MessageBox+MessageBoxForm");
            HashSet<Form> vistos = new HashSet<Form>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && vistos.Add(f)).ToArray())
                {
                    if (f.GetType() == caixa)
                    {
                        mensagens.Add((string)caixa.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                        f.DialogResult = resposta;
                    }
                    else if (tratar != null)
                    {
                        f.BeginInvoke(tratar, f);
                    }
                }
            };
            timer.Start();
            try
            {
                acao();
            }
            finally
            {
                timer.Dispose();
            }
            return mensagens;
        }

        /// <summary>
        /// Clica, como o usuário, no botão ou item de barra (também de menus) com o texto dado, sem o "&amp;".
        /// </summary>
        public static void Clicar(Control raiz, string texto)
        {
            Func<string, bool> igual = t => (t ?? "").Replace("&", "") == texto;
            foreach (Control c in Todos(raiz))
            {
                if (c is Button botao && igual(botao.Text))
                {
                    botao.PerformClick();
                    return;
                }
                if (c is ToolStrip barra)
                {
                    ToolStripItem item = Itens(barra.Items).FirstOrDefault(i => igual(i.Text));
                    if (item != null)
                    {
                        item.PerformClick();
                        return;
                    }
                }
            }
            throw new InvalidOperationException("Não achei " + texto);
        }

        /// <summary>
        /// O controle e todos os controles dentro dele.
        /// </summary>
        public static IEnumerable<Control> Todos(Control raiz)
        {
            return new[] { raiz }.Concat(raiz.Controls.Cast<Control>().SelectMany(Todos));
        }

        private static IEnumerable<ToolStripItem> Itens(ToolStripItemCollection itens)
        {
            return itens.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem d ? Itens(d.DropDownItems) : Enumerable.Empty<ToolStripItem>()));
        }

        private static void CriarCertificado(string pfx)
        {
            string chave = Path.Combine(fPasta, "chave.pem"), cert = Path.Combine(fPasta, "cert.pem");
            Executar("openssl", "req -x509 -newkey rsa:2048 -nodes -days 30 -subj \"/CN=TRANSPORTES EXEMPLO LTDA:12345678000195\" -keyout \"" + chave + "\" -out \"" + cert + "\"").WaitForExit();
            Executar("openssl", "pkcs12 -export -in \"" + cert + "\" -inkey \"" + chave + "\" -out \"" + pfx + "\" -passout pass:1234 -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1").WaitForExit();
        }

        private static Process Executar(string programa, string argumentos)
        {
            return Process.Start(new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        }
    }
}
