/*
 * Checks the SQL helpers of DbSql, the DbTabelaDef record mapping, MDF-e numbering and the
 * StringUtil text rules. Each database test first calls AmbienteTeste.NovoBanco. That call
 * replaces Config.Atual with one pointing at a new database file filled from erp.sql, so every
 * DbSql opened afterwards sees only that seed data.
 */
using System;
using System.Linq;
using Custom.Data;
using Xunit;

namespace Garlavel.Tests
{
    /// <summary>
    /// Regras da base de dados e dos textos em que as telas se apoiam.
    /// </summary>
    public class BaseTests
    {
        [Fact]
        public void Con_AuxiliaresFuncionamNoSQLite()
        {
            AmbienteTeste.NovoBanco();
            using (DbSql db = new DbSql())
            {
                // The expected row shows how the flags behave. Con_IsNull with true tests the
                // opposite, so NULL gives 'não'. Con_IIf with true as its last argument negates
                // its condition, so even 1 = 1 gives 'não'.
                string sql = "SELECT " + db.Con_IIf(db.Con_IsNull("NULL", false), "'nulo'", "'valor'", false) + ", "
                    + db.Con_IIf(db.Con_IsNull("1", false), "'nulo'", "'valor'", false) + ", "
                    + db.Con_IIf(db.Con_IsNull("NULL", true), "'sim'", "'não'", false) + ", "
                    + db.Con_IIf("1 = 1", "'sim'", "'não'", true);
                object[] linha = db.Fill(sql).Rows[0].ItemArray;
                Assert.Equal(new object[] { "nulo", "valor", "não", "não" }, linha);

                // Notas de ontem e anteontem: o início do dia de ontem as separa, o fim do dia de hoje inclui ambas.
                string ontem = db.Con_DataHora(DateTime.Today.AddDays(-1), false, false);
                string hoje = db.Con_DataHora(DateTime.Today, true, true);
                Assert.Equal(1, Convert.ToInt32(db.Escalar("SELECT COUNT(*) FROM TABELA_NOTA1 WHERE LINK IN (1, 2) AND DIA > " + ontem)));
                Assert.Equal(2, Convert.ToInt32(db.Escalar("SELECT COUNT(*) FROM TABELA_NOTA1 WHERE LINK IN (1, 2) AND DIA <= " + hoje)));
                // Con_Boolean writes the true literal in the form this database compares with
                // SITUACAO; the seed holds one such note with LINK 11.
                Assert.Equal(1, Convert.ToInt32(db.Escalar("SELECT COUNT(*) FROM TABELA_NOTA1 WHERE LINK = 11 AND SITUACAO = " + db.Con_Boolean(true))));
            }
        }

        [Fact]
        public void TabelaDefIncluiAlteraCarregaEExclui()
        {
            AmbienteTeste.NovoBanco();
            using (DbSql db = new DbSql())
            {
                // The apostrophe in D'Avila checks that text values are quoted when written. The
                // first Gravar inserts and fills CodigoMDFe, and the second updates that row, so
                // the table still holds one.
                Tabela_MDFe mdfe = new Tabela_MDFe { Numero = 7, Serie = 1, Dia = new DateTime(2026, 12, 1, 10, 30, 0), StatusMDFe = StatusMDFe.Autorizado, RodMot_Nome = "D'Avila", SITUACAO = true };
                Assert.True(mdfe.Gravar(db));
                Assert.True(mdfe.CodigoMDFe > 0);
                mdfe.Observacoes = "Carga frágil";
                Assert.True(mdfe.Gravar(db));
                Assert.Equal(1, db.Fill("SELECT * FROM TABELA_MDFE").Rows.Count);

                Tabela_MDFe lido = DbTabelaDef.Carregar<Tabela_MDFe>(db, "CodigoMDFe = " + mdfe.CodigoMDFe).Single();
                Assert.Equal(new object[] { 7, mdfe.Dia, StatusMDFe.Autorizado, "D'Avila", "Carga frágil", true },
                    new object[] { lido.Numero, lido.Dia, lido.StatusMDFe, lido.RodMot_Nome, lido.Observacoes, lido.SITUACAO });

                Assert.True(DbTabelaDef.Excluir(db, lido));
                Assert.Empty(DbTabelaDef.CarregarTodos<Tabela_MDFe>(db, ""));
            }
        }

        [Fact]
        public void NumeracaoAvancaPorSerie()
        {
            AmbienteTeste.NovoBanco();
            using (DbSql db = new DbSql())
            {
                // The count starts at 1 on the empty seed. Recording 1 and 2 in series 1 and 9 in
                // series 2 yields 3, so the number in series 2 does not count toward the next one.
                Assert.Equal(1, DbMDFeSql.GetMDFe_ProximoNumero(db));
                DbMDFeSql.UpdateMDFe_Numero(db, 1, 1);
                DbMDFeSql.UpdateMDFe_Numero(db, 2, 1);
                DbMDFeSql.UpdateMDFe_Numero(db, 9, 2);
                Assert.Equal(3, DbMDFeSql.GetMDFe_ProximoNumero(db));
            }
        }

        [Theory]
        [InlineData("529.982.247-25", true)]
        [InlineData("52998224725", true)]
        [InlineData("529.982.247-24", false)]
        [InlineData("111.111.111-11", false)]
        [InlineData("5299822472", false)]
        public void ValidaCPFPelosDigitosVerificadores(string cpf, bool valido)
        {
            Assert.Equal(valido, StringUtil.ValidaCPF(cpf));
        }

        [Fact]
        public void TextosFormatados()
        {
            Assert.Equal("529.982.247-25", StringUtil.FormatarCPF("52998224725"));
            Assert.Equal("Domingo, 13 dezembro 2026.", StringUtil.SomentePrimeiraMaiuscula("DOMINGO, 13 DEZEMBRO 2026."));
        }
    }
}
