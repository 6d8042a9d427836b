using System;

namespace Garlavel.Cloud
{
    /// <summary>
    /// O que as páginas de impressão e exportação sabem do computador onde o programa roda:
    /// quem está usando e em qual máquina. Aparece no rodapé dos relatórios e nas planilhas.
    /// </summary>
    public class HostInfo
    {
        /// <summary>
        /// Lê o usuário das configurações atuais; sem configurações o nome fica vazio.
        /// </summary>
        public HostInfo(Config config)
        {
            UsuarioNome = config != null && config.UsuarioNome != null ? config.UsuarioNome : "";
            Maquina = Environment.MachineName;
        }

        /// <summary>
        /// Nome do usuário que entrou no programa.
        /// </summary>
        public string UsuarioNome { get; private set; }

        /// <summary>
        /// Nome do computador.
        /// </summary>
        public string Maquina { get; private set; }

        /// <summary>
        /// Linha de identificação usada nos rodapés: "usuário @ máquina".
        /// </summary>
        public string Identificacao
        {
            get { return UsuarioNome.Length > 0 ? UsuarioNome + " @ " + Maquina : Maquina; }
        }
    }
}
