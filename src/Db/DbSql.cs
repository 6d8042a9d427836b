using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace Garlavel
{
    /// <summary>
    /// Tipos de base de dados: o arquivo local (SQLite) ou o SQL Server.
    /// </summary>
    public enum Tipos
    {
        Arquivo,
        SQLServer
    }

    /// <summary>
    /// Acesso à base de dados do programa, conforme as configurações (Db.*) de Config.Atual.
    /// </summary>
    public class DbSql : IDisposable
    {
        private DbConnection fConexao;
        private static string fEsquemaAplicado;

        /// <summary>
        /// Tipo da base de dados.
        /// </summary>
        public Tipos Tipo { get; private set; }
        /// <summary>
        /// Caminho completo do arquivo da base de dados.
        /// </summary>
        public string DbArquivo { get; private set; }
        /// <summary>
        /// Servidor SQL Server.
        /// </summary>
        public string SqlServerName { get; private set; }
        /// <summary>
        /// Base de dados no SQL Server.
        /// </summary>
        public string SqlDatabase { get; private set; }
        /// <summary>
        /// Usuário do SQL Server.
        /// </summary>
        public string SqlUserName { get; private set; }
        /// <summary>
        /// Código da unidade de negócio (filial) em uso.
        /// </summary>
        public int IdUnidadeAtual { get; private set; }

        /// <summary>
        /// Construtor da classe: lê as configurações da base de dados.
        /// </summary>
        public DbSql()
        {
            Config c = Config.Atual;
            Tipo = string.Equals(c["Db.Tipo"], "SQLServer", StringComparison.OrdinalIgnoreCase) ? Tipos.SQLServer : Tipos.Arquivo;
            DbArquivo = ProgramUtil.CaminhoCompleto(c["Db.Arquivo"] ?? "garlavel.db");
            SqlServerName = c["Db.SqlServer"];
            SqlDatabase = c["Db.SqlDatabase"];
            SqlUserName = c["Db.SqlUsuario"];
            IdUnidadeAtual = Convert.ToInt32(c["Db.UnidadeNegocio"] ?? "1");
        }

        /// <summary>
        /// Conexão aberta na primeira utilização. Um arquivo novo recebe o esquema do programa.
        /// </summary>
        private DbConnection Conexao
        {
            get
            {
                if (fConexao == null)
                {
                    if (Tipo == Tipos.SQLServer)
                    {
                        fConexao = new SqlConnection(string.Format("Server={0};Database={1};User Id={2};Password={3}", SqlServerName, SqlDatabase, SqlUserName, Config.Atual["Db.SqlSenha"]));
                        fConexao.Open();
                    }
                    else
                    {
                        fConexao = new SqliteConnection("Data Source=" + DbArquivo);
                        fConexao.Open();
                        // O esquema usa CREATE TABLE IF NOT EXISTS: aplicado uma vez por arquivo em cada execução.
                        if (fEsquemaAplicado != DbArquivo)
                        {
                            using (Stream s = typeof(DbSql).Assembly.GetManifestResourceStream("Garlavel.Schema.sql"))
                            using (StreamReader r = new StreamReader(s))
                            {
                                Executar(r.ReadToEnd());
                            }
                            fEsquemaAplicado = DbArquivo;
                        }
                    }
                }
                return fConexao;
            }
        }

        private DbCommand Comando(string sql, object[] valores)
        {
            DbCommand cmd = Conexao.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; valores != null && i < valores.Length; i++)
            {
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@p" + i;
                object v = valores[i] ?? DBNull.Value;
                // Datas são gravadas no mesmo formato de texto que Con_DataHora compara.
                if (v is DateTime && Tipo == Tipos.Arquivo) v = ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                if (v is Enum) v = Convert.ToInt32(v);
                p.Value = v;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        /// <summary>
        /// Executa a consulta e devolve uma nova tabela com o resultado.
        /// </summary>
        public DataTable Fill(string sql)
        {
            DataTable table = new DataTable();
            Fill(sql, table);
            return table;
        }

        /// <summary>
        /// Executa a consulta e acrescenta o resultado à tabela informada.
        /// </summary>
        public void Fill(string sql, DataTable table)
        {
            Preencher(sql, table, null);
        }

        /// <summary>
        /// Executa a consulta com os valores como parâmetros @p0, @p1, ...
        /// </summary>
        public DataTable Consultar(string sql, params object[] valores)
        {
            DataTable table = new DataTable();
            Preencher(sql, table, valores);
            return table;
        }

        private void Preencher(string sql, DataTable table, object[] valores)
        {
            using (DbCommand cmd = Comando(sql, valores))
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                List<object[]> linhas = new List<object[]>();
                while (reader.Read())
                {
                    object[] linha = new object[reader.FieldCount];
                    reader.GetValues(linha);
                    linhas.Add(linha);
                }
                // O tipo de cada coluna nova é o dos seus valores; os inteiros do SQLite (Int64) voltam como
                // Int32, como os campos inteiros da base do ERP.
                if (table.Columns.Count == 0)
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        Type[] tipos = linhas.Where(l => l[i] != DBNull.Value).Select(l => l[i].GetType()).Distinct().ToArray();
                        Type tipo = tipos.Length == 1 ? tipos[0] : tipos.Length == 0 ? reader.GetFieldType(i) : typeof(object);
                        string nome = reader.GetName(i);
                        if (table.Columns.Contains(nome)) nome += i;
                        table.Columns.Add(nome, tipo == typeof(long) ? typeof(int) : tipo);
                    }
                }
                table.BeginLoadData();
                linhas.ForEach(l => table.LoadDataRow(l, true));
                table.EndLoadData();
            }
        }

        /// <summary>
        /// Executa um comando com os valores como parâmetros @p0, @p1, ... e devolve as linhas afetadas.
        /// </summary>
        public int Executar(string sql, params object[] valores)
        {
            using (DbCommand cmd = Comando(sql, valores))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Executa a consulta com os valores como parâmetros e devolve o primeiro valor.
        /// </summary>
        public object Escalar(string sql, params object[] valores)
        {
            using (DbCommand cmd = Comando(sql, valores))
            {
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Data (e hora) como literal SQL. Sem hora, vale o início do dia, ou o fim dele quando fimDoDia.
        /// </summary>
        public string Con_DataHora(DateTime data, bool hora = true, bool fimDoDia = false)
        {
            if (!hora) data = data.Date;
            if (fimDoDia) data = data.Date.AddDays(1).AddSeconds(-1);
            string formato = Tipo == Tipos.SQLServer ? "yyyyMMdd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss";
            return "'" + data.ToString(formato, CultureInfo.InvariantCulture) + "'";
        }

        /// <summary>
        /// Expressão condicional: verdadeiro quando a condição vale (ou não vale, com negar).
        /// </summary>
        public string Con_IIf(string condicao, string verdadeiro, string falso, bool negar)
        {
            if (negar) condicao = "NOT (" + condicao + ")";
            if (Tipo == Tipos.SQLServer) return "(CASE WHEN " + condicao + " THEN " + verdadeiro + " ELSE " + falso + " END)";
            return "iif(" + condicao + ", " + verdadeiro + ", " + falso + ")";
        }

        /// <summary>
        /// Condição de valor nulo da expressão (ou de não nulo, com negar).
        /// </summary>
        public string Con_IsNull(string expressao, bool negar)
        {
            return expressao + (negar ? " IS NOT NULL" : " IS NULL");
        }

        /// <summary>
        /// Valor lógico como literal SQL.
        /// </summary>
        public string Con_Boolean(bool valor)
        {
            return valor ? "1" : "0";
        }

        /// <summary>
        /// Fecha a conexão.
        /// </summary>
        public void Dispose()
        {
            if (fConexao != null)
            {
                fConexao.Dispose();
                fConexao = null;
            }
        }
    }
}
