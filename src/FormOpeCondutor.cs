namespace Garlavel
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Pede o nome e o CPF do condutor a incluir no MDF-e. OK só fecha com nome e CPF válido.
    /// </summary>
    public class FormOpeCondutor : Form
    {
        readonly TextBox textNome;
        readonly MaskedTextBox textCPF;

        /// <summary>
        /// Monta a janela: nome, CPF e os botões OK e Cancelar.
        /// </summary>
        public FormOpeCondutor()
        {
            Text = "Incluir condutor no MDF-e";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 100);

            Label labelNome = new Label() { Text = "Nome", Location = new Point(8, 11), Size = new Size(60, 20) };
            textNome = new TextBox() { MaxLength = 60, Location = new Point(72, 8), Size = new Size(280, 20) };
            Label labelCPF = new Label() { Text = "CPF", Location = new Point(8, 39), Size = new Size(60, 20) };
            textCPF = new MaskedTextBox() { Mask = "000,000,000-00", Location = new Point(72, 36), Size = new Size(120, 20) };
            Button botaoOk = new Button() { Text = "OK", Location = new Point(196, 68), Size = new Size(75, 23) };
            Button botaoCancelar = new Button() { Text = "Cancelar", DialogResult = DialogResult.Cancel, Location = new Point(277, 68), Size = new Size(75, 23) };
            botaoOk.Click += botaoOk_Click;
            AcceptButton = botaoOk;
            CancelButton = botaoCancelar;
            Controls.AddRange(new Control[] { labelNome, textNome, labelCPF, textCPF, botaoOk, botaoCancelar });
        }

        /// <summary>
        /// Nome do condutor, sem espaços nas pontas.
        /// </summary>
        public string Nome
        {
            get { return textNome.Text.Trim(); }
        }

        /// <summary>
        /// CPF do condutor, só os dígitos.
        /// </summary>
        public string CPF
        {
            get { return StringUtil.SomenteNumeros(textCPF.Text); }
        }

        void botaoOk_Click(object sender, EventArgs e)
        {
            string motivo = null;
            Control controle = null;
            if (Nome.Length == 0)
            {
                motivo = "Nome do condutor não informado!";
                controle = textNome;
            }
            else if (!StringUtil.ValidaCPF(CPF))
            {
                motivo = "CPF do condutor é inválido!";
                controle = textCPF;
            }

            if (motivo != null)
            {
                MessageBox.Show(motivo, "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                controle.Focus();
                return;
            }

            DialogResult = DialogResult.OK;
        }
    }
}
