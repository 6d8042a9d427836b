using System;
using System.Collections.Generic;
using Garlavel;

namespace Custom.Data
{
    /// <summary>
    /// Manifesto eletrônico (TABELA_MDFE).
    /// </summary>
    [Tabela("TABELA_MDFE", "CodigoMDFe")]
    public class Tabela_MDFe : DbTabelaDef
    {
        /// <summary>Código do MDF-e.</summary>
        public int CodigoMDFe { get; set; }
        /// <summary>Número do MDF-e.</summary>
        public int Numero { get; set; }
        /// <summary>Série do MDF-e.</summary>
        public int Serie { get; set; }
        /// <summary>Dia da emissão.</summary>
        public DateTime Dia { get; set; }
        /// <summary>Data de inclusão.</summary>
        public DateTime Data_Inclusao { get; set; }
        /// <summary>Unidade de negócio emitente.</summary>
        public int Unidade_Negocio { get; set; }
        /// <summary>Funcionário que gerou o MDF-e.</summary>
        public int Funcionario { get; set; }
        /// <summary>Situação do MDF-e na SEFAZ.</summary>
        public StatusMDFe StatusMDFe { get; set; }
        /// <summary>UF de descarregamento.</summary>
        public string UFDescarga { get; set; }
        /// <summary>Veículo de tração (Tabela_MDFe_Veiculo.Codigo).</summary>
        public int RodVeiculo { get; set; }
        /// <summary>Nome do motorista.</summary>
        public string RodMot_Nome { get; set; }
        /// <summary>CPF do motorista, só números.</summary>
        public string RodMot_CPF { get; set; }
        /// <summary>Observações (informações complementares).</summary>
        public string Observacoes { get; set; }
        /// <summary>Chave de acesso de 44 dígitos.</summary>
        public string ChaveMDFe { get; set; }
        /// <summary>Protocolo de autorização.</summary>
        public string ProtocoloMDFe { get; set; }
        /// <summary>Último retorno do servidor.</summary>
        public string ErroMDFe { get; set; }
        /// <summary>XML assinado do MDF-e, com o protocolo quando autorizado.</summary>
        public string XmlMDFe { get; set; }
        /// <summary>Verdadeiro quando cancelado: suas notas voltam a ficar livres.</summary>
        public bool SITUACAO { get; set; }
        /// <summary>Último número de sequência do evento de inclusão de condutor.</summary>
        public int SeqEvento { get; set; }
        /// <summary>Notas do MDF-e.</summary>
        [NaoMapear]
        public List<Tabela_MDFe_Nota> Notas { get; set; } = new List<Tabela_MDFe_Nota>();
    }

    /// <summary>
    /// Nota fiscal vinculada a um MDF-e (TABELA_MDFE_NOTA).
    /// </summary>
    [Tabela("TABELA_MDFE_NOTA", "Codigo")]
    public class Tabela_MDFe_Nota : DbTabelaDef
    {
        /// <summary>Código do vínculo.</summary>
        public int Codigo { get; set; }
        /// <summary>Código do MDF-e.</summary>
        public int CodigoMDFe { get; set; }
        /// <summary>Link da nota (TABELA_NOTA1.LINK).</summary>
        public int Link { get; set; }
    }

    /// <summary>
    /// Numeração dos MDF-e.
    /// </summary>
    public static class DbMDFeSql
    {
        /// <summary>
        /// Próximo número de MDF-e da série da máquina licenciada.
        /// </summary>
        public static int GetMDFe_ProximoNumero(DbSql db)
        {
            object numero = db.Escalar("SELECT NUMERO FROM TABELA_MDFE_NUMERO WHERE SERIE = @p0", int.Parse(Program.Lic.Maquina));
            return (numero == null || numero == DBNull.Value ? 0 : Convert.ToInt32(numero)) + 1;
        }

        /// <summary>
        /// Registra o último número usado na série.
        /// </summary>
        public static void UpdateMDFe_Numero(DbSql db, int numero, int serie)
        {
            if (db.Executar("UPDATE TABELA_MDFE_NUMERO SET NUMERO = @p0 WHERE SERIE = @p1 AND NUMERO < @p0", numero, serie) == 0)
                db.Executar("INSERT INTO TABELA_MDFE_NUMERO (SERIE, NUMERO) SELECT @p1, @p0 WHERE NOT EXISTS (SELECT 1 FROM TABELA_MDFE_NUMERO WHERE SERIE = @p1)", numero, serie);
        }

        /// <summary>
        /// Grava o último retorno do servidor no MDF-e.
        /// </summary>
        public static void UpdateMDFe_Numero_Erro(DbSql db, int codigoMDFe, string mensagem)
        {
            db.Executar("UPDATE TABELA_MDFE SET ErroMDFe = @p0 WHERE CodigoMDFe = @p1", mensagem, codigoMDFe);
        }
    }

    /// <summary>
    /// Nomes das situações do MDF-e.
    /// </summary>
    public static class Status
    {
        /// <summary>
        /// Nome da situação, como na coluna Status do histórico.
        /// </summary>
        public static string Nome(StatusMDFe status)
        {
            switch (status)
            {
                case StatusMDFe.NaoEnviado: return "MDF-e Não enviado";
                case StatusMDFe.Autorizado: return "MDF-e Autorizado";
                case StatusMDFe.Encerrado: return "MDF-e Encerrado";
                case StatusMDFe.Cancelado: return "MDF-e Cancelado";
                default: return "Nenhum";
            }
        }
    }
}
