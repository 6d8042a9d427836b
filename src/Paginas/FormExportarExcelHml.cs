using Garlavel.Cloud;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Garlavel.Paginas
{
    /// <summary>
    /// Exporta uma grade para o Excel: as colunas visíveis e as linhas, numa tabela HTML (UTF-8)
    /// gravada com extensão .xls, que o Excel abre como planilha. É um Form para levar o ícone de
    /// quem exporta.
    /// </summary>
    public class FormExportarExcelHml : Form
    {
        private readonly HostInfo fHost;

        /// <summary>
        /// Cria a exportação; o usuário e a máquina do host vão para o cabeçalho da planilha.
        /// </summary>
        public FormExportarExcelHml(HostInfo host)
        {
            fHost = host;
            Text = "Exportar para o Excel";
        }

        /// <summary>
        /// Pergunta onde gravar (nome sugerido: <paramref name="nome"/>.xls) e grava a grade. Se o
        /// usuário desistir, nada é gravado.
        /// </summary>
        public void Exportar(string titulo, string nome, DataGridView grid)
        {
            using (SaveFileDialog escolha = new SaveFileDialog())
            {
                escolha.Title = Text + " - " + titulo;
                escolha.Filter = "Planilha do Excel (*.xls)|*.xls";
                escolha.DefaultExt = "xls";
                escolha.FileName = string.Concat(nome.Split(Path.GetInvalidFileNameChars())) + ".xls";
                if (escolha.ShowDialog() != DialogResult.OK)
                    return;
                Gravar(escolha.FileName, titulo, grid);
            }
        }

        /// <summary>
        /// Grava a grade em <paramref name="arquivo"/>: título, quem exportou e quando, cabeçalhos
        /// e valores formatados das colunas visíveis. Textos vão marcados como texto, para o Excel
        /// não transformar chaves de 44 dígitos em números.
        /// </summary>
        public void Gravar(string arquivo, string titulo, DataGridView grid)
        {
            DataGridViewColumn[] colunas = grid.Columns.Cast<DataGridViewColumn>()
                                               .Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToArray();
            StringBuilder html = new StringBuilder();
            html.AppendLine("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">");
            html.AppendLine("<title>" + Html(titulo) + "</title></head><body>");
            html.AppendLine("<h3>" + Html(titulo) + "</h3>");
            html.AppendLine("<p>" + Html(DateTime.Now.ToString("dd/MM/yyyy HH:mm") + " - " + fHost.Identificacao) + "</p>");
            html.AppendLine("<table border=\"1\"><tr>");
            foreach (DataGridViewColumn coluna in colunas)
                html.Append("<th>" + Html(coluna.HeaderText) + "</th>");
            html.AppendLine("</tr>");

            foreach (DataGridViewRow linha in grid.Rows)
            {
                if (linha.IsNewRow)
                    continue;
                html.Append("<tr>");
                foreach (DataGridViewColumn coluna in colunas)
                {
                    DataGridViewCell celula = linha.Cells[coluna.Index];
                    html.Append(celula.Value is string ? "<td style=\"mso-number-format:'\\@'\">" : "<td>");
                    html.Append(Html(Convert.ToString(celula.FormattedValue)) + "</td>");
                }
                html.AppendLine("</tr>");
            }
            html.AppendLine("</table></body></html>");
            File.WriteAllText(arquivo, html.ToString(), new UTF8Encoding(true));
        }

        /// <summary>
        /// Troca só os caracteres especiais do HTML; acentos ficam como estão (o arquivo é UTF-8).
        /// </summary>
        private static string Html(string texto)
        {
            return (texto ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }
    }
}
