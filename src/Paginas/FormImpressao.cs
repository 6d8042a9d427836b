using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace Garlavel.Paginas
{
    /// <summary>
    /// Diálogo de impressão: escolhe a impressora e o número de cópias, visualiza o documento na
    /// tela ou o imprime. Impressoras cujo nome contém "PDF" só aparecem com
    /// <see cref="MostrarImpressoraPDF"/> ligado.
    /// </summary>
    public class FormImpressao : Form
    {
        /// <summary>
        /// Lista também as impressoras PDF. Quem imprime liga antes de abrir o diálogo.
        /// </summary>
        public static bool MostrarImpressoraPDF;

        private readonly PrintDocument fDocumento;
        private readonly ComboBox comboImpressora = new ComboBox();
        private readonly NumericUpDown numeroCopias = new NumericUpDown();
        private ExceptionDispatchInfo fErro;

        /// <summary>
        /// Monta o diálogo para <paramref name="documento"/>, já com as impressoras instaladas e a
        /// padrão selecionada quando está na lista.
        /// </summary>
        public FormImpressao(PrintDocument documento)
        {
            fDocumento = documento;
            Text = "Imprimir - " + documento.DocumentName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(380, 112);

            Controls.Add(new Label { Text = "Impressora:", Location = new Point(12, 15), AutoSize = true });
            comboImpressora.DropDownStyle = ComboBoxStyle.DropDownList;
            comboImpressora.SetBounds(90, 12, 278, 21);
            Controls.Add(comboImpressora);
            Controls.Add(new Label { Text = "Cópias:", Location = new Point(12, 45), AutoSize = true });
            numeroCopias.SetBounds(90, 42, 60, 21);
            numeroCopias.Minimum = 1;
            numeroCopias.Maximum = 99;
            Controls.Add(numeroCopias);

            Button botaoVisualizar = Botao("&Visualizar", 116, Visualizar);
            Button botaoImprimir = Botao("&Imprimir", 204, Imprimir);
            CancelButton = Botao("&Cancelar", 292, (s, e) => Close());
            AcceptButton = botaoImprimir;

            string padrao = new PrinterSettings().PrinterName;
            foreach (string impressora in PrinterSettings.InstalledPrinters)
            {
                if (MostrarImpressoraPDF || impressora.IndexOf("PDF", StringComparison.OrdinalIgnoreCase) < 0)
                    comboImpressora.Items.Add(impressora);
            }
            if (comboImpressora.Items.Count > 0)
                comboImpressora.SelectedIndex = Math.Max(0, comboImpressora.Items.IndexOf(padrao));
            else
                botaoVisualizar.Enabled = botaoImprimir.Enabled = false;
        }

        /// <summary>
        /// Abre o diálogo para o documento. Um erro ao visualizar ou imprimir fecha o diálogo e é
        /// lançado daqui, para quem chamou avisar.
        /// </summary>
        public static void Mostrar(PrintDocument documento)
        {
            using (FormImpressao form = new FormImpressao(documento))
            {
                form.ShowDialog();
                if (form.fErro != null)
                    form.fErro.Throw();
            }
        }

        private Button Botao(string texto, int esquerda, EventHandler clique)
        {
            Button botao = new Button { Text = texto, Location = new Point(esquerda, 78), Size = new Size(80, 25) };
            botao.Click += (s, e) =>
            {
                try
                {
                    clique(s, e);
                }
                catch (Exception erro)
                {
                    fErro = ExceptionDispatchInfo.Capture(erro);
                    Close();
                }
            };
            Controls.Add(botao);
            return botao;
        }

        private void AplicarEscolha()
        {
            fDocumento.PrinterSettings.PrinterName = (string)comboImpressora.SelectedItem;
            fDocumento.PrinterSettings.Copies = (short)numeroCopias.Value;
        }

        private void Visualizar(object sender, EventArgs e)
        {
            AplicarEscolha();
            // A visualização do Mono deixa o documento com o controlador dela; sem devolver o
            // anterior, o Imprimir seguinte só refaria a visualização.
            PrintController controlador = fDocumento.PrintController;
            try
            {
                using (PrintPreviewDialog visualizacao = new PrintPreviewDialog())
                {
                    visualizacao.Document = fDocumento;
                    visualizacao.Size = new Size(900, 1000);
                    visualizacao.WindowState = FormWindowState.Maximized;
                    visualizacao.ShowDialog(this);
                }
            }
            finally
            {
                fDocumento.PrintController = controlador;
            }
        }

        private void Imprimir(object sender, EventArgs e)
        {
            AplicarEscolha();
            fDocumento.Print();
            DialogResult = DialogResult.OK;
        }
    }
}
