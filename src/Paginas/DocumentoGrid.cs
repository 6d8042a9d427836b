using Garlavel.Cloud;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Garlavel.Paginas
{
    /// <summary>
    /// Linha do relatório de grade: da grade principal ou de detalhe (impressa recuada, abaixo da
    /// sua linha principal), com os valores já formatados na ordem das colunas.
    /// </summary>
    public class LinhaGrid
    {
        /// <summary>Cria a linha.</summary>
        public LinhaGrid(bool detalhe, string[] valores)
        {
            Detalhe = detalhe;
            Valores = valores;
        }

        /// <summary>Linha da grade de detalhe.</summary>
        public bool Detalhe { get; private set; }

        /// <summary>Valores formatados.</summary>
        public string[] Valores { get; private set; }
    }

    /// <summary>
    /// Relatório de grade paginado: em cada folha a empresa, a data, o título, o filtro e os
    /// cabeçalhos das colunas; no rodapé a versão, o usuário e a página. Antes das linhas de
    /// detalhe de cada linha principal vêm os cabeçalhos do detalhe.
    /// </summary>
    public class DocumentoGrid : DocumentoPaginas
    {
        private const float AlturaLinha = 15;
        private const float Recuo = 30;
        private static readonly Font FonteTitulo = new Font("Arial", 10f, FontStyle.Bold);
        private static readonly Font FonteTexto = new Font("Arial", 8f);
        private static readonly Font FonteNegrito = new Font("Arial", 8f, FontStyle.Bold);

        private readonly HostInfo fHost;
        private readonly string fEmpresa, fTitulo, fFiltro, fVersao;
        private readonly List<DataGridViewColumn> fColunas, fColunasDetalhe;
        private readonly List<LinhaGrid> fLinhas;
        private int fPagina, fProxima;

        /// <summary>
        /// Cria o relatório com as colunas visíveis das grades e as linhas na ordem de impressão.
        /// </summary>
        public DocumentoGrid(HostInfo host, string empresa, string titulo, string filtro, string versao,
                             List<DataGridViewColumn> colunas, List<DataGridViewColumn> colunasDetalhe, List<LinhaGrid> linhas)
        {
            fHost = host;
            fEmpresa = empresa;
            fTitulo = titulo;
            fFiltro = filtro;
            fVersao = versao;
            fColunas = colunas;
            fColunasDetalhe = colunasDetalhe;
            fLinhas = linhas;
            DocumentName = titulo;
        }

        /// <summary>
        /// As linhas na ordem de impressão: cada principal seguida das suas de detalhe.
        /// </summary>
        public IList<LinhaGrid> Linhas
        {
            get { return fLinhas.AsReadOnly(); }
        }

        /// <inheritdoc/>
        protected override void Reiniciar()
        {
            fPagina = 0;
            fProxima = 0;
        }

        /// <summary>
        /// Põe na folha as linhas que cabem acima do rodapé; um detalhe no alto da folha repete os
        /// cabeçalhos do detalhe.
        /// </summary>
        protected override bool DesenharPagina(Graphics g, Rectangle area)
        {
            fPagina++;
            float x = area.Left, w = area.Width, y = area.Top;
            Escrever(g, fEmpresa, FonteTitulo, new RectangleF(x, y, w * 0.7f, 18));
            Escrever(g, DateTime.Now.ToString("dd/MM/yyyy HH:mm"), FonteTexto, new RectangleF(x + w * 0.7f, y, w * 0.3f, 16), StringAlignment.Far);
            Escrever(g, fTitulo, FonteTitulo, new RectangleF(x, y + 18, w, 18));
            y += 36;
            if (!string.IsNullOrEmpty(fFiltro))
            {
                Escrever(g, "Filtro: " + fFiltro, FonteTexto, new RectangleF(x, y, w, 16));
                y += 16;
            }
            Colunas(g, fColunas, fColunas.Select(c => c.HeaderText).ToArray(), x, y + 4, w, FonteNegrito, Brushes.Black);
            y += AlturaLinha + 6;
            g.DrawLine(Pens.Black, x, y, x + w, y);
            y += 2;

            for (bool primeira = true; fProxima < fLinhas.Count; fProxima++, primeira = false)
            {
                LinhaGrid linha = fLinhas[fProxima];
                bool cabecalhoDetalhe = linha.Detalhe && (primeira || !fLinhas[fProxima - 1].Detalhe);
                if (!primeira && y + AlturaLinha * (cabecalhoDetalhe ? 2 : 1) > area.Bottom - 20)
                    break;
                if (cabecalhoDetalhe)
                {
                    Colunas(g, fColunasDetalhe, fColunasDetalhe.Select(c => c.HeaderText).ToArray(), x + Recuo, y, w - Recuo, FonteNegrito, Brushes.DimGray);
                    y += AlturaLinha;
                }
                if (!linha.Detalhe && !primeira)
                    g.DrawLine(Pens.LightGray, x, y, x + w, y);
                if (linha.Detalhe)
                    Colunas(g, fColunasDetalhe, linha.Valores, x + Recuo, y, w - Recuo, FonteTexto, Brushes.DimGray);
                else
                    Colunas(g, fColunas, linha.Valores, x, y + 1, w, FonteTexto, Brushes.Black);
                y += AlturaLinha;
            }

            g.DrawLine(Pens.Black, x, area.Bottom - 18, x + w, area.Bottom - 18);
            Escrever(g, "Versão " + fVersao + " - " + fHost.Identificacao, FonteTexto, new RectangleF(x, area.Bottom - 15, w * 0.7f, 15));
            Escrever(g, "Página " + fPagina, FonteTexto, new RectangleF(x + w * 0.7f, area.Bottom - 15, w * 0.3f, 15), StringAlignment.Far);
            return fProxima < fLinhas.Count;
        }

        /// <summary>
        /// Escreve os textos nas colunas, que repartem a largura <paramref name="w"/> na proporção
        /// das larguras na grade.
        /// </summary>
        private static void Colunas(Graphics g, List<DataGridViewColumn> colunas, string[] textos, float x, float y, float w, Font fonte, Brush cor)
        {
            float escala = w / Math.Max(1, colunas.Sum(c => c.Width));
            for (int i = 0; i < colunas.Count; i++)
            {
                Escrever(g, textos[i], fonte, new RectangleF(x + 2, y, colunas[i].Width * escala - 4, AlturaLinha), StringAlignment.Near, cor);
                x += colunas[i].Width * escala;
            }
        }
    }
}
