using System.Collections.Specialized;
using System.Configuration;

namespace Garlavel
{
    /// <summary>
    /// Configurações do programa (appSettings do App.config ao lado do executável) e usuário conectado.
    /// </summary>
    public class Config
    {
        private static Config fAtual;
        private readonly NameValueCollection fValores;

        /// <summary>
        /// Configuração em uso; na primeira leitura vem do App.config.
        /// </summary>
        public static Config Atual
        {
            get { return fAtual ?? (fAtual = new Config(ConfigurationManager.AppSettings)); }
            set { fAtual = value; }
        }

        /// <summary>
        /// Construtor da classe com os valores das configurações.
        /// </summary>
        public Config(NameValueCollection valores)
        {
            fValores = new NameValueCollection(valores);
        }

        /// <summary>
        /// Código do funcionário conectado (TABELA_FUN.CODIGO).
        /// </summary>
        public int UsuarioID { get; set; }

        /// <summary>
        /// Nome do funcionário conectado.
        /// </summary>
        public string UsuarioNome { get; set; }

        /// <summary>
        /// Valor de uma configuração, ou null quando não existe.
        /// </summary>
        public string this[string chave]
        {
            get { return fValores[chave]; }
            set { fValores[chave] = value; }
        }
    }
}
