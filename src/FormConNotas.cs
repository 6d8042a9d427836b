/*
 * Lists issued notes that no MDF-e is tied to yet, for the current business unit, and lets the
 * user pick some and open the MDF-e transmission dialog for them. OnInterface builds the
 * command-bar menu and the period filter, then runs Consulta at once, so the form opens on the
 * result grid. Consulta refills the single TableConsulta that the grid is bound to, and
 * HabilitarInterface toggles the panels and menu items by ids 70, 71 and 97. Menu item 97 passes
 * the selected rows through podeGerarMDFe before opening FormOpeTransmitir, and then re-runs
 * Consulta. Grid selection drives the enablement of item 97 and the status-bar totals.
 */
namespace Garlavel
{
	using System;
	using System.Data;
	using System.Collections.Generic;
    using System.Linq;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Text;
	using Garlavel.Controls;
	using XtremeCommandBars;
	using XtremeSuiteControls;

	public class FormConNotas : Garlavel.Controls.FormBase
	{
        /// <summary>
        /// Views the form can show; HabilitarInterface only switches panels for Selecao and
        /// Resultado, and Resumo is reached only through menu id 73.
        /// </summary>
        private enum Abas
        {
            Selecao = 0,
            Resultado,
            Resumo
        }

		private System.Windows.Forms.Panel panelResultado;
        private DataGridViewEdit dataResultado;
		private Garlavel.Controls.ComboEdit comboFiltro;
        private Panel panelResumo;
        private LabelEdit label3;
        private AxXtremeCommandBars.AxCommandBars axCommandBars;
        private Panel panelFiltros;
        private ShapeControl shapeControl1;
        private AxXtremeSuiteControls.AxPushButton botaoOk;
		private Container components = null;

        /// <summary>
        /// Set after the first Consulta so the form is widened to fit the grid columns only once.
        /// </summary>
        private bool fExecutouUmaConsulta = false;
        private MenuInfo fMenu;
        /// <summary>
        /// One table reused by every query: Consulta clears and refills it in place, so the
        /// DataView bound to the grid stays valid.
        /// </summary>
        private System.Data.DataTable TableConsulta = new System.Data.DataTable();
        /// <summary>
        /// Created lazily by PermissoesV6 on first use.
        /// </summary>
        private DbSeguranca fSeguranca;
        private System.Windows.Forms.StatusBar statusResultado;
        private StatusBarPanel statusQuantidade;
        private StatusBarPanel statusValor;
        private DataGridViewTextBoxColumn colNumero;
        private DataGridViewTextBoxColumn colSerie;
        private DataGridViewTextBoxColumn colData;
        private DataGridViewTextBoxColumn ColCidade;
        private DataGridViewTextBoxColumn colUF;
        private DataGridViewTextBoxColumn colOperador;
        private DataGridViewTextBoxColumn colCliente;
        private DataGridViewTextBoxColumn colValor;
        private DataGridViewTextBoxColumn colChaveNFe;

        public FormConNotas()
		{
			// Requerido pelo Windows Forms Designer
			InitializeComponent();

            // The designer right-aligns only the Valor cells, so the header is aligned here to
            // match.
            colValor.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // An MDI child does not call OnInterface here.
            if (this.MdiParent == null)
            {
                this.OnInterface();
            }
        }

