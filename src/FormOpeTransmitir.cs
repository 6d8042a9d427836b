/*
 * Dialog that records the vehicle, driver name and CPF, and notes for one MDF-e, saves it to the
 * database, sends it, and then prints it. A constructor picks the mode: an id loads an existing
 * record in OnLoad, and a list of links starts a new record whose notes are built from those
 * links. OnLoad fills the combos and works out the number and series. The transmit button runs
 * validation, then saving and sending through gravarMDFe, and prints only if both succeed.
 * fRegistro, fLinks and the number and series fields carry state from OnLoad to the click handler.
 */
namespace Garlavel
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;
	using Custom.Data;
	using Garlavel.Controls;

	public class FormOpeTransmitir : Form
	{
		System.ComponentModel.IContainer components;

		AxXtremeSuiteControls.AxPushButton botaoTransmitir;
		LabelEdit labelEdit4;
		ComboEdit comboModal;
		ComboEdit comboVeiculo;
		LabelEdit labelEdit8;
		ComboEdit comboNome;
        LabelEdit labelEdit9;
		LabelEdit labelEdit10;
        PictureBox pictureBox1;
        LabelEdit labelNumero;
        LabelEdit labelEdit1;
        TextBox textStatus;
        LabelEdit labelEdit2;
        TextBox textRetorno;
        LabelEdit labelEdit3;
        LabelEdit labelVersaoGarlavel;
        LabelEdit labelVersaoMDFe;
        LabelEdit labelEdit6;
        LabelEdit labelEstado;
        MaskedTextBox textCPF;
        LabelEdit labelEdit5;
        TextBox textObservacoes;
        /// <summary>
        /// Holds the loaded record, or null for a new MDF-e until gravarMDFe creates it; after the
        /// first save it keeps its code, so a later click updates the same record.
        /// </summary>
        Tabela_MDFe fRegistro;
        /// <summary>
        /// Distinct CPF and name pairs from earlier MDF-e records. They fill comboNome and let a
        /// chosen name look up its CPF.
        /// </summary>
        DataTable fTableMotoristas;
        /// <summary>
        /// Read only when a new record is saved: the first entry gives UFDescarga and every entry
        /// becomes a note.
        /// </summary>
        List<InfoLink> fLinks = new List<InfoLink>();
        /// <summary>
        /// Zero means a new MDF-e; any other value makes OnLoad load that record.
        /// </summary>
        int fCodigoMDFe;
		/// <summary>
		/// Set in OnLoad, from the loaded record or from the next free number, and written back to
		/// the record on every save.
		/// </summary>
		int fMDFe_Numero;
		int fMDFe_Serie;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOpeTransmitir));
            this.botaoTransmitir = new AxXtremeSuiteControls.AxPushButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.textStatus = new System.Windows.Forms.TextBox();
            this.textRetorno = new System.Windows.Forms.TextBox();
            this.textCPF = new System.Windows.Forms.MaskedTextBox();
            this.labelEdit2 = new Garlavel.Controls.LabelEdit();
            this.labelEdit1 = new Garlavel.Controls.LabelEdit();
            this.labelEdit10 = new Garlavel.Controls.LabelEdit();
            this.labelEdit9 = new Garlavel.Controls.LabelEdit();
            this.labelNumero = new Garlavel.Controls.LabelEdit();
            this.labelEdit8 = new Garlavel.Controls.LabelEdit();
            this.labelEdit6 = new Garlavel.Controls.LabelEdit();
            this.labelEstado = new Garlavel.Controls.LabelEdit();
            this.labelEdit3 = new Garlavel.Controls.LabelEdit();
            this.labelEdit4 = new Garlavel.Controls.LabelEdit();
            this.comboVeiculo = new Garlavel.Controls.ComboEdit();
            this.comboModal = new Garlavel.Controls.ComboEdit();
            this.comboNome = new Garlavel.Controls.ComboEdit();
            this.labelVersaoMDFe = new Garlavel.Controls.LabelEdit();
            this.labelVersaoGarlavel = new Garlavel.Controls.LabelEdit();
            this.labelEdit5 = new Garlavel.Controls.LabelEdit();
            this.textObservacoes = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.botaoTransmitir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // botaoTransmitir
            // 
            this.botaoTransmitir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botaoTransmitir.Location = new System.Drawing.Point(469, 345);
            this.botaoTransmitir.Name = "botaoTransmitir";
            this.botaoTransmitir.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("botaoTransmitir.OcxState")));
            this.botaoTransmitir.Size = new System.Drawing.Size(121, 21);
            this.botaoTransmitir.TabIndex = 7;
            this.botaoTransmitir.ClickEvent += new System.EventHandler(this.botaoTransmitir_ClickEvent);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::Garlavel.Properties.Resources.Logo_MDFe;
            this.pictureBox1.Location = new System.Drawing.Point(5, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(206, 206);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 14;
            this.pictureBox1.TabStop = false;
            // 
            // textStatus
            // 
            this.textStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textStatus.Location = new System.Drawing.Point(315, 233);
            this.textStatus.MaxLength = 60;
            this.textStatus.Name = "textStatus";
            this.textStatus.ReadOnly = true;
            this.textStatus.Size = new System.Drawing.Size(275, 20);
            this.textStatus.TabIndex = 5;
            this.textStatus.TabStop = false;
            // 
            // textRetorno
            // 
            this.textRetorno.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textRetorno.Location = new System.Drawing.Point(315, 259);
            this.textRetorno.MaxLength = 60;
            this.textRetorno.Multiline = true;
            this.textRetorno.Name = "textRetorno";
            this.textRetorno.ReadOnly = true;
            this.textRetorno.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textRetorno.Size = new System.Drawing.Size(275, 80);
            this.textRetorno.TabIndex = 6;
            this.textRetorno.TabStop = false;
            // 
            // textCPF
            // 
            this.textCPF.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textCPF.Location = new System.Drawing.Point(315, 118);
            this.textCPF.Mask = "000,000,000-00";
            this.textCPF.Name = "textCPF";
            this.textCPF.Size = new System.Drawing.Size(275, 20);
            this.textCPF.TabIndex = 3;
            // 
            // labelEdit2
            // 
            this.labelEdit2.Location = new System.Drawing.Point(214, 259);
            this.labelEdit2.Name = "labelEdit2";
            this.labelEdit2.Size = new System.Drawing.Size(95, 20);
            this.labelEdit2.TabIndex = 10;
            this.labelEdit2.Text = "Retorno Servidor";
            this.labelEdit2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelEdit1
            // 
            this.labelEdit1.Location = new System.Drawing.Point(214, 233);
            this.labelEdit1.Name = "labelEdit1";
            this.labelEdit1.Size = new System.Drawing.Size(95, 20);
            this.labelEdit1.TabIndex = 10;
            this.labelEdit1.Text = "Status";
            this.labelEdit1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelEdit10
            // 
            this.labelEdit10.Location = new System.Drawing.Point(214, 91);
            this.labelEdit10.Name = "labelEdit10";
            this.labelEdit10.Size = new System.Drawing.Size(95, 20);
            this.labelEdit10.TabIndex = 7;
            this.labelEdit10.Text = "Motorista (Nome)";
            this.labelEdit10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelEdit9
            // 
            this.labelEdit9.Location = new System.Drawing.Point(214, 118);
            this.labelEdit9.Name = "labelEdit9";
            this.labelEdit9.Size = new System.Drawing.Size(95, 20);
            this.labelEdit9.TabIndex = 5;
            this.labelEdit9.Text = "Motorista (CPF)";
            this.labelEdit9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelNumero
            // 
            this.labelNumero.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelNumero.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelNumero.Location = new System.Drawing.Point(312, 6);
            this.labelNumero.Name = "labelNumero";
            this.labelNumero.Size = new System.Drawing.Size(248, 20);
            this.labelNumero.TabIndex = 0;
            this.labelNumero.Text = "Número da MDF-e";
            this.labelNumero.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelEdit8
            // 
            this.labelEdit8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.labelEdit8.Location = new System.Drawing.Point(214, 64);
            this.labelEdit8.Name = "labelEdit8";
            this.labelEdit8.Size = new System.Drawing.Size(95, 21);
            this.labelEdit8.TabIndex = 3;
            this.labelEdit8.Text = "Veículo";
            this.labelEdit8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelEdit6
            // 
            this.labelEdit6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.labelEdit6.Location = new System.Drawing.Point(4, 277);
            this.labelEdit6.Name = "labelEdit6";
            this.labelEdit6.Size = new System.Drawing.Size(209, 15);
            this.labelEdit6.TabIndex = 4;
            this.labelEdit6.Text = "Garlavel MDF-e versão:";
            this.labelEdit6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelEstado
            // 
            this.labelEstado.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelEstado.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.labelEstado.Location = new System.Drawing.Point(4, 353);
            this.labelEstado.Name = "labelEstado";
            this.labelEstado.Size = new System.Drawing.Size(209, 15);
            this.labelEstado.TabIndex = 4;
            this.labelEstado.Text = "#";
            this.labelEstado.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelEdit3
            // 
            this.labelEdit3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.labelEdit3.Location = new System.Drawing.Point(4, 232);
            this.labelEdit3.Name = "labelEdit3";
            this.labelEdit3.Size = new System.Drawing.Size(209, 15);
            this.labelEdit3.TabIndex = 4;
            this.labelEdit3.Text = "Garlavel versão:";
            this.labelEdit3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelEdit4
            // 
            this.labelEdit4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.labelEdit4.Location = new System.Drawing.Point(214, 37);
            this.labelEdit4.Name = "labelEdit4";
            this.labelEdit4.Size = new System.Drawing.Size(95, 21);
            this.labelEdit4.TabIndex = 1;
            this.labelEdit4.Text = "Modal";
            this.labelEdit4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboVeiculo
            // 
            this.comboVeiculo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboVeiculo.DataField = null;
            this.comboVeiculo.DisplayMember = "Placa";
            this.comboVeiculo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboVeiculo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.comboVeiculo.FormattingEnabled = true;
            this.comboVeiculo.Location = new System.Drawing.Point(315, 64);
            this.comboVeiculo.Name = "comboVeiculo";
            this.comboVeiculo.Size = new System.Drawing.Size(275, 21);
            this.comboVeiculo.TabIndex = 1;
            this.comboVeiculo.ValueMember = "Codigo";
            // 
            // comboModal
            // 
            this.comboModal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboModal.DataField = null;
            this.comboModal.DisplayMember = "Completo";
            this.comboModal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboModal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.comboModal.FormattingEnabled = true;
            this.comboModal.Location = new System.Drawing.Point(315, 37);
            this.comboModal.Name = "comboModal";
            this.comboModal.Size = new System.Drawing.Size(275, 21);
            this.comboModal.TabIndex = 0;
            this.comboModal.TabStop = false;
            this.comboModal.ValueMember = "Codigo";
            // 
            // comboNome
            // 
            this.comboNome.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboNome.DataField = null;
            this.comboNome.FormattingEnabled = true;
            this.comboNome.Location = new System.Drawing.Point(315, 91);
            this.comboNome.MaxLength = 30;
            this.comboNome.Name = "comboNome";
            this.comboNome.Size = new System.Drawing.Size(275, 21);
            this.comboNome.TabIndex = 2;
            this.comboNome.SelectedIndexChanged += new System.EventHandler(this.comboNome_SelectedIndexChanged);
            // 
            // labelVersaoMDFe
            // 
            this.labelVersaoMDFe.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVersaoMDFe.Location = new System.Drawing.Point(4, 296);
            this.labelVersaoMDFe.Name = "labelVersaoMDFe";
            this.labelVersaoMDFe.Size = new System.Drawing.Size(209, 15);
            this.labelVersaoMDFe.TabIndex = 4;
            this.labelVersaoMDFe.Text = "#";
            this.labelVersaoMDFe.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelVersaoGarlavel
            // 
            this.labelVersaoGarlavel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVersaoGarlavel.Location = new System.Drawing.Point(4, 250);
            this.labelVersaoGarlavel.Name = "labelVersaoGarlavel";
            this.labelVersaoGarlavel.Size = new System.Drawing.Size(209, 15);
            this.labelVersaoGarlavel.TabIndex = 4;
            this.labelVersaoGarlavel.Text = "#";
            this.labelVersaoGarlavel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelEdit5
            // 
            this.labelEdit5.Location = new System.Drawing.Point(214, 145);
            this.labelEdit5.Name = "labelEdit5";
            this.labelEdit5.Size = new System.Drawing.Size(95, 20);
            this.labelEdit5.TabIndex = 15;
            this.labelEdit5.Text = "Observações";
            this.labelEdit5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textObservacoes
            // 
            this.textObservacoes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textObservacoes.Location = new System.Drawing.Point(315, 145);
            this.textObservacoes.MaxLength = 5000;
            this.textObservacoes.Multiline = true;
            this.textObservacoes.Name = "textObservacoes";
            this.textObservacoes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textObservacoes.Size = new System.Drawing.Size(275, 67);
            this.textObservacoes.TabIndex = 4;
            // 
            // FormOpeTransmitir
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(602, 377);
            this.Controls.Add(this.textObservacoes);
            this.Controls.Add(this.labelEdit5);
            this.Controls.Add(this.textCPF);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.textRetorno);
            this.Controls.Add(this.labelEdit2);
            this.Controls.Add(this.textStatus);
            this.Controls.Add(this.labelEdit1);
            this.Controls.Add(this.labelEdit10);
            this.Controls.Add(this.labelEdit9);
            this.Controls.Add(this.labelNumero);
            this.Controls.Add(this.labelEdit8);
            this.Controls.Add(this.labelEdit6);
            this.Controls.Add(this.labelEstado);
            this.Controls.Add(this.labelEdit3);
            this.Controls.Add(this.labelEdit4);
            this.Controls.Add(this.comboVeiculo);
            this.Controls.Add(this.comboModal);
            this.Controls.Add(this.comboNome);
            this.Controls.Add(this.labelVersaoMDFe);
            this.Controls.Add(this.botaoTransmitir);
            this.Controls.Add(this.labelVersaoGarlavel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOpeTransmitir";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "#";
            ((System.ComponentModel.ISupportInitialize)(this.botaoTransmitir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        /// <summary>
        /// Opens an existing MDF-e; fLinks stays the empty default list.
        /// </summary>
        public FormOpeTransmitir(int id)
            : this()
        {
            fCodigoMDFe = id;
        }

        /// <summary>
        /// Starts a new MDF-e; a code of 0 tells OnLoad and gravarMDFe to treat it as new.
        /// </summary>
        public FormOpeTransmitir(List<InfoLink> links)
            : this()
        {
            this.fRegistro = null;
            this.fLinks = links;
            this.fCodigoMDFe = 0;
        }

        public FormOpeTransmitir()
        {
            InitializeComponent();
        }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

            this.Text = "Transmitir MDF-e";
            if (Program.IsProject)
            {
                this.Text += " - AMBIENTE DE HOMOLOGAÇÃO";
            }

            // Modal list comes from a shared table and defaults to the row whose Codigo is 1.
            comboModal.DataSource = new DataView(Tabela_MDFe_Veiculo.TableModal);
            comboModal.SelectedValue = 1;
            textCPF.ReadOnly = false;
            comboNome.Enabled = true;

            string folder = ProgramUtil.CurrentLocation;
            if (System.IO.File.Exists(Path.Combine(folder, "Garlavel.exe")))
            {
                System.Diagnostics.FileVersionInfo fileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(Path.Combine(folder, "Garlavel.exe"));
                string[] v = fileVersion.FileVersion.Split('.');
                for (int i = 1; i < v.Length; i++)
                {
                    v[i] = v[i].TrimStart('0').PadLeft(2, '0');
                }

                labelVersaoGarlavel.Text = String.Join(".", v);
            }

            labelVersaoMDFe.Text = ProgramUtil.GetVersaoAtual();
            textStatus.BackColor = SystemColors.Info;
            textRetorno.BackColor = SystemColors.Info;
            labelEstado.Text = Program.Lic.UF;

            using (DbSql cBase = new DbSql())
            {
                String strSql = "SELECT Codigo, Placa FROM Tabela_MDFe_Veiculo";
                comboVeiculo.DataSource = new DataView(cBase.Fill(strSql));

                // Only names go into the combo, so a name stored with two CPFs appears twice, and
                // the later lookup takes the first matching row.
                strSql = "SELECT DISTINCT RodMot_CPF AS CPF, RodMot_Nome AS Nome FROM Tabela_MDFe";
                fTableMotoristas = cBase.Fill(strSql);
                foreach (DataRow dr in fTableMotoristas.Rows)
                {
                    comboNome.Items.Add(dr["Nome"].ToString());
                }


                if (fCodigoMDFe != 0)
                {
                    // Number and series come from the stored record, so reopening it keeps its
                    // original numbering.
                    this.fRegistro = DbTabelaDef.Carregar<Tabela_MDFe>(cBase, "CodigoMDFe = " + fCodigoMDFe.ToString()).FirstOrDefault();
                    fMDFe_Numero = fRegistro.Numero;
                    fMDFe_Serie = fRegistro.Serie;
                }
                else
                {
                    // A new MDF-e takes the next number from the database and parses its series
                    // from the license's machine value.
                    fMDFe_Numero = DbMDFeSql.GetMDFe_ProximoNumero(cBase);
                    fMDFe_Serie = Int32.Parse(Program.Lic.Maquina);
                }
            }

            if (fRegistro != null)
            {
                comboVeiculo.SelectedValue = fRegistro.RodVeiculo;
                comboNome.Text = fRegistro.RodMot_Nome;
                textCPF.Text = fRegistro.RodMot_CPF;
                textObservacoes.Text = fRegistro.Observacoes;

                // Once sent, the driver's name and CPF are locked, but the vehicle and notes stay
                // editable.
                if (fRegistro.StatusMDFe != StatusMDFe.NaoEnviado)
                {
                    textCPF.ReadOnly = true;
                    comboNome.Enabled = false;
                }

                textStatus.Text = Status.Nome(fRegistro.StatusMDFe);
                textRetorno.Text = fRegistro.ErroMDFe;
            }
            else
            {
                textStatus.Text = Status.Nome(StatusMDFe.NaoEnviado);
            }
            
            if (Program.IsProject)
            {
                this.BackColor = Color.FromArgb(255, 224, 192);
            }

            // The 000,000 format pads the number to six digits with a group separator from the
            // current culture, so 1234 shows as 001,234 under an invariant culture.
            labelNumero.Text = string.Format("Número do MDF-e: {0:000,000} - Série: {1}", fMDFe_Numero, fMDFe_Serie);
        }

		void botaoTransmitir_ClickEvent(object sender, EventArgs e)
		{
            // Short-circuit order matters: nothing is saved unless validation passes.
            if (podeGravarMDFe() && gravarMDFe())
            {
                try
                {
                    // OK is set before printing, so a print exception can turn it back to Cancel
                    // even though the MDF-e was already saved and sent.
                    DialogResult = DialogResult.OK;
                    this.Hide();
                    Comandos cmd = new Comandos();
                    cmd.Imprimir(fRegistro.CodigoMDFe, true);
                    Close();
                }
                catch(Exception ex)
                {
                    Program.ShowErro("Erro ao tentar imprimir a MDF-e:\n", ex);
                    DialogResult = DialogResult.Cancel;
                }
            }
            else
            {
                // None keeps the dialog open after a validation, save or send failure so the user
                // can correct it and retry.
                DialogResult = DialogResult.None;
            }
		}

        bool podeGravarMDFe()
        {
            String motivoFalha = null;
            Control control = null;

            // Each check runs only while no reason is set, so only the first failure in the order
            // CPF empty, CPF invalid, name, vehicle is shown and focused.
            if (motivoFalha == null && String.IsNullOrEmpty(StringUtil.SomenteNumeros(textCPF.Text)))
            {
                motivoFalha = "CPF do motorista não foi informado!";
                control = textCPF;
            }

            if (motivoFalha == null && !StringUtil.ValidaCPF(textCPF.Text))
            {
                motivoFalha = "CPF do motorista é inválido!";
                control = textCPF;
            }

            if (motivoFalha == null && String.IsNullOrEmpty(comboNome.Text))
            {
                motivoFalha = "Nome do motorista não informado!";
                control = comboNome;
            }

            if (motivoFalha == null && String.IsNullOrEmpty(comboVeiculo.Text))
            {
                motivoFalha = "Veículo não informado!";
                control = comboVeiculo;
            }

            if (!String.IsNullOrEmpty(motivoFalha))
            {
                MessageBox.Show(motivoFalha, "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            if (control != null)
            {
                control.Focus();
            }

            return motivoFalha == null;
        }

		bool gravarMDFe()
        {
            Boolean result = false;

            if (fRegistro == null)
            {
                fRegistro = new Tabela_MDFe();
            }

            Boolean novaMDFe;
            using (DbSql cBase = new DbSql())
            {
                novaMDFe = false;
                // A code of 0 marks a record never saved, so the creation fields are set only
                // once.
                if (fRegistro.CodigoMDFe == 0)
                {
                    novaMDFe = true;
                    fRegistro.Data_Inclusao = fRegistro.Dia = DateTime.Today;
                    fRegistro.Unidade_Negocio = cBase.IdUnidadeAtual;
                    fRegistro.Funcionario = Config.Atual.UsuarioID;
                    fRegistro.StatusMDFe = StatusMDFe.NaoEnviado;
                    // The first link's UF becomes the unloading state for the whole MDF-e.
                    fRegistro.UFDescarga = fLinks[0].UF;
                }

                fRegistro.Numero = fMDFe_Numero;
                fRegistro.Serie = fMDFe_Serie;

                fRegistro.RodVeiculo = Convert.ToInt32(comboVeiculo.SelectedValue);
                fRegistro.RodMot_CPF = StringUtil.SomenteNumeros(textCPF.Text);
                fRegistro.RodMot_Nome = comboNome.Text;
                fRegistro.Observacoes = textObservacoes.Text;

                if (fRegistro.Gravar(cBase))
                {
                    if (novaMDFe)
                    {
                        // Reads CodigoMDFe after Gravar, so each note gets the code the record has
                        // once saved.
                        fRegistro.Notas.AddRange(fLinks.Select(item => new Tabela_MDFe_Nota() { CodigoMDFe = fRegistro.CodigoMDFe, Link = item.Link }));
                        fRegistro.Notas.ForEach(f => { f.Gravar(cBase); });

                        // Runs only for new records, after the record and notes are saved.
                        DbMDFeSql.UpdateMDFe_Numero(cBase, fRegistro.Numero, fRegistro.Serie);
                    }
                    
                    // A record that is already past NaoEnviado is saved but not sent again, so
                    // result stays false and the dialog stays open.
                    if (fRegistro.StatusMDFe == StatusMDFe.NaoEnviado)
                    {
                        if (Program.IsProject)
                        {
                            // In the homologation environment, Yes takes the test path and No
                            // sends it for real.
                            DialogResult resposta = MessageBox.Show("Você deseja gerar o MDF-e como (Autorizado para testes)?",
                                "MDF-e", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (resposta == DialogResult.Yes)
                            {
                                if (Transmitir_MDFe_Testes(fRegistro.CodigoMDFe))
                                {
                                    result = true;
                                }
                            }
                            else
                            {
                                result = Transmitir_MDFe(fRegistro.CodigoMDFe);
                            }
                        }
                        else
                        {
                            if (Transmitir_MDFe(fRegistro.CodigoMDFe))
                            {
                                result = true;
                            }
                        }
                    }
                }
            }

            return result;
        }

        Boolean Transmitir_MDFe(int codigoMDFe)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Starts as a failure, so an exception during sending gives a false result after its
            // text is shown.
            InfoResult result = new InfoResult() { Sucesso = false };
            try
            {
                var cmd = new Comandos();
                result = cmd.Transmitir(codigoMDFe);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            // Only success changes the status; the status box is refreshed either way.
            if (result.Sucesso) fRegistro.StatusMDFe = StatusMDFe.Autorizado;
                            textStatus.Text = Status.Nome(fRegistro.StatusMDFe);
            textRetorno.Text = result.Mensagem;

            if (result.Sucesso)
                            textRetorno.ForeColor = Color.Black;
            else
                            textRetorno.ForeColor = Color.Red;

            using (DbSql cBase = new DbSql())
            {
                // Stores the server message, or the error text, on the record after every send
                // attempt, success included.
                DbMDFeSql.UpdateMDFe_Numero_Erro(cBase, codigoMDFe, textRetorno.Text);
            }

            return result.Sucesso;
        }

        /// <summary>
        /// Same status and message handling as Transmitir_MDFe, but it has no exception handler and
        /// does not write the message to the database.
        /// </summary>
        Boolean Transmitir_MDFe_Testes(int codigoMDFe)
        {
            Cursor.Current = Cursors.WaitCursor;

            var cmd = new Comandos();
            InfoResult result = cmd.TransmitirTestes(codigoMDFe);

            if (result.Sucesso) fRegistro.StatusMDFe = StatusMDFe.Autorizado;
                            textStatus.Text = Status.Nome(fRegistro.StatusMDFe);
            textRetorno.Text = result.Mensagem;

            if (result.Sucesso)
                textRetorno.ForeColor = Color.Black;
            else
                textRetorno.ForeColor = Color.Red;

            return result.Sucesso;
        }

        private void comboNome_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Fills the CPF only when a name is picked from the list; a typed name that matches no
            // item leaves the CPF as it is.
            if (comboNome.SelectedIndex >= 0)
            {
                // Single quotes are doubled for the DataTable filter, so a name such as O'Neil
                // becomes 'O''Neil'.
                var regs = fTableMotoristas.Select(String.Format("Nome = '{0}'", comboNome.Text.Trim().Replace("'", "''"))).FirstOrDefault();
                if (regs != null)
                {
                    textCPF.Text = StringUtil.FormatarCPF(regs["CPF"].ToString());
                }
            }
        }
    }
}
