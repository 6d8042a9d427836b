using System;

namespace Garlavel
{
    /// <summary>
    /// Situação do MDF-e (coluna StatusMDFe).
    /// </summary>
    public enum StatusMDFe
    {
        NaoEnviado = 0,
        Encerrado = 3,
        Autorizado = 4,
        Cancelado = 5,
        Nenhum = -1
    }

    /// <summary>
    /// Nota escolhida para o MDF-e, com o estado do cliente e o de entrega.
    /// </summary>
    public class InfoLink
    {
        /// <summary>Link da nota (TABELA_NOTA1.LINK).</summary>
        public int Link { get; set; }
        /// <summary>UF do destino.</summary>
        public string UF { get; set; }
        /// <summary>UF do endereço de entrega.</summary>
        public string UFEntrega { get; set; }
    }

    /// <summary>
    /// Permissões dos funcionários, mantidas pelo ERP (TABELA_PERMISSOES).
    /// </summary>
    public class DbSeguranca
    {
        /// <summary>
        /// Diz se o funcionário pode ler (ou escrever, com escrita) no item de código informado; sem registro, vale o padrão.
        /// </summary>
        public bool PermissoesV6(int codigo, int funcionario, bool escrita = false, bool defaultValue = false)
        {
            using (DbSql db = new DbSql())
            {
                object valor = db.Escalar("SELECT " + (escrita ? "ESCRITA" : "LEITURA") + " FROM TABELA_PERMISSOES WHERE CODIGO = @p0 AND FUNCIONARIO = @p1", codigo, funcionario);
                return valor == null || valor == DBNull.Value ? defaultValue : Convert.ToInt64(valor) != 0;
            }
        }
    }
}
