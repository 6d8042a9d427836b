namespace Garlavel
{
    partial class FormConMDFe
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConMDFe));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tempExportaIcone = new System.Windows.Forms.PictureBox();
            this.axCommandBars = new AxXtremeCommandBars.AxCommandBars();
            this.panelResumo = new System.Windows.Forms.Panel();
            this.panelResultado = new System.Windows.Forms.Panel();
            this.dataNFe = new Garlavel.Controls.DataGridViewEdit();
            this.dataResultado = new Garlavel.Controls.DataGridViewEdit();
            this.colStatusMDFe = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNumero = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSerie = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colData = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOperador = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colChaveMDFe = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colErro = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelFiltros = new System.Windows.Forms.Panel();
            this.txtChaveNFe = new System.Windows.Forms.TextBox();
            this.lblChaveNFe = new System.Windows.Forms.Label();
            this.groupStatus = new System.Windows.Forms.GroupBox();
            this.checkCancelado = new System.Windows.Forms.CheckBox();
            this.checkEncerrado = new System.Windows.Forms.CheckBox();
            this.checkAutorizado = new System.Windows.Forms.CheckBox();
            this.checkCadastro = new System.Windows.Forms.CheckBox();
            this.filtroPeriodo = new Garlavel.Controls.FiltroPeriodo();
            this.dataFinal = new Garlavel.Controls.DataEdit();
            this.dataInicial = new Garlavel.Controls.DataEdit();
            this.label2 = new Garlavel.Controls.LabelEdit();
            this.label1 = new Garlavel.Controls.LabelEdit();
            this.botaoOk = new AxXtremeSuiteControls.AxPushButton();
            this.shapeControl1 = new Garlavel.Controls.ShapeControl();
            this.colNFeDia = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNFeNumero = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNFeChaveNFe = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMDFeCodigoMDFe = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.tempExportaIcone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCommandBars)).BeginInit();
            this.panelResultado.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataNFe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataResultado)).BeginInit();
            this.panelFiltros.SuspendLayout();
            this.groupStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.botaoOk)).BeginInit();
            this.SuspendLayout();
            // 
            // tempExportaIcone
            // 
            this.tempExportaIcone.Image = ((System.Drawing.Image)(resources.GetObject("tempExportaIcone.Image")));
            this.tempExportaIcone.Location = new System.Drawing.Point(569, 254);
            this.tempExportaIcone.Name = "tempExportaIcone";
            this.tempExportaIcone.Size = new System.Drawing.Size(34, 34);
            this.tempExportaIcone.TabIndex = 13;
            this.tempExportaIcone.TabStop = false;
            this.tempExportaIcone.Visible = false;
            // 
            // axCommandBars
            // 
            this.axCommandBars.Enabled = true;
            this.axCommandBars.Location = new System.Drawing.Point(16, -6);
            this.axCommandBars.Name = "axCommandBars";
            this.axCommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCommandBars.OcxState")));
            this.axCommandBars.Size = new System.Drawing.Size(24, 24);
            this.axCommandBars.TabIndex = 9;
            this.axCommandBars.ResizeClient += new AxXtremeCommandBars._DCommandBarsEvents_ResizeClientEventHandler(this.axCommandBars_ResizeClient);
            // 
            // panelResumo
            // 
            this.panelResumo.Location = new System.Drawing.Point(555, 133);
            this.panelResumo.Name = "panelResumo";
            this.panelResumo.Size = new System.Drawing.Size(112, 114);
            this.panelResumo.TabIndex = 11;
            this.panelResumo.Visible = false;
            // 
            // panelResultado
            // 
            this.panelResultado.Controls.Add(this.dataNFe);
            this.panelResultado.Controls.Add(this.dataResultado);
            this.panelResultado.Location = new System.Drawing.Point(1, 226);
            this.panelResultado.Name = "panelResultado";
            this.panelResultado.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.panelResultado.Size = new System.Drawing.Size(562, 176);
            this.panelResultado.TabIndex = 12;
            this.panelResultado.Visible = false;
            // 
            // dataNFe
            // 
            this.dataNFe.AllowUserToAddRows = false;
            this.dataNFe.AllowUserToDeleteRows = false;
            this.dataNFe.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(220, 234, 252);
            this.dataNFe.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataNFe.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataNFe.BorderColor = System.Drawing.SystemColors.ButtonShadow;
            this.dataNFe.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataNFe.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataNFe.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataNFe.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNFeDia,
            this.colNFeNumero,
            this.colNFeChaveNFe,
            this.colMDFeCodigoMDFe});
            this.dataNFe.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dataNFe.GridColor = System.Drawing.SystemColors.Control;
            this.dataNFe.Location = new System.Drawing.Point(0, 78);
            this.dataNFe.MultiSelect = false;
            this.dataNFe.Name = "dataNFe";
            this.dataNFe.ReadOnly = true;
            this.dataNFe.RowHeadersVisible = false;
            this.dataNFe.RowHeadersWidth = 21;
            this.dataNFe.RowTemplate.Height = 19;
            this.dataNFe.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataNFe.Size = new System.Drawing.Size(562, 96);
            this.dataNFe.TabIndex = 1;
            this.dataNFe.Text = "MDF-e";
            // 
            // dataResultado
            // 
            this.dataResultado.AllowUserToAddRows = false;
            this.dataResultado.AllowUserToDeleteRows = false;
            this.dataResultado.AllowUserToResizeRows = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(220, 234, 252);
            this.dataResultado.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataResultado.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataResultado.BorderColor = System.Drawing.SystemColors.ButtonShadow;
            this.dataResultado.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataResultado.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataResultado.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataResultado.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colStatusMDFe,
            this.colNumero,
            this.colSerie,
            this.colData,
            this.colOperador,
            this.colChaveMDFe,
            this.colErro});
            this.dataResultado.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataResultado.GridColor = System.Drawing.SystemColors.Control;
            this.dataResultado.Location = new System.Drawing.Point(0, 0);
            this.dataResultado.MultiSelect = false;
            this.dataResultado.Name = "dataResultado";
            this.dataResultado.ReadOnly = true;
            this.dataResultado.RowHeadersVisible = false;
            this.dataResultado.RowHeadersWidth = 21;
            this.dataResultado.RowTemplate.Height = 19;
            this.dataResultado.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataResultado.Size = new System.Drawing.Size(562, 174);
            this.dataResultado.TabIndex = 0;
            this.dataResultado.Text = "MDF-e";
            this.dataResultado.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dataResultado_CellPainting);
            this.dataResultado.SelectionChanged += new System.EventHandler(this.dataResultado_SelectionChanged);
            // 
            // colStatusMDFe
            // 
            this.colStatusMDFe.DataPropertyName = "Status";
            this.colStatusMDFe.HeaderText = "Status MDF-e";
            this.colStatusMDFe.Name = "colStatusMDFe";
            this.colStatusMDFe.ReadOnly = true;
            this.colStatusMDFe.Width = 110;
            // 
            // colNumero
            // 
            this.colNumero.DataPropertyName = "Numero";
            this.colNumero.HeaderText = "Número";
            this.colNumero.Name = "colNumero";
            this.colNumero.ReadOnly = true;
            this.colNumero.Width = 60;
            // 
            // colSerie
            // 
            this.colSerie.DataPropertyName = "Serie";
            this.colSerie.HeaderText = "Série";
            this.colSerie.Name = "colSerie";
            this.colSerie.ReadOnly = true;
            this.colSerie.Width = 40;
            // 
            // colData
            // 
            this.colData.DataPropertyName = "Dia";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.colData.DefaultCellStyle = dataGridViewCellStyle3;
            this.colData.HeaderText = "Dia";
            this.colData.Name = "colData";
            this.colData.ReadOnly = true;
            this.colData.Width = 80;
            // 
            // colOperador
            // 
            this.colOperador.DataPropertyName = "Nome";
            this.colOperador.HeaderText = "Funcionário";
            this.colOperador.Name = "colOperador";
            this.colOperador.ReadOnly = true;
            this.colOperador.Width = 140;
            // 
            // colChaveMDFe
            // 
            this.colChaveMDFe.DataPropertyName = "ChaveMDFe";
            this.colChaveMDFe.HeaderText = "Chave MDF-e";
            this.colChaveMDFe.Name = "colChaveMDFe";
            this.colChaveMDFe.ReadOnly = true;
            this.colChaveMDFe.Width = 280;
            // 
            // colErro
            // 
            this.colErro.DataPropertyName = "ErroMDFe";
            this.colErro.HeaderText = "Erro";
            this.colErro.Name = "colErro";
            this.colErro.ReadOnly = true;
            this.colErro.Width = 120;
            // 
            // panelFiltros
            // 
            this.panelFiltros.BackColor = System.Drawing.SystemColors.Control;
            this.panelFiltros.Controls.Add(this.txtChaveNFe);
            this.panelFiltros.Controls.Add(this.lblChaveNFe);
            this.panelFiltros.Controls.Add(this.groupStatus);
            this.panelFiltros.Controls.Add(this.filtroPeriodo);
            this.panelFiltros.Controls.Add(this.dataInicial);
            this.panelFiltros.Controls.Add(this.dataFinal);
            this.panelFiltros.Controls.Add(this.label2);
            this.panelFiltros.Controls.Add(this.label1);
            this.panelFiltros.Controls.Add(this.botaoOk);
            this.panelFiltros.Controls.Add(this.shapeControl1);
            this.panelFiltros.Location = new System.Drawing.Point(12, 37);
            this.panelFiltros.Name = "panelFiltros";
            this.panelFiltros.Size = new System.Drawing.Size(551, 216);
            this.panelFiltros.TabIndex = 10;
            this.panelFiltros.Visible = false;
            // 
            // txtChaveNFe
            // 
            this.txtChaveNFe.Location = new System.Drawing.Point(102, 143);
            this.txtChaveNFe.Name = "txtChaveNFe";
            this.txtChaveNFe.Size = new System.Drawing.Size(281, 20);
            this.txtChaveNFe.TabIndex = 8;
            this.txtChaveNFe.TextChanged += new System.EventHandler(this.txtChaveNFe_TextChanged);
            // 
            // lblChaveNFe
            // 
            this.lblChaveNFe.AutoSize = true;
            this.lblChaveNFe.Location = new System.Drawing.Point(30, 146);
            this.lblChaveNFe.Name = "lblChaveNFe";
            this.lblChaveNFe.Size = new System.Drawing.Size(64, 13);
            this.lblChaveNFe.TabIndex = 18;
            this.lblChaveNFe.Text = "Chave NF-e";
            // 
            // groupStatus
            // 
            this.groupStatus.Controls.Add(this.checkCancelado);
            this.groupStatus.Controls.Add(this.checkEncerrado);
            this.groupStatus.Controls.Add(this.checkAutorizado);
            this.groupStatus.Controls.Add(this.checkCadastro);
            this.groupStatus.Location = new System.Drawing.Point(102, 33);
            this.groupStatus.Name = "groupStatus";
            this.groupStatus.Size = new System.Drawing.Size(232, 103);
            this.groupStatus.TabIndex = 3;
            this.groupStatus.TabStop = false;
            this.groupStatus.Text = "Status MDF-e";
            // 
            // checkCancelado
            // 
            this.checkCancelado.Location = new System.Drawing.Point(6, 77);
            this.checkCancelado.Name = "checkCancelado";
            this.checkCancelado.Size = new System.Drawing.Size(94, 20);
            this.checkCancelado.TabIndex = 7;
            this.checkCancelado.Text = "Cancelado";
            this.checkCancelado.UseVisualStyleBackColor = true;
            // 
            // checkEncerrado
            // 
            this.checkEncerrado.Location = new System.Drawing.Point(6, 57);
            this.checkEncerrado.Name = "checkEncerrado";
            this.checkEncerrado.Size = new System.Drawing.Size(94, 20);
            this.checkEncerrado.TabIndex = 6;
            this.checkEncerrado.Text = "Encerrado";
            this.checkEncerrado.UseVisualStyleBackColor = true;
            // 
            // checkAutorizado
            // 
            this.checkAutorizado.Checked = true;
            this.checkAutorizado.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkAutorizado.Location = new System.Drawing.Point(6, 37);
            this.checkAutorizado.Name = "checkAutorizado";
            this.checkAutorizado.Size = new System.Drawing.Size(94, 20);
            this.checkAutorizado.TabIndex = 5;
            this.checkAutorizado.Text = "Autorizado";
            this.checkAutorizado.UseVisualStyleBackColor = true;
            // 
            // checkCadastro
            // 
            this.checkCadastro.Checked = true;
            this.checkCadastro.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkCadastro.Location = new System.Drawing.Point(6, 16);
            this.checkCadastro.Name = "checkCadastro";
            this.checkCadastro.Size = new System.Drawing.Size(94, 20);
            this.checkCadastro.TabIndex = 4;
            this.checkCadastro.Text = "Não enviada";
            this.checkCadastro.UseVisualStyleBackColor = true;
            // 
            // filtroPeriodo
            // 
            this.filtroPeriodo.BackColor = System.Drawing.Color.Transparent;
            this.filtroPeriodo.DataFinalControl = this.dataFinal;
            this.filtroPeriodo.DataInicialControl = this.dataInicial;
            this.filtroPeriodo.Location = new System.Drawing.Point(288, 6);
            this.filtroPeriodo.MaximumSize = new System.Drawing.Size(46, 21);
            this.filtroPeriodo.MinimumSize = new System.Drawing.Size(46, 21);
            this.filtroPeriodo.Name = "filtroPeriodo";
            this.filtroPeriodo.Size = new System.Drawing.Size(46, 21);
            this.filtroPeriodo.TabIndex = 2;
            this.filtroPeriodo.DateChanged += new System.EventHandler(this.filtroPeriodo_DateChanged);
            // 
            // dataFinal
            // 
            this.dataFinal.DataField = null;
            this.dataFinal.EditValue = null;
            this.dataFinal.Location = new System.Drawing.Point(208, 7);
            this.dataFinal.Mask = "00/00/0000";
            this.dataFinal.Name = "dataFinal";
            this.dataFinal.Size = new System.Drawing.Size(75, 20);
            this.dataFinal.TabIndex = 1;
            this.dataFinal.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataFinal.UseMaskFormat = true;
            this.dataFinal.ValidatingType = typeof(System.DateTime);
            // 
            // dataInicial
            // 
            this.dataInicial.DataField = null;
            this.dataInicial.EditValue = null;
            this.dataInicial.Location = new System.Drawing.Point(102, 7);
            this.dataInicial.Mask = "00/00/0000";
            this.dataInicial.Name = "dataInicial";
            this.dataInicial.Size = new System.Drawing.Size(75, 20);
            this.dataInicial.TabIndex = 0;
            this.dataInicial.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataInicial.UseMaskFormat = true;
            this.dataInicial.ValidatingType = typeof(System.DateTime);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(178, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(30, 20);
            this.label2.TabIndex = 17;
            this.label2.Text = "até";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 20);
            this.label1.TabIndex = 14;
            this.label1.Text = "Período de";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // botaoOk
            // 
            this.botaoOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botaoOk.Location = new System.Drawing.Point(450, 189);
            this.botaoOk.Name = "botaoOk";
            this.botaoOk.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("botaoOk.OcxState")));
            this.botaoOk.Size = new System.Drawing.Size(94, 21);
            this.botaoOk.TabIndex = 9;
            this.botaoOk.ClickEvent += new System.EventHandler(this.botaoOk_ClickEvent);
            // 
            // shapeControl1
            // 
            this.shapeControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.shapeControl1.LineColor = System.Drawing.Color.FromArgb(101, 147, 207);
            this.shapeControl1.Location = new System.Drawing.Point(1, 176);
            this.shapeControl1.Name = "shapeControl1";
            this.shapeControl1.Size = new System.Drawing.Size(548, 11);
            this.shapeControl1.TabIndex = 13;
            // 
            // colNFeDia
            // 
            this.colNFeDia.DataPropertyName = "Dia";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.colNFeDia.DefaultCellStyle = dataGridViewCellStyle4;
            this.colNFeDia.HeaderText = "Dia";
            this.colNFeDia.Name = "colNFeDia";
            this.colNFeDia.ReadOnly = true;
            this.colNFeDia.Width = 160;
            // 
            // colNFeNumero
            // 
            this.colNFeNumero.DataPropertyName = "Numero";
            this.colNFeNumero.HeaderText = "Número";
            this.colNFeNumero.Name = "colNFeNumero";
            this.colNFeNumero.ReadOnly = true;
            // 
            // colNFeChaveNFe
            // 
            this.colNFeChaveNFe.DataPropertyName = "ChaveNFe";
            this.colNFeChaveNFe.HeaderText = "Chave NF-e";
            this.colNFeChaveNFe.Name = "colNFeChaveNFe";
            this.colNFeChaveNFe.ReadOnly = true;
            this.colNFeChaveNFe.Width = 570;
            // 
            // colMDFeCodigoMDFe
            // 
            this.colMDFeCodigoMDFe.DataPropertyName = "CodigoMDFe";
            this.colMDFeCodigoMDFe.HeaderText = "ColNFeCodigoMDFe";
            this.colMDFeCodigoMDFe.Name = "colMDFeCodigoMDFe";
            this.colMDFeCodigoMDFe.ReadOnly = true;
            this.colMDFeCodigoMDFe.Visible = false;
            // 
            // FormConMDFe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(665, 409);
            this.Controls.Add(this.tempExportaIcone);
            this.Controls.Add(this.axCommandBars);
            this.Controls.Add(this.panelResumo);
            this.Controls.Add(this.panelResultado);
            this.Controls.Add(this.panelFiltros);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormConMDFe";
            this.Text = "Histórico de MDF-e";
            ((System.ComponentModel.ISupportInitialize)(this.tempExportaIcone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCommandBars)).EndInit();
            this.panelResultado.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataNFe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataResultado)).EndInit();
            this.panelFiltros.ResumeLayout(false);
            this.panelFiltros.PerformLayout();
            this.groupStatus.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.botaoOk)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Garlavel.Controls.ShapeControl shapeControl1;
        private Garlavel.Controls.DataGridViewEdit dataResultado;
        private AxXtremeCommandBars.AxCommandBars axCommandBars;
        private System.Windows.Forms.Panel panelResumo;
        private AxXtremeSuiteControls.AxPushButton botaoOk;
        private System.Windows.Forms.Panel panelResultado;
        private System.Windows.Forms.Panel panelFiltros;
        private Garlavel.Controls.FiltroPeriodo filtroPeriodo;
        private Garlavel.Controls.DataEdit dataFinal;
        private Garlavel.Controls.DataEdit dataInicial;
        private Garlavel.Controls.LabelEdit label2;
        private Garlavel.Controls.LabelEdit label1;
        private System.Windows.Forms.GroupBox groupStatus;
        private System.Windows.Forms.CheckBox checkCadastro;
        private System.Windows.Forms.CheckBox checkCancelado;
        private System.Windows.Forms.CheckBox checkEncerrado;
        private System.Windows.Forms.CheckBox checkAutorizado;
        private System.Windows.Forms.PictureBox tempExportaIcone;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatusMDFe;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumero;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSerie;
        private System.Windows.Forms.DataGridViewTextBoxColumn colData;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOperador;
        private System.Windows.Forms.DataGridViewTextBoxColumn colChaveMDFe;
        private System.Windows.Forms.DataGridViewTextBoxColumn colErro;
        private System.Windows.Forms.TextBox txtChaveNFe;
        private System.Windows.Forms.Label lblChaveNFe;
        private Garlavel.Controls.DataGridViewEdit dataNFe;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNFeDia;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNFeNumero;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNFeChaveNFe;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMDFeCodigoMDFe;
    }
}
