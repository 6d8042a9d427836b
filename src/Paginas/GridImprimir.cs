using Garlavel.Cloud;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Garlavel.Paginas
{
    /// <summary>
    /// Relatório de uma grade: as colunas visíveis, cada linha seguida das linhas da grade de
    /// detalhe (a fonte de dados dela) que têm o mesmo valor no campo de ligação.
    /// </summary>
    public class GridImprimir
    {
        private readonly HostInfo fHost;
        private readonly DataGridView fGrid, fGridDetalhe;
        private readonly string fCampoLigacao;

        /// <summary>
        /// <paramref name="campoLigacao"/> é a coluna das fontes de dados das duas grades que liga
        /// o detalhe (a DataView da grade de detalhe) à linha principal.
        /// </summary>
        public GridImprimir(HostInfo host, DataGridView grid, DataGridView gridDetalhe, string campoLigacao)
        {
            fHost = host;
            fGrid = grid;
            fGridDetalhe = gridDetalhe;
            fCampoLigacao = campoLigacao;
        }

        /// <summary>
        /// Monta o relatório e abre o diálogo de impressão.
        /// </summary>
        public void Imprimir(string empresa, string titulo, string filtro, string versao)
        {
            using (DocumentoGrid documento = CriarDocumento(empresa, titulo, filtro, versao))
            {
                FormImpressao.Mostrar(documento);
            }
        }

        /// <summary>
        /// Documento com as linhas das grades como estão agora (valores formatados, na ordem da
        /// grade).
        /// </summary>
        public DocumentoGrid CriarDocumento(string empresa, string titulo, string filtro, string versao)
        {
            List<DataGridViewColumn> colunas = Visiveis(fGrid);
            List<DataGridViewColumn> colunasDetalhe = Visiveis(fGridDetalhe).Where(c => c.DataPropertyName != "").ToList();
            DataView fonteDetalhe = fGridDetalhe.DataSource as DataView;
            ILookup<string, DataRowView> detalhes = (fonteDetalhe != null && fonteDetalhe.Table.Columns.Contains(fCampoLigacao)
                ? fonteDetalhe.Cast<DataRowView>() : Enumerable.Empty<DataRowView>()).ToLookup(d => Convert.ToString(d[fCampoLigacao]));

            List<LinhaGrid> linhas = new List<LinhaGrid>();
            foreach (DataGridViewRow linha in fGrid.Rows.Cast<DataGridViewRow>().Where(l => !l.IsNewRow))
            {
                linhas.Add(new LinhaGrid(false, colunas.Select(c => Convert.ToString(linha.Cells[c.Index].FormattedValue)).ToArray()));
                DataRowView origem = linha.DataBoundItem as DataRowView;
                if (origem != null && origem.Row.Table.Columns.Contains(fCampoLigacao))
                {
                    foreach (DataRowView detalhe in detalhes[Convert.ToString(origem[fCampoLigacao])])
                        linhas.Add(new LinhaGrid(true, colunasDetalhe.Select(c => Formatar(c, detalhe[c.DataPropertyName])).ToArray()));
                }
            }
            return new DocumentoGrid(fHost, empresa, titulo, filtro, versao, colunas, colunasDetalhe, linhas);
        }

        private static List<DataGridViewColumn> Visiveis(DataGridView grid)
        {
            return grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
        }

        /// <summary>
        /// Valor da fonte de dados com o formato da coluna ou, sem ele, o da grade de detalhe.
        /// </summary>
        private string Formatar(DataGridViewColumn coluna, object valor)
        {
            string formato = coluna.DefaultCellStyle.Format;
            if (string.IsNullOrEmpty(formato))
                formato = fGridDetalhe.DefaultCellStyle.Format;
            return string.Format(string.IsNullOrEmpty(formato) ? "{0}" : "{0:" + formato + "}", valor);
        }
    }
}