        public override void OnInterface()
        {

            // Attaching is done only while ToolTipContext is null, so the command bars are bound
            // to this window handle once, even if OnInterface runs again.
            if (axCommandBars.ToolTipContext == null)
            {
                axCommandBars.AttachToWindow( this.Handle.ToInt32());
                axCommandBars.VisualTheme = TemaUtil.Atual.VisualTheme;
            }

            fMenu = new MenuInfo(this.axCommandBars, Repositorio.Current.Icons, true, XTPBarPosition.xtpBarTop, true);
            fMenu.Execute += fMenu_Execute;

            // These ids are the ones fMenu_Execute switches on and HabilitarInterface checks,
            // shows or enables.
            fMenu.AdicionarControle(70, "&Seleção", "", true, false, false);
            fMenu.AdicionarControle(71, "&Notas", "", false, true, false);
            fMenu.AdicionarControle(97, "&Gerar MDF-e", "", false, false, false);

            // Codigo is a number of days that Consulta subtracts from today; 0 adds no date
            // condition at all.
            DataTable tableFiltro = new DataTable("Filtros");
            tableFiltro.Columns.Add("Codigo", typeof(int));
            tableFiltro.Columns.Add("Nome", typeof(string));
            tableFiltro.Rows.Add(new object[] { 7, "Últimos 7 dias" });
            tableFiltro.Rows.Add(new object[] { 30, "Últimos 30 dias" });
            tableFiltro.Rows.Add(new object[] { 60, "Últimos 60 dias" });
            tableFiltro.Rows.Add(new object[] { 90, "Últimos 90 dias" });
            tableFiltro.Rows.Add(new object[] { 180, "Últimos 180 dias" });
            tableFiltro.Rows.Add(new object[] { 0, "(Todos)" });
            comboFiltro.DataSource = new DataView(tableFiltro);
            comboFiltro.SelectedValue = 7;

            panelFiltros.Visible = true;
            panelFiltros.Refresh();

            // Generating stays disabled until dataResultado_SelectionChanged sees at least one
            // selected row.
            fMenu.SetEnabled(97, false);

            // Runs the first query with the 7-day default, which ends by switching to the
            // Resultado view.
            botaoOk_ClickEvent(botaoOk, EventArgs.Empty);
        }

