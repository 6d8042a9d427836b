using System.Data;

namespace Garlavel
{
    /// <summary>
    /// Tipo de rodado do veículo (tpRod do MDF-e: 01 a 06).
    /// </summary>
    public enum TipoRodado
    {
        Truck = 1,
        Toco = 2,
        CavaloMecanico = 3,
        VAN = 4,
        Utilitario = 5,
        Outros = 6
    }

    /// <summary>
    /// Tipo de carroceria do veículo (tpCar do MDF-e: 00 a 05).
    /// </summary>
    public enum TipoCarroceria
    {
        NaoAplicavel = 0,
        Aberta = 1,
        FechadaBau = 2,
        Granelera = 3,
        PortaContainer = 4,
        Sider = 5
    }

    /// <summary>
    /// Propriedade do veículo: do emitente, ou de terceiro com o tipo de proprietário (tpProp 0 a 2).
    /// </summary>
    public enum TipoPropriedade
    {
        Proprio = 0,
        TACAgregado = 1,
        TACIndependente = 2,
        Outros = 3
    }

    /// <summary>
    /// Veículo do transporte rodoviário (TABELA_MDFE_VEICULO).
    /// </summary>
    [Tabela("TABELA_MDFE_VEICULO", "Codigo")]
    public class Tabela_MDFe_Veiculo : DbTabelaDef
    {
        /// <summary>Código do veículo.</summary>
        public int Codigo { get; set; }
        /// <summary>Placa.</summary>
        public string Placa { get; set; }
        /// <summary>RENAVAM.</summary>
        public string RENAVAM { get; set; }
        /// <summary>Capacidade em M³.</summary>
        public int CapM3 { get; set; }
        /// <summary>Capacidade em Kg.</summary>
        public int CapKG { get; set; }
        /// <summary>Tara em Kg.</summary>
        public int Tara { get; set; }
        /// <summary>Tipo de veículo (TableVeiculo).</summary>
        public int Tipo { get; set; }
        /// <summary>Tipo de carroceria.</summary>
        public TipoCarroceria tpCar { get; set; }
        /// <summary>Tipo de rodado.</summary>
        public TipoRodado tpRod { get; set; }
        /// <summary>Tipo de propriedade.</summary>
        public TipoPropriedade prop { get; set; }
        /// <summary>UF de licenciamento.</summary>
        public string UF { get; set; }

        private static DataTable Lista(params object[] itens)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Codigo", itens[0].GetType());
            table.Columns.Add("Completo", typeof(string));
            for (int i = 0; i < itens.Length; i += 2)
            {
                table.Rows.Add(itens[i], itens[i + 1]);
            }
            return table;
        }

        /// <summary>Estados: Codigo e Completo são a sigla da UF.</summary>
        public static readonly DataTable TableEstado = Lista("AC", "AC", "AL", "AL", "AM", "AM", "AP", "AP", "BA", "BA", "CE", "CE", "DF", "DF", "ES", "ES", "GO", "GO",
            "MA", "MA", "MG", "MG", "MS", "MS", "MT", "MT", "PA", "PA", "PB", "PB", "PE", "PE", "PI", "PI", "PR", "PR", "RJ", "RJ", "RN", "RN", "RO", "RO",
            "RR", "RR", "RS", "RS", "SC", "SC", "SE", "SE", "SP", "SP", "TO", "TO");
        /// <summary>Tipos de veículo.</summary>
        public static readonly DataTable TableVeiculo = Lista(1, "Tração", 2, "Reboque");
        /// <summary>Tipos de rodado.</summary>
        public static readonly DataTable TableRodado = Lista(1, "01 - Truck", 2, "02 - Toco", 3, "03 - Cavalo Mecânico", 4, "04 - VAN", 5, "05 - Utilitário", 6, "06 - Outros");
        /// <summary>Tipos de carroceria.</summary>
        public static readonly DataTable TableCarroceria = Lista(0, "00 - Não aplicável", 1, "01 - Aberta", 2, "02 - Fechada/Baú", 3, "03 - Granelera", 4, "04 - Porta Container", 5, "05 - Sider");
        /// <summary>Tipos de propriedade.</summary>
        public static readonly DataTable TablePropriedade = Lista(0, "Próprio", 1, "TAC Agregado", 2, "TAC Independente", 3, "Outros");
        /// <summary>Modais do MDF-e emitidos pelo programa.</summary>
        public static readonly DataTable TableModal = Lista(1, "1 - Rodoviário");
    }
}
