/*
 * Tests for the main window and its commands. They check the startup warning about the v5 root
 * certificate, the header texts, the "Sobre" pages of the system menu, switching user and opening
 * the install folder. A final test runs the built executable under mono and drives it with
 * xdotool. Reflection helpers read private fields and call the private menu handler with a command
 * id. Windows are only hidden, and the certificate store and PATH are restored in finally blocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Garlavel.Controls;
using Xunit;

namespace Garlavel.Tests
{
    /// <summary>
    /// A janela principal e os seus comandos. Ela não é fechada nos testes: fechá-la encerra o processo.
    /// </summary>
    public class FormPrincipalTests
    {
        /// <summary>
        /// With no name, returns the first private instance field whose type is exactly T;
        /// otherwise returns the field with that name. First throws if nothing matches.
        /// </summary>
        private static T Valor<T>(object objeto, string nome = null)
        {
            return (T)objeto.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .First(f => nome == null ? f.FieldType == typeof(T) : f.Name == nome).GetValue(objeto);
        }

        private static FormPrincipal Abrir(out System.Collections.Generic.List<string> mensagens)
        {
            AmbienteTeste.NovoBanco();
            FormPrincipal form = new FormPrincipal();
            // Collects the messages raised while the window loads and returns them through the out
            // parameter.
            mensagens = AmbienteTeste.Responder(() =>
            {
                form.Show();
                Application.DoEvents();
            });
            return form;
        }

        private static string Textos(Control raiz)
        {
            // Joins, one per line, the texts of tool strip items, labels and buttons under raiz.
            // Every other control adds a null, which string.Join writes as an empty line.
            return string.Join("\n", AmbienteTeste.Todos(raiz).SelectMany(c => c is ToolStrip t ? t.Items.Cast<ToolStripItem>().Select(i => i.Text) : new[] { c is Label || c is Button ? c.Text : null }));
        }

        private static void Executar(FormPrincipal form, int id)
        {
            // Runs a menu command by id through the private handler, as if it had been chosen on
            // screen.
            typeof(FormPrincipal).GetMethod("menuInfo_Execute", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, new MenuInfoEventArgs(id) });
        }

        [Fact]
        public void AvisoDoCertificadoSoSemARaizV5()
        {
            FormPrincipal form = Abrir(out var mensagens);
            // Without the v5 root in the user store, loading raises exactly one message and the
            // window shows a security warning.
            Assert.StartsWith("É necessário atualizar os Componentes da MDF-e.", mensagens.Single());
            Assert.Contains("Aviso de Segurança", Textos(form));
            form.Hide();

            string pasta = Path.Combine(Path.GetTempPath(), "raiz-v5-" + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(pasta);
            // openssl writes a self-signed certificate, valid for 2 days, with the v5 root's
            // common name. WaitForExit makes sure the PEM file exists before it is read.
            Process.Start(new ProcessStartInfo("openssl", "req -x509 -newkey rsa:2048 -nodes -days 2 -subj \"/CN=AC Raiz Brasileira v5\" -keyout \"" + pasta + "/k.pem\" -out \"" + pasta + "/c.pem\"") { UseShellExecute = false }).WaitForExit();
            X509Certificate2 raiz = new X509Certificate2(Path.Combine(pasta, "c.pem"));
            // The certificate goes into the current user's Root store. The finally block removes
            // it so later tests again run without it.
            X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(raiz);
            try
            {
                form = Abrir(out mensagens);
                Assert.Empty(mensagens);
                Assert.DoesNotContain("Aviso de Segurança", Textos(form));
                form.Hide();
            }
            finally
            {
                store.Remove(raiz);
                store.Close();
            }
        }

        [Fact]
        public void FaixaBarraDeStatusEPaginasSobre()
        {
            FormPrincipal form = Abrir(out _);
            Assert.Equal("Garlavel MDF-e", form.Text);
            // The trailing newline lets the last line match the "\n…\n" patterns, which match
            // whole lines only.
            string janela = Textos(form) + "\n";
            foreach (string texto in new[] { "\nUsuário: ADMIN\n", "\nVersão: " + Program.VersaoAtual + "\n", "\nTransportes Exemplo Ltda \n", "\nLocal da Instalação\n",
                StringUtil.SomentePrimeiraMaiuscula(DateTime.Today.ToString("dddd, dd MMMM yyyy.")), "\nMDF-e\n", "Cadastros", "&Veículos", "&Emissão de MDF-e", "&Histórico de MDF-e", "Operações/Consultas" })
            {
                Assert.True(janela.Contains(texto), texto + " em " + janela.Replace("\n", "/"));
            }

            // O menu do sistema monta as páginas "Sobre" ao ser aberto.
            AmbienteTeste.Clicar(form, "ALFA");
            // The ribbon is reached through private fields: first the command bars control on the
            // form, then the ribbon inside it, then its drop-down.
            object ribbon = Valor<XtremeCommandBars.RibbonBar>(Valor<AxXtremeCommandBars.AxCommandBars>(form));
            ToolStripDropDown menu = Valor<ToolStripDropDown>(ribbon);
            string paginas = string.Join("\n", menu.Items.OfType<ToolStripControlHost>().Select(h => Textos(h.Control)));
            menu.Close();
            DbSql db = new DbSql();
            // The expected texts include the database file path, its formatted size and the user
            // profile folder name. When USERPROFILE is unset, the profile falls back to "/".
            foreach (string texto in new[] { "Trocar Usuário", "Sair do Sistema", "ALFA Sistemas Ltda.", "Suporte Técnico", "MDF-e " + Program.VersaoAtual,
                db.DbArquivo, "(" + ArquivoUtil.GetTamanhoArquivoFormatado(db.DbArquivo) + ")", "Filial\n01", "Máquina\n1", "000001", new DirectoryInfo(Environment.GetEnvironmentVariable("USERPROFILE") ?? "/").Name })
            {
                Assert.Contains(texto, paginas);
            }
            form.Hide();
        }

        [Fact]
        public void TrocarUsuarioRegravaORotulo()
        {
            FormPrincipal form = Abrir(out _);
            // Reads the caption of menu control 2000, which shows the logged-in user.
            Func<string> rotulo = () => Valor<MenuInfo>(form, "menuInfo").FindControl(2000).Caption;
            // Command 2001 opens the login. Closing it without confirming keeps ADMIN.
            AmbienteTeste.Responder(() => Executar(form, 2001), tratar: f => f.Close());
            Assert.Equal("Usuário: ADMIN", rotulo());
            AmbienteTeste.Responder(() => Executar(form, 2001), tratar: f =>
            {
                // The text boxes are sorted by Top, so the first is the user and the second the
                // password.
                TextBox[] campos = AmbienteTeste.Todos(f).OfType<TextBox>().OrderBy(t => t.Top).ToArray();
                campos[0].Text = "maria";
                campos[1].Text = "maria";
                AmbienteTeste.Clicar(f, "OK");
            });
            Assert.Equal("Usuário: MARIA", rotulo());
            // Logging in as maria also switches the current user id to 2.
            Assert.Equal(2, Config.Atual.UsuarioID);
            form.Hide();
        }

        [Fact]
        public void LocalDaInstalacaoAbreOExplorerNaPastaDoPrograma()
        {
            FormPrincipal form = Abrir(out _);
            string pasta = Path.Combine(Path.GetTempPath(), "explorer-" + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(pasta);
            string saida = Path.Combine(pasta, "saida.txt");
            // A shell script named explorer.exe appends its first argument to saida.txt. Putting
            // its folder first on PATH makes the program launch it instead of any real explorer.
            File.WriteAllText(Path.Combine(pasta, "explorer.exe"), "#!/bin/sh\necho \"$1\" >> \"" + saida + "\"\n");
            Process.Start("chmod", "+x \"" + Path.Combine(pasta, "explorer.exe") + "\"").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", pasta + ":" + path);
            try
            {
                // The label click and command 9014 each open the program folder, so two identical
                // lines are expected.
                AmbienteTeste.Clicar(form, "Local da Instalação");
                Executar(form, 9014);
                // Launching is asynchronous, so the test waits up to 50 × 100 ms for both lines.
                for (int i = 0; i < 50 && (!File.Exists(saida) || File.ReadAllLines(saida).Length < 2); i++) Thread.Sleep(100);
                Assert.Equal(new[] { AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.BaseDirectory }, File.ReadAllLines(saida));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
            form.Hide();
        }
    

        /// <summary>
        /// Runs xdotool with the given arguments and returns its trimmed output, such as a window
        /// id.
        /// </summary>
        private static string X(string argumentos)
        {
            Process p = Process.Start(new ProcessStartInfo("xdotool", argumentos) { UseShellExecute = false, RedirectStandardOutput = true });
            string saida = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return saida.Trim();
        }

        private static string Janela(string nome)
        {
            string id = "";
            // Polls up to 100 times, 200 ms apart, for a window whose whole name matches the
            // pattern. It returns the first id, or "" if none appears.
            for (int i = 0; i < 100 && id == ""; i++, Thread.Sleep(200)) id = X("search --name \"^" + nome + "$\"").Split('\n')[0];
            return id;
        }

        [Fact]
        public void ProgramaPedeOUsuarioAbreAJanelaPrincipalESaiDoSistema()
        {
            AmbienteTeste.NovoBanco();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GarlavelMDFe.exe");
            // Points the executable's config at the test database, replacing the "garlavel.db"
            // value.
            File.WriteAllText(exe + ".config", File.ReadAllText(exe + ".config").Replace("\"garlavel.db\"", "\"" + Config.Atual["Db.Arquivo"] + "\""));
            Process programa = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false });
            try
            {
                string senha = Janela("Garlavel MDF-e - Usu.*");
                // Types admin and a wrong password into the login, then confirms.
                X("windowfocus --sync " + senha + " type --delay 50 admin");
                X("key Tab type --delay 50 errada");
                X("key Return");
                // Waits for the message box titled MDF-e and dismisses it. The same login window
                // must still be open afterwards.
                Janela("MDF-e");
                X("key Return");
                Thread.Sleep(500);
                Assert.Equal(senha, Janela("Garlavel MDF-e - Usu.*"));
                // Types the password accepted for admin in this database.
                X("windowfocus --sync " + senha + " type --delay 50 1234");
                X("key Return");
                string principal = Janela("Garlavel MDF-e");
                Assert.NotEqual("", principal);
                // Dismisses the next MDF-e message box after the main window appears.
                Janela("MDF-e");
                X("key Return");
                Thread.Sleep(500);

                // ALFA, no canto da faixa de opções, e Sair do Sistema, o último item do menu do sistema.
                X("mousemove --window " + principal + " 30 12 click 1");
                Thread.Sleep(800);
                X("mousemove --window " + principal + " 60 428 click 1");
                // Sair do Sistema must end the process within 10 seconds with exit code 0.
                Assert.True(programa.WaitForExit(10000));
                Assert.Equal(0, programa.ExitCode);
            }
            finally
            {
                // Kills the program if an assert failed before it exited.
                if (!programa.HasExited) programa.Kill();
            }
        }
    }
}
