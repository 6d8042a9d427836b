using Garlavel.Paginas;

namespace Garlavel
{
    public partial class Comandos
    {
        /// <summary>
        /// Imprime o DAMDFE da MDF-e <paramref name="codigoMDFe"/>. Com
        /// <paramref name="mostrarDialogo"/> abre o diálogo de impressão (impressora, cópias,
        /// visualização), onde as impressoras PDF também aparecem, para o DAMDFE poder ser salvo
        /// em PDF; sem ele, vai direto para a impressora padrão. Lança o erro de leitura ou de
        /// impressão para quem chamou avisar.
        /// </summary>
        public void Imprimir(int codigoMDFe, bool mostrarDialogo)
        {
            DocumentoDAMDFe documento;
            using (DbSql db = new DbSql())
            {
                documento = new DocumentoDAMDFe(db, codigoMDFe);
            }

            using (documento)
            {
                if (mostrarDialogo)
                {
                    FormImpressao.MostrarImpressoraPDF = true;
                    FormImpressao.Mostrar(documento);
                }
                else
                {
                    documento.Print();
                }
            }
        }
    }
}
