using AxXtremeCommandBars;

namespace Garlavel
{
    /// <summary>
    /// Dá acesso às barras de comando da janela principal fora dela (por exemplo, para reaplicar o tema).
    /// </summary>
    public class CommandBars
    {
        /// <summary>Cria a referência às barras dadas.</summary>
        /// <param name="barras">Barras da janela principal.</param>
        public CommandBars(AxCommandBars barras)
        {
            axCommandBars = barras;
        }

        /// <summary>As barras da janela principal; definido pelo MenuInfo dela (sem barra de ferramentas).</summary>
        public static CommandBars Default { get; internal set; }

        /// <summary>As barras de comando.</summary>
        public AxCommandBars axCommandBars { get; }
    }
}
