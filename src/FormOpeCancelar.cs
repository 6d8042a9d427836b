namespace Garlavel
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Pede a justificativa do cancelamento do MDF-e. OK só fecha com 15 a 255 caracteres, contados
    /// já sem acentos.
    /// </summary>
    public class FormOpeCancelar : Form
    {
        readonly TextBox textJustificativa;

        /// <summary>
        /// Monta a janela: a caixa da justificativa e os botões OK e Cancelar.
        /// </summary>
        public FormOpeCancelar()
        {
            Text = "Cancelar MDF-e";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 170);

            Label label = new Label() { Text = "Justificativa do cancelamento (15 a 255 caracteres):", Location = new Point(8, 8), AutoSize = true };
            textJustificativa = new TextBox() { Multiline = true, MaxLength = 255, ScrollBars = ScrollBars.Vertical, Location = new Point(8, 28), Size = new Size(404, 100) };
            Button botaoOk = new Button() { Text = "OK", Location = new Point(256, 138), Size = new Size(75, 23) };
            Button botaoCancelar = new Button() { Text = "Cancelar", DialogResult = DialogResult.Cancel, Location = new Point(337, 138), Size = new Size(75, 23) };
            botaoOk.Click += botaoOk_Click;
            CancelButton = botaoCancelar;
            Controls.AddRange(new Control[] { label, textJustificativa, botaoOk, botaoCancelar });
        }

        /// <summary>
        /// A justificativa digitada em ASCII: acentos removidos, quebras de linha como espaço.
        /// </summary>
        public string Justificativa
        {
            get
            {
                StringBuilder texto = new StringBuilder();
                foreach (char c in textJustificativa.Text.Normalize(NormalizationForm.FormD))
                {
                    if (c < ' ')
                    {
                        texto.Append(' ');
                    }
                    else if (c < 127)
                    {
                        texto.Append(c);
                    }
                }

                return texto.ToString().Trim();
            }
        }

        void botaoOk_Click(object sender, EventArgs e)
        {
            int tamanho = Justificativa.Length;
            if (tamanho < 15 || tamanho > 255)
            {
                MessageBox.Show(String.Format("A justificativa deve ter de 15 a 255 caracteres (informados: {0}).", tamanho),
                    "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                textJustificativa.Focus();
                return;
            }

            DialogResult = DialogResult.OK;
        }
    }
}
