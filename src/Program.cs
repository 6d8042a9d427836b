using System;
using System.Windows.Forms;

namespace Garlavel
{
    /// <summary>
    /// Dados da licença do programa, lidos das configurações (Lic.*).
    /// </summary>
    public class Licenca
    {
        /// <summary>Empresa licenciada.</summary>
        public string Nome { get { return Config.Atual["Lic.Nome"]; } }
        /// <summary>Número de série da licença.</summary>
        public string NumeroSerie { get { return Config.Atual["Lic.NumeroSerie"]; } }
        /// <summary>Número da máquina: é a série dos MDF-e emitidos nela.</summary>
        public string Maquina { get { return Config.Atual["Lic.Maquina"]; } }
        /// <summary>Número único da máquina.</summary>
        public string NSU { get { return Config.Atual["Lic.NSU"]; } }
        /// <summary>UF da empresa licenciada.</summary>
        public string UF { get { return Config.Atual["Lic.UF"]; } }
    }

    /// <summary>
    /// Início do programa.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Versão do programa.
        /// </summary>
        public static string VersaoAtual
        {
            get { return ProgramUtil.GetVersaoAtual(); }
        }

        /// <summary>
        /// Licença do programa.
        /// </summary>
        public static Licenca Lic { get; } = new Licenca();

        /// <summary>
        /// Verdadeiro no ambiente de homologação (tpAmb 2).
        /// </summary>
        public static bool IsProject
        {
            get { return Config.Atual["MDFe.Ambiente"] == "2"; }
        }

        /// <summary>
        /// Mostra uma mensagem de erro com o texto e a mensagem da exceção.
        /// </summary>
        public static void ShowErro(string texto, Exception erro)
        {
            MessageBox.Show(texto + erro.Message, "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Ponto de entrada: pede o usuário e abre a tela principal.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            using (FormSenha formSenha = new FormSenha())
            {
                if (formSenha.ShowDialog() != DialogResult.OK) return;
            }
            Application.Run(new FormPrincipal());
        }
    }
}
