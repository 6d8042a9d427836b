using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Garlavel
{
    /// <summary>
    /// Nome da tabela e da chave primária de uma classe de tabela.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TabelaAttribute : Attribute
    {
        /// <summary>
        /// Nome da tabela na base de dados.
        /// </summary>
        public string Nome { get; private set; }
        /// <summary>
        /// Coluna da chave primária (inteira, gerada pela base).
        /// </summary>
        public string Chave { get; private set; }

        /// <summary>
        /// Construtor do atributo.
        /// </summary>
        public TabelaAttribute(string nome, string chave)
        {
            Nome = nome;
            Chave = chave;
        }
    }

    /// <summary>
    /// Propriedade que não é coluna da tabela.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NaoMapearAttribute : Attribute
    {
    }

    /// <summary>
    /// Base das classes de tabela: cada propriedade pública de leitura e escrita é uma coluna de mesmo nome.
    /// </summary>
    public abstract class DbTabelaDef
    {
        private TabelaAttribute Tabela
        {
            get { return (TabelaAttribute)GetType().GetCustomAttributes(typeof(TabelaAttribute), true).First(); }
        }

        private static PropertyInfo[] Colunas(Type tipo)
        {
            return tipo.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && !p.IsDefined(typeof(NaoMapearAttribute), true)).ToArray();
        }

        /// <summary>
        /// Carrega todos os registros da tabela que atendem ao filtro (texto de WHERE, ou vazio para todos).
        /// </summary>
        public static List<T> CarregarTodos<T>(DbSql db, string filtro) where T : DbTabelaDef, new()
        {
            return Carregar<T>(db, filtro);
        }

        /// <summary>
        /// Carrega os registros da tabela que atendem à condição (texto de WHERE, ou vazio para todos).
        /// </summary>
        public static List<T> Carregar<T>(DbSql db, string where) where T : DbTabelaDef, new()
        {
            TabelaAttribute tabela = new T().Tabela;
            string sql = "SELECT * FROM " + tabela.Nome;
            if (!string.IsNullOrEmpty(where)) sql += " WHERE " + where;
            sql += " ORDER BY " + tabela.Chave;
            List<T> lista = new List<T>();
            PropertyInfo[] colunas = Colunas(typeof(T));
            foreach (DataRow row in db.Fill(sql).Rows)
            {
                T registro = new T();
                foreach (PropertyInfo p in colunas)
                {
                    if (!row.Table.Columns.Contains(p.Name) || row[p.Name] == DBNull.Value) continue;
                    Type tipo = p.PropertyType;
                    object valor = row[p.Name];
                    if (tipo.IsEnum) valor = Enum.ToObject(tipo, Convert.ToInt32(valor));
                    else if (tipo == typeof(bool)) valor = Convert.ToInt64(valor) != 0;
                    else valor = Convert.ChangeType(valor, tipo);
                    p.SetValue(registro, valor, null);
                }
                lista.Add(registro);
            }
            return lista;
        }

        /// <summary>
        /// Exclui o registro pela sua chave primária.
        /// </summary>
        public static bool Excluir(DbSql db, DbTabelaDef registro)
        {
            TabelaAttribute tabela = registro.Tabela;
            object chave = registro.GetType().GetProperty(tabela.Chave).GetValue(registro, null);
            return db.Executar("DELETE FROM " + tabela.Nome + " WHERE " + tabela.Chave + " = @p0", chave) > 0;
        }

        /// <summary>
        /// Inclui o registro quando a chave é 0 (e recebe a nova chave), senão altera o registro existente.
        /// </summary>
        public bool Gravar(DbSql db)
        {
            TabelaAttribute tabela = Tabela;
            PropertyInfo chave = GetType().GetProperty(tabela.Chave);
            PropertyInfo[] colunas = Colunas(GetType()).Where(p => p != chave).ToArray();
            object[] valores = colunas.Select(p => p.GetValue(this, null)).ToArray();
            if (Convert.ToInt32(chave.GetValue(this, null)) == 0)
            {
                string sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", tabela.Nome,
                    string.Join(", ", colunas.Select(p => p.Name)), string.Join(", ", colunas.Select((p, i) => "@p" + i)));
                if (db.Executar(sql, valores) == 0) return false;
                string ultimo = db.Tipo == Tipos.SQLServer ? "SELECT SCOPE_IDENTITY()" : "SELECT last_insert_rowid()";
                chave.SetValue(this, Convert.ToInt32(db.Escalar(ultimo)), null);
                return true;
            }
            string update = string.Format("UPDATE {0} SET {1} WHERE {2} = @p{3}", tabela.Nome,
                string.Join(", ", colunas.Select((p, i) => p.Name + " = @p" + i)), tabela.Chave, colunas.Length);
            return db.Executar(update, valores.Concat(new[] { chave.GetValue(this, null) }).ToArray()) > 0;
        }
    }
}
