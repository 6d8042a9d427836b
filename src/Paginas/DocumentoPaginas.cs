using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace Garlavel.Paginas
{
    /// <summary>
    /// Documento desenhado página a página, em centésimos de polegada (a unidade da impressão).
    /// O mesmo desenho vai para a impressora, para a visualização e para imagens
    /// (<see cref="DesenharPaginas"/>), sem passar por diálogo nenhum.
    /// </summary>
    public abstract class DocumentoPaginas : PrintDocument
    {
        /// <summary>
        /// Volta ao início do documento antes de cada impressão ou visualização.
        /// </summary>
        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            Reiniciar();
        }

        /// <summary>
        /// Desenha a próxima página dentro das margens do papel escolhido.
        /// </summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            // Pontos com escala 0,72 equivalem a centésimos de polegada. Na impressora do Mono,
            // com a unidade Display os textos saem 100/72 maiores e deslocados; assim não. A
            // visualização desenha numa imagem, onde Display já acerta.
            if (!PrintController.IsPreview)
            {
                e.Graphics.PageUnit = GraphicsUnit.Point;
                e.Graphics.ScaleTransform(0.72f, 0.72f);
            }
            e.HasMorePages = DesenharPagina(e.Graphics, e.MarginBounds);
        }

        /// <summary>
        /// Desenha todas as páginas em imagens A4 a 100 pontos por polegada (um pixel por
        /// centésimo de polegada), com margens de 40.
        /// </summary>
        public List<Bitmap> DesenharPaginas()
        {
            Reiniciar();
            List<Bitmap> paginas = new List<Bitmap>();
            bool maisPaginas = true;
            while (maisPaginas)
            {
                Bitmap pagina = new Bitmap(827, 1169);
                pagina.SetResolution(100, 100);
                using (Graphics g = Graphics.FromImage(pagina))
                {
                    g.Clear(Color.White);
                    maisPaginas = DesenharPagina(g, new Rectangle(40, 40, 747, 1089));
                }
                paginas.Add(pagina);
            }
            return paginas;
        }

        /// <summary>
        /// Volta à primeira página.
        /// </summary>
        protected abstract void Reiniciar();

        /// <summary>
        /// Desenha a página atual na área dada e diz se ainda há outra depois dela.
        /// </summary>
        protected abstract bool DesenharPagina(Graphics g, Rectangle area);

        /// <summary>
        /// Escreve um texto numa linha só, encurtado com reticências se não couber na largura da
        /// área. Não recorta o desenho na área, para não cortar os acentos das maiúsculas.
        /// </summary>
        protected static void Escrever(Graphics g, string texto, Font fonte, RectangleF area,
                                       StringAlignment alinhamento = StringAlignment.Near, Brush cor = null)
        {
            texto = texto ?? "";
            if (g.MeasureString(texto, fonte).Width > area.Width)
            {
                // Maior começo do texto que cabe junto com as reticências (busca binária).
                int cabe = 0, naoCabe = texto.Length;
                while (naoCabe - cabe > 1)
                {
                    int meio = (cabe + naoCabe) / 2;
                    if (g.MeasureString(texto.Substring(0, meio) + "…", fonte).Width > area.Width)
                        naoCabe = meio;
                    else
                        cabe = meio;
                }
                texto = texto.Substring(0, cabe).TrimEnd() + "…";
            }
            using (StringFormat formato = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip))
            {
                formato.Alignment = alinhamento;
                formato.LineAlignment = StringAlignment.Near;
                g.DrawString(texto, fonte, cor ?? Brushes.Black, area, formato);
            }
        }
    }
}