        private void fMenu_Execute(object sender, MenuInfoEventArgs e)
        {
            switch (e.IconeID)
            {
                case 70:
                    this.HabilitarInterface(Abas.Selecao);
                    break;
                case 71:
                    this.HabilitarInterface(Abas.Resultado);
                    break;
                case 73:
                    this.HabilitarInterface(Abas.Resumo);
                    break;
                case 97:
                    List<DataRow> rows = new List<DataRow>();
                    for (int i = 0; i < this.dataResultado.SelectedRows.Count; i++)
                    {
                        // The cast holds because the grid is bound to a DataView, so each bound
                        // item is a DataRowView over a TableConsulta row.
                        rows.Add(((DataRowView)this.dataResultado.SelectedRows[i].DataBoundItem).Row);
                    }

                    if (!podeGerarMDFe(rows))
                        break;

                    // Link is converted through its string form, so a non-numeric value throws
                    // here.
                    var ids = rows.ConvertAll(f => new InfoLink() { Link = Convert.ToInt32(f["Link"].ToString()), UF = f["UF"].ToString(), UFEntrega = f["UFEntrega"].ToString() });
                    using (var form = new FormOpeTransmitir(ids))
                    {
                        TemaUtil.ShowDialog(form, this);
                        // Re-runs the query after the dialog closes, so the grid reflects what the
                        // dialog changed.
                        this.Consulta();
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs the checks in order, and once one sets msg the later ones are skipped. A failure
        /// shows a single warning and returns false. An empty list passes every check, because the
        /// counts are zero and the last block needs at least one row.
        /// </summary>
        private bool podeGerarMDFe(List<DataRow> rows)
        {
            string msg = null;

            if (msg == null)
                if (rows.Count(f => string.IsNullOrEmpty(f["UF"].ToString())) > 0)
                {
                    if (rows.Count > 1)
                        msg = "Uma ou mais notas selecionadas não possuem UF!";
                    else
                        msg = "A nota selecionada não possui UF!";
                }

            if (msg == null)
                if (rows.Count(f => string.IsNullOrEmpty(f["Cidade"].ToString())) > 0)
                {
                    if (rows.Count > 1)
                        msg = "Uma ou mais notas selecionadas não possuem Cidades!";
                    else
                        msg = "A nota selecionada não possui Cidade!";
                }

            if (msg == null)
                if (rows.Count(f => string.IsNullOrEmpty(f["Codigo_Cidade"].ToString())) > 0)
                {
                    if (rows.Count > 1)
                        msg = "Uma ou mais notas selecionadas não possuem código IBGE!";
                    else
                        msg = "A nota selecionada não possui código IBGE!";
                }

            // Compares UF strings as they are, so rows with "SP" and "RJ" fail here, and so would
            // "SP" and "sp".
            if (msg == null)
                if (rows.Select(f => f["UF"].ToString()).Distinct().Count() > 1)
                    msg = "As notas selecionadas têm mais de um estado de destino, o MDF-e só pode ser gerado para um estado de destino!";
            
            if (msg == null && rows.Count > 0)
            {
                var ufs = new string[] {
                    "AC", "AL", "AM", "AP", "BA", "CE", "DF", "ES", "GO", "MA", "MG", "MS", "MT", "PA", "PB", "PE", "PI", "PR", "RJ", "RN", "RO", "RR", "RS", "SC", "SE", "SP", "TO"
                };
                // Fails only when no selected row has either its UF or its UFEntrega in the list,
                // after upper-casing; one matching row is enough to pass.
                if (rows.FirstOrDefault(f => ufs.Contains(f["UF"].ToString().ToUpper()) || ufs.Contains(f["UFEntrega"].ToString().ToUpper())) == null)
                {
                    msg = string.Format("O endereço do cliente é do estado [{0}], e não foi localizado endereço de entrega para os estados RS e SC, a MDF-e não pode ser gerada!", rows[0]["UF"]);
                }
            }

            if (!string.IsNullOrEmpty(msg))
            {
                MessageBox.Show(msg, "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return msg == null;
        }

        /// <summary>
        /// Any other Abas value leaves panels and menu items as they were.
        /// </summary>
        private void HabilitarInterface(Abas aba)
        {
            if (aba == Abas.Selecao)
            {
                this.panelFiltros.Visible = true;
                this.panelResultado.Visible = false;
                this.panelResumo.Visible = false;

                fMenu.SetChecked(70, true);
                fMenu.SetChecked(71, false);
                fMenu.SetEnabled(97, false);

                // Notas and Gerar MDF-e are offered only if the last query returned rows;
                // generating stays disabled in this view.
                if (TableConsulta.Rows.Count > 0)
                {
                    fMenu.SetVisible(71, true);
                    fMenu.SetVisible(97, true);
                }
                else
                {
                    fMenu.SetVisible(71, false);
                    fMenu.SetVisible(97, false);
                }
            }
            else if (aba == Abas.Resultado)
            {
                this.panelFiltros.Visible = false;
                this.panelResultado.Visible = true;
                this.panelResumo.Visible = false;

                fMenu.SetChecked(70, false);
                fMenu.SetChecked(71, true);
                fMenu.SetVisible(71, true);
                fMenu.SetVisible(97, true);
                // Enabled here even with nothing selected; the next selection change sets it again
                // from the selection count.
                fMenu.SetEnabled(97, true);
            }
        }

        /// <summary>
        /// Delegates to DbSeguranca, creating it on first call and reusing it afterwards.
        /// </summary>
        public bool PermissoesV6(int codigo, int funcionario, bool escrita = false, bool defaultValue = false)
        {
            if (fSeguranca == null)
                fSeguranca = new DbSeguranca();

            return fSeguranca.PermissoesV6(codigo, funcionario, escrita, defaultValue);
        }

        private void axCommandBars_ResizeClient(object sender, AxXtremeCommandBars._DCommandBarsEvents_ResizeClientEvent e)
        {
            // The filter panel fills the client rectangle the command bars report, and the other
            // panels copy its geometry.
            panelFiltros.Top = e.top;
            panelFiltros.Left = e.left;
            panelFiltros.Height = e.bottom - e.top;
            panelFiltros.Width = e.right - e.left;

            // Moved down 3 pixels but given the full height, so it extends 3 pixels past the
            // client bottom.
            panelResultado.Top = e.top + 3;
            panelResultado.Left = e.left;
            panelResultado.Size = panelFiltros.Size;

            // Only moved; its size stays the designer's.
            panelResumo.Location = panelFiltros.Location;
        }

		private void botaoOk_ClickEvent(object sender, EventArgs e)
		{
			// Shows the wait cursor during the query and restores the default afterwards.
			Cursor.Current = Cursors.WaitCursor;
			this.Consulta();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Builds the SQL with DbSql helpers so the literal syntax comes from DbSql, fills
		/// TableConsulta, binds it on first use and switches to the result view.
		/// </summary>
		private void Consulta()
		{
			DbSql Sql = new DbSql();

			System.Text.StringBuilder strCommand = new System.Text.StringBuilder();

			strCommand.AppendLine("SELECT ");
			strCommand.AppendLine("       TABELA_NOTA1.NUMERO, ");
			strCommand.AppendLine("       TABELA_NOTA1.SERIE, ");
			strCommand.AppendLine("       TABELA_NOTA1.CFOP, ");
			strCommand.AppendLine("       TABELA_NOTA1.DIA, ");
			strCommand.AppendLine("       TABELA_FUN.NOME AS OPERADOR, ");

			// Nomes para tabelas diferentes
			strCommand.AppendLine("       " + Sql.Con_IIf(Sql.Con_IsNull("TRANS.Razao_Social", false), Sql.Con_IIf(Sql.Con_IsNull("FORN.Nome", false), "TABELA_CLI.NOME", "FORN.nome", false), "TRANS.Razao_Social", false) + " AS NOMECLIENTE, ");

			// UF para tabelas diferentes
			strCommand.AppendLine("       " + Sql.Con_IIf(Sql.Con_IsNull("TRANS.UF", false), Sql.Con_IIf(Sql.Con_IsNull("FORN.UF", false), "TABELA_CLI.UF", "FORN.UF", false), "TRANS.UF", false) + " AS UF, ");

            // Nomes de cidade para tabelas diferentes
            strCommand.AppendLine("       " + Sql.Con_IIf(Sql.Con_IsNull("TRANS.Cidade", false), Sql.Con_IIf(Sql.Con_IsNull("FORN.Cidade", false), "TABELA_CLI.Cidade", "FORN.Cidade", false), "TRANS.Cidade", false) + " AS Cidade, ");
            // Nested the same way as the UF and Cidade expressions above it, choosing among TRANS,
            // FORN and TABELA_CLI.
            strCommand.AppendLine("       " + Sql.Con_IIf(Sql.Con_IsNull("TRANS.CODIGO_CIDADE", false), Sql.Con_IIf(Sql.Con_IsNull("FORN.CODIGO_CIDADE", false), "TABELA_CLI.CODIGO_CIDADE", "FORN.CODIGO_CIDADE", false), "TRANS.CODIGO_CIDADE", false) + " AS CODIGO_CIDADE, ");
            // Delivery address fields come only from the client table; podeGerarMDFe reads
            // UFEntrega alongside UF.
            strCommand.AppendLine("       TABELA_CLI.UF_Ent AS UFEntrega, ");
            strCommand.AppendLine("       TABELA_CLI.Cidade_Ent AS CidadeEntrega, ");
            strCommand.AppendLine("       TABELA_CLI.Codigo_Cidade_Ent AS CodigoCidadeEntrega, ");
            strCommand.AppendLine("       TABELA_NOTA1.VALOR AS VALOR, ");
            strCommand.AppendLine("       TABELA_NOTA1.LINK, ");
            strCommand.AppendLine("       TABELA_NOTA1.CLIENTE, ");
            strCommand.AppendLine("       TABELA_NOTA1.TIPO, ");
            strCommand.AppendLine("       TABELA_NOTA1.SITUACAO, ");
            strCommand.AppendLine("       TABELA_NOTA1.UNIDADE_NEGOCIO, ");
            strCommand.AppendLine("       TABELA_NOTA1.FORMAPGTO, ");
            strCommand.AppendLine("       TABELA_NOTA1.TIPO_NOTA, ");
            strCommand.AppendLine("       TABELA_NOTA1.TIPO_IMPRESSAO, ");
            strCommand.AppendLine("       TABELA_NOTA1.CHAVENFE, ");
            // Merchandise value is the note total minus freight, insurance, other expenses, IPI
            // and ICMS ST; for example 1000 − 50 − 10 − 5 − 20 − 15 = 900.
            strCommand.AppendLine("       TABELA_NOTA1.VALOR-TABELA_NOTA1.FRETE-TABELA_NOTA1.SEGURO-TABELA_NOTA1.DESPACESS-TABELA_NOTA1.VALOR_IPI-TABELA_NOTA1.VALOR_ICM_ST AS VALOR_MERCADORIAS, ");
            // Same fallback chain, plus the note's own CPFCNPJ, and at the end CIC when the
            // client's CNPJ is null or empty.
            strCommand.AppendLine("       " + Sql.Con_IIf(Sql.Con_IsNull("TRANS.CNPJ", false), 
                                                                    Sql.Con_IIf(Sql.Con_IsNull("FORN.CNPJ", false), 
                                                                            Sql.Con_IIf(Sql.Con_IsNull("TABELA_NOTA1.CPFCNPJ", false), 
                                                                                                       Sql.Con_IIf("TABELA_CLI.CNPJ IS NULL OR TABELA_CLI.CNPJ=''", "TABELA_CLI.CIC", "TABELA_CLI.CNPJ", false), 
                                                                                                       "TABELA_NOTA1.CPFCNPJ",
                                                                                      false), 
                                                                     "FORN.CNPJ", false),
                                                "TRANS.CNPJ", false) + " AS CPFCNPJ ");

			// Each LEFT JOIN below closes one of these seven parentheses, so adding a join needs
			// one more parenthesis here.
			strCommand.AppendLine("FROM (((((((TABELA_NOTA1 ");
			strCommand.AppendLine("           LEFT JOIN TABELA_CLI ON TABELA_NOTA1.CLIENTE = TABELA_CLI.CODIGO) ");
			strCommand.AppendLine("           LEFT JOIN TABELA_FUN ON TABELA_NOTA1.FUNCIONARIO = TABELA_FUN.CODIGO) ");
			strCommand.AppendLine("           LEFT JOIN TABELA_PGTO ON TABELA_NOTA1.FORMAPGTO = TABELA_PGTO.CODIGO) ");
			strCommand.AppendLine("           LEFT JOIN TABELA_UNIDADE_NEGOCIO ON TABELA_NOTA1.UNIDADE_NEGOCIO = TABELA_UNIDADE_NEGOCIO.CODIGO) ");
			// TRANS is TABELA_UNIDADE_NEGOCIO joined again, this time on the note's CLIENTE code.
			strCommand.AppendLine("           LEFT JOIN TABELA_UNIDADE_NEGOCIO AS TRANS ON TABELA_NOTA1.CLIENTE = TRANS.CODIGO) ");
			strCommand.AppendLine("           LEFT JOIN TABELA_TRANS ON TABELA_NOTA1.TRANSPORTADORA = TABELA_TRANS.CODIGO) ");
			strCommand.AppendLine("           LEFT JOIN TABELA_FOR AS FORN ON TABELA_NOTA1.FORNECEDOR = FORN.CODIGO) ");

            // Collects links of notes tied to an MDF-e whose SITUACAO equals Con_Boolean(false);
            // together with MDFE.LINK IS NULL below, those notes are left out.
            strCommand.AppendLine("           LEFT JOIN (SELECT TABELA_MDFE_NOTA.LINK FROM TABELA_MDFE_NOTA INNER JOIN TABELA_MDFE ON TABELA_MDFE.CODIGOMDFE = TABELA_MDFE_NOTA.CODIGOMDFE WHERE TABELA_MDFE.SITUACAO = " 
                                                                                                                                 + Sql.Con_Boolean(false) + ") AS MDFe ON MDFe.LINK = TABELA_NOTA1.LINK ");
			strCommand.AppendLine("WHERE ");
            strCommand.AppendLine (" MDFE.LINK IS NULL ");
            // Restricts rows to these Tipo_Impressao, StatusNFe and Situacao values.
            strCommand.AppendLine(" AND TABELA_NOTA1.Tipo_Impressao = 4 AND TABELA_NOTA1.StatusNFe IN(4, 7, 8, 1, 9) AND TABELA_NOTA1.Situacao = " + Sql.Con_Boolean(false));
			strCommand.AppendLine(" AND TABELA_NOTA1.UNIDADE_NEGOCIO = " + Sql.IdUnidadeAtual.ToString());
            // Notes without an access key are excluded.
            strCommand.AppendLine(" AND NOT TABELA_NOTA1.CHAVENFE IS NULL");
            
            if (Convert.ToInt32(comboFiltro.SelectedValue) > 0)
			{
	            strCommand.AppendLine(" AND TABELA_NOTA1.DIA > " + Sql.Con_DataHora(DateTime.Today.AddDays(-Convert.ToInt32(comboFiltro.SelectedValue)), false, false));
			}

            strCommand.AppendLine(" ORDER BY DIA, NUMERO");

            // Clears the rows and accepts the change so Fill loads into an empty table with no
            // pending deletions.
            this.TableConsulta.Rows.Clear();
            this.TableConsulta.AcceptChanges();

			Sql.Fill(strCommand.ToString(), this.TableConsulta);

            // Bound only on the first query; later calls refill the same table under the same
            // view.
            if (this.dataResultado.DataSource == null)
            {
                this.dataResultado.DataSource = new DataView(this.TableConsulta);
            }

            if (!fExecutouUmaConsulta)
            {
                // Width needed is twice the grid's Left plus 3, plus every visible column width: 3
                // + 70 + 50 + 110 + 100 (Cidade keeps the default width) + 30 + 120 + 160 + 80 +
                // 210 = 933 when Left is 0.
                int iGridListaLargura = this.dataResultado.Left * 2 + 3;
                for (int i = 0; i < this.dataResultado.ColumnCount; i++)
                {
                    if (this.dataResultado.Columns[i].Visible == true)
                    {
                        iGridListaLargura = iGridListaLargura + this.dataResultado.Columns[i].Width;
                    }
                }

                // Only grows the form, never shrinks it.
                if (iGridListaLargura > this.Width)
                {
                    this.Width = iGridListaLargura;
                }

                fExecutouUmaConsulta = true;
            }

            HabilitarInterface(Abas.Resultado);
        }

        private void dataResultado_SelectionChanged(object sender, EventArgs e)
        {
            // Item 97 is enabled exactly while at least one row is selected.
            fMenu.SetEnabled(97, this.dataResultado.SelectedRows.Count > 0);

            decimal total = 0;
            for (int i = 0; i < this.dataResultado.SelectedRows.Count; i++)
            {
                // Sums the Valor of the selected rows; with 100.50 and 200 selected, the status
                // shows 2 notes and 300.50, grouped by the current culture.
                total += Convert.ToDecimal(((DataRowView)this.dataResultado.SelectedRows[i].DataBoundItem)["Valor"]);
            }
            this.statusQuantidade.Text = string.Format("{0} Nota(s) selecionada(s)", this.dataResultado.SelectedRows.Count.ToString());
            this.statusValor.Text = string.Format("Valor Total Selecionado: R$ {0:###,###,##0.00}", total);
        }

		/// <summary>
		/// Frees designer components when disposing, then lets the base form release the rest.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Designer layout: the three panels start hidden and OnInterface and HabilitarInterface
        /// decide which is shown, and each grid column binds by DataPropertyName to a column alias
        /// produced by Consulta.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConNotas));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelResultado = new System.Windows.Forms.Panel();
            this.dataResultado = new Garlavel.Controls.DataGridViewEdit();
            this.statusResultado = new System.Windows.Forms.StatusBar();
            this.statusQuantidade = new System.Windows.Forms.StatusBarPanel();
            this.statusValor = new System.Windows.Forms.StatusBarPanel();
            this.botaoOk = new AxXtremeSuiteControls.AxPushButton();
            this.comboFiltro = new Garlavel.Controls.ComboEdit();
            this.panelResumo = new System.Windows.Forms.Panel();
            this.label3 = new Garlavel.Controls.LabelEdit();
            this.axCommandBars = new AxXtremeCommandBars.AxCommandBars();
            this.panelFiltros = new System.Windows.Forms.Panel();
            this.shapeControl1 = new Garlavel.Controls.ShapeControl();
            this.colNumero = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSerie = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colData = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColCidade = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUF = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOperador = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCliente = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colChaveNFe = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelResultado.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataResultado)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusQuantidade)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusValor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.botaoOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCommandBars)).BeginInit();
            this.panelFiltros.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelResultado
            // 
            this.panelResultado.Controls.Add(this.dataResultado);
            this.panelResultado.Controls.Add(this.statusResultado);
            this.panelResultado.Location = new System.Drawing.Point(10, 255);
            this.panelResultado.Name = "panelResultado";
            this.panelResultado.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.panelResultado.Size = new System.Drawing.Size(558, 93);
            this.panelResultado.TabIndex = 7;
            this.panelResultado.Visible = false;
            // 
            // dataResultado
            // 
            this.dataResultado.AllowUserToAddRows = false;
            this.dataResultado.AllowUserToDeleteRows = false;
            this.dataResultado.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(234)))), ((int)(((byte)(252)))));
            this.dataResultado.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataResultado.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataResultado.BorderColor = System.Drawing.SystemColors.ButtonShadow;
            this.dataResultado.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataResultado.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataResultado.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataResultado.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNumero,
            this.colSerie,
            this.colData,
            this.ColCidade,
            this.colUF,
            this.colOperador,
            this.colCliente,
            this.colValor,
            this.colChaveNFe});
            this.dataResultado.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataResultado.GridColor = System.Drawing.SystemColors.Control;
            this.dataResultado.Location = new System.Drawing.Point(0, 0);
            this.dataResultado.Name = "dataResultado";
            this.dataResultado.ReadOnly = true;
            this.dataResultado.RowHeadersVisible = false;
            this.dataResultado.RowHeadersWidth = 21;
            this.dataResultado.RowTemplate.Height = 19;
            this.dataResultado.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataResultado.Size = new System.Drawing.Size(558, 69);
            this.dataResultado.TabIndex = 0;
            this.dataResultado.Text = "Notas fiscais";
            this.dataResultado.SelectionChanged += new System.EventHandler(this.dataResultado_SelectionChanged);
            // 
            // statusResultado
            // 
            this.statusResultado.Location = new System.Drawing.Point(0, 69);
            this.statusResultado.Name = "statusResultado";
            this.statusResultado.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusQuantidade,
            this.statusValor});
            this.statusResultado.ShowPanels = true;
            this.statusResultado.Size = new System.Drawing.Size(558, 22);
            this.statusResultado.TabIndex = 1;
            // 
            // statusQuantidade
            // 
            this.statusQuantidade.Name = "statusQuantidade";
            this.statusQuantidade.Width = 120;
            // 
            // statusValor
            // 
            this.statusValor.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.statusValor.Name = "statusValor";
            this.statusValor.Width = 421;
            // 
            // botaoOk
            // 
            this.botaoOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botaoOk.Location = new System.Drawing.Point(450, 189);
            this.botaoOk.Name = "botaoOk";
            this.botaoOk.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("botaoOk.OcxState")));
            this.botaoOk.Size = new System.Drawing.Size(94, 21);
            this.botaoOk.TabIndex = 11;
            this.botaoOk.ClickEvent += new System.EventHandler(this.botaoOk_ClickEvent);
            // 
            // comboFiltro
            // 
            this.comboFiltro.DataField = null;
            this.comboFiltro.DisplayMember = "Nome";
            this.comboFiltro.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboFiltro.FormattingEnabled = true;
            this.comboFiltro.Location = new System.Drawing.Point(103, 6);
            this.comboFiltro.Name = "comboFiltro";
            this.comboFiltro.Size = new System.Drawing.Size(233, 21);
            this.comboFiltro.TabIndex = 4;
            this.comboFiltro.ValueMember = "Codigo";
            // 
            // panelResumo
            // 
            this.panelResumo.Location = new System.Drawing.Point(564, 110);
            this.panelResumo.Name = "panelResumo";
            this.panelResumo.Size = new System.Drawing.Size(112, 114);
            this.panelResumo.TabIndex = 6;
            this.panelResumo.Visible = false;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(6, 6);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 20);
            this.label3.TabIndex = 1;
            this.label3.Text = "Listar";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // axCommandBars
            // 
            this.axCommandBars.Enabled = true;
            this.axCommandBars.Location = new System.Drawing.Point(10, 17);
            this.axCommandBars.Name = "axCommandBars";
            this.axCommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCommandBars.OcxState")));
            this.axCommandBars.Size = new System.Drawing.Size(24, 24);
            this.axCommandBars.TabIndex = 4;
            this.axCommandBars.ResizeClient += new AxXtremeCommandBars._DCommandBarsEvents_ResizeClientEventHandler(this.axCommandBars_ResizeClient);
            // 
            // panelFiltros
            // 
            this.panelFiltros.BackColor = System.Drawing.SystemColors.Control;
            this.panelFiltros.Controls.Add(this.botaoOk);
            this.panelFiltros.Controls.Add(this.comboFiltro);
            this.panelFiltros.Controls.Add(this.label3);
            this.panelFiltros.Controls.Add(this.shapeControl1);
            this.panelFiltros.Location = new System.Drawing.Point(7, 14);
            this.panelFiltros.Name = "panelFiltros";
            this.panelFiltros.Size = new System.Drawing.Size(551, 216);
            this.panelFiltros.TabIndex = 5;
            this.panelFiltros.Visible = false;
            // 
            // shapeControl1
            // 
            this.shapeControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.shapeControl1.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this.shapeControl1.Location = new System.Drawing.Point(1, 176);
            this.shapeControl1.Name = "shapeControl1";
            this.shapeControl1.Size = new System.Drawing.Size(548, 11);
            this.shapeControl1.TabIndex = 13;
            // 
            // colNumero
            // 
            this.colNumero.DataPropertyName = "Numero";
            this.colNumero.HeaderText = "Número";
            this.colNumero.Name = "colNumero";
            this.colNumero.ReadOnly = true;
            this.colNumero.Width = 70;
            // 
            // colSerie
            // 
            this.colSerie.DataPropertyName = "Serie";
            this.colSerie.HeaderText = "Série";
            this.colSerie.Name = "colSerie";
            this.colSerie.ReadOnly = true;
            this.colSerie.Width = 50;
            // 
            // colData
            // 
            this.colData.DataPropertyName = "Dia";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.colData.DefaultCellStyle = dataGridViewCellStyle2;
            this.colData.HeaderText = "Dia";
            this.colData.Name = "colData";
            this.colData.ReadOnly = true;
            this.colData.Width = 110;
            // 
            // ColCidade
            // 
            this.ColCidade.DataPropertyName = "Cidade";
            this.ColCidade.HeaderText = "Cidade";
            this.ColCidade.Name = "ColCidade";
            this.ColCidade.ReadOnly = true;
            // 
            // colUF
            // 
            this.colUF.DataPropertyName = "UF";
            this.colUF.HeaderText = "UF";
            this.colUF.Name = "colUF";
            this.colUF.ReadOnly = true;
            this.colUF.Width = 30;
            // 
            // colOperador
            // 
            this.colOperador.DataPropertyName = "Operador";
            this.colOperador.HeaderText = "Operador";
            this.colOperador.Name = "colOperador";
            this.colOperador.ReadOnly = true;
            this.colOperador.Width = 120;
            // 
            // colCliente
            // 
            this.colCliente.DataPropertyName = "NomeCliente";
            this.colCliente.HeaderText = "Cliente";
            this.colCliente.Name = "colCliente";
            this.colCliente.ReadOnly = true;
            this.colCliente.Width = 160;
            // 
            // colValor
            // 
            this.colValor.DataPropertyName = "Valor";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "###,###,##0.00";
            dataGridViewCellStyle3.NullValue = null;
            this.colValor.DefaultCellStyle = dataGridViewCellStyle3;
            this.colValor.HeaderText = "Valor";
            this.colValor.Name = "colValor";
            this.colValor.ReadOnly = true;
            this.colValor.Width = 80;
            // 
            // colChaveNFe
            // 
            this.colChaveNFe.DataPropertyName = "ChaveNFE";
            this.colChaveNFe.HeaderText = "Chave NFe";
            this.colChaveNFe.Name = "colChaveNFe";
            this.colChaveNFe.ReadOnly = true;
            this.colChaveNFe.Width = 210;
            // 
            // FormConNotas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(665, 409);
            this.Controls.Add(this.panelResultado);
            this.Controls.Add(this.panelResumo);
            this.Controls.Add(this.axCommandBars);
            this.Controls.Add(this.panelFiltros);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormConNotas";
            this.Text = "Emissão de  MDF-e";
            this.panelResultado.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataResultado)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusQuantidade)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusValor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.botaoOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCommandBars)).EndInit();
            this.panelFiltros.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
