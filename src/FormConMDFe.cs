/*
 * Lists electronic transport manifests (MDF-e) from the database in a window that switches between
 * a filter panel and a result panel, and runs their lifecycle actions from a command-bar menu.
 * OnInterface builds the menu, pairs each status checkbox with a StatusMDFe value and runs a first
 * search. botaoOk_ClickEvent validates the filters and calls Consulta, which either reloads
 * TableConsulta or refreshes one row after an action. fMenu_Execute routes menu IDs to the action
 * methods, and each action calls Consulta with the affected code when it succeeds.
 * dataResultado_SelectionChanged matches the enabled menu items to the current row's status and
 * loads the invoices linked to that row into dataNFe.
 */
using AxXtremeCommandBars;
using AxXtremeSuiteControls;
using Garlavel.Cloud;
using Garlavel.Controls;
using Garlavel.Paginas;
using LanreRio.Servico.Webservice.Config;
using LanreRio.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using XtremeCommandBars;

namespace Garlavel
{
    public partial class FormConMDFe : FormBase
    {
        #region Propriedades

        /// <summary>
        /// Backing table for dataResultado. It is created once and refilled in place, so the
        /// DataView bound on the first query stays valid across reloads.
        /// </summary>
        private DataTable TableConsulta = new DataTable();
        /// <summary>
        /// Created on first use by PermissoesV6 and reused afterwards.
        /// </summary>
        private DbSeguranca fSeguranca;
        /// <summary>
        /// Built in OnInterface. HabilitarInterface and dataResultado_SelectionChanged both call
        /// it, so OnInterface must run before either of them.
        /// </summary>
        private MenuInfo fMenu;
        /// <summary>
        /// Becomes true after the first full query, so the form is widened to fit the grid columns
        /// at most once.
        /// </summary>
        private bool fExecutouUmaConsulta = false;
        /// <summary>
        /// Pairs each status checkbox with the StatusMDFe value it filters on. Consulta turns the
        /// checked pairs into the SQL IN list, and botaoOk_ClickEvent refuses to search when none
        /// is checked.
        /// </summary>
        private List<Tuple<CheckBox, StatusMDFe>> fStatus = new List<Tuple<CheckBox, StatusMDFe>>();
        /// <summary>
        /// True until the first Consulta runs, so that first query has no date filter. Every later
        /// query, including single-row refreshes, is limited to the period fields.
        /// </summary>
        private bool fConsultaInicial = true;
        #endregion

        #region Construtores
        /// <summary>
        /// Only builds the designer controls. Menu, status pairs and dates are set up in
        /// OnInterface.
        /// </summary>
        public FormConMDFe()
        {
            InitializeComponent();
        }

        #endregion

        #region Inicialização Form
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // OnInterface is called here only when the form has no MDI parent. With a parent, this
            // override does not call it.
            if (this.MdiParent == null)
            {
                OnInterface();
            }
        }

        public override void OnInterface()
        {
            // A null ToolTipContext is taken to mean the bars are not yet attached, so a repeated
            // OnInterface does not attach them to the window handle again.
            if (axCommandBars.ToolTipContext == null)
            {
                axCommandBars.AttachToWindow(this.Handle.ToInt32());
                axCommandBars.VisualTheme = TemaUtil.Atual.VisualTheme;
            }

            // Every menu click raises Execute with the icon ID passed to AdicionarControle or
            // AdicionarControleDoPopUp, and fMenu_Execute switches on that ID.
            fMenu = new MenuInfo(axCommandBars, Repositorio.Current.Icons, true, XTPBarPosition.xtpBarTop, true);
            fMenu.Execute += new EventHandler<MenuInfoEventArgs>(fMenu_Execute);

            // Inicializa os menus
            fMenu.AdicionarControle(70, "&Seleção", "", true, false, false);
            // These IDs (70, 71, 74, 77 and 4), plus 50 for the popup below, are the keys
            // HabilitarInterface uses to check, show and enable the items.
            fMenu.AdicionarControle(71, "&MDF-e", "", false, true, false);
            fMenu.AdicionarControle(74, "&Imprimir", "", false, false, false);
            fMenu.AdicionarControle(77, "&Exportar", "", false, false, false);
            fMenu.AdicionarControle(4, "&Deletar", "", false, false, false);

            CommandBarControl oPopUp;
            // The popup items use IDs 17, 89, 98, 9020 and 16. Each matches a case in
            // fMenu_Execute and is enabled or disabled per status in
            // dataResultado_SelectionChanged.
            oPopUp = fMenu.AdicionarPopUp(50, "MDF Eletrônico", "", true, false);
            fMenu.AdicionarControleDoPopUp(oPopUp, 17, "&Transmitir", "", true, false, null);
            fMenu.AdicionarControleDoPopUp(oPopUp, 89, "&Imprimir DAMDFE", "", true, false, null);
            fMenu.AdicionarControleDoPopUp(oPopUp, 98, "&Encerrar", "", true, false, null);
            fMenu.AdicionarControleDoPopUp(oPopUp, 9020, "Incluir C&ondutor", "", true, false, null);
            fMenu.AdicionarControleDoPopUp(oPopUp, 16, "&Cancelar", "", true, false, null);

            checkCadastro.Checked = true;
            checkAutorizado.Checked = true;
            // Clearing first keeps exactly four pairs even if OnInterface runs more than once.
            fStatus.Clear();
            fStatus.Add(new Tuple<CheckBox, StatusMDFe>(checkCadastro, StatusMDFe.NaoEnviado));
            fStatus.Add(new Tuple<CheckBox, StatusMDFe>(checkAutorizado, StatusMDFe.Autorizado));
            fStatus.Add(new Tuple<CheckBox, StatusMDFe>(checkEncerrado, StatusMDFe.Encerrado));
            fStatus.Add(new Tuple<CheckBox, StatusMDFe>(checkCancelado, StatusMDFe.Cancelado));

            panelFiltros.Visible = true;
            panelFiltros.Refresh();

            // The default period is the last 30 days up to today. The first search ignores it
            // because fConsultaInicial is still true, but the next search applies it.
            dataInicial.EditValue = DateTime.Today.AddDays(-30);
            dataFinal.EditValue = DateTime.Today;
            // Runs the first search through the same validation as the button. This must come
            // after fStatus and fMenu are filled, because the query and the panel switch read
            // both.
            botaoOk_ClickEvent(botaoOk, EventArgs.Empty);
        }
        #endregion

        #region Barra de Ferramentas
        private void fMenu_Execute(object sender, MenuInfoEventArgs e)
        {
            // Each case matches an ID registered in OnInterface. 73 is not registered there, so
            // its case is reached only if some other code raises that ID.
            switch (e.IconeID)
            {
                #region Transmitir
                case 17:
                    Transmitir_MDFe();
                    break;
                #endregion

                #region Cancelar
                case 16:
                    Cancelar_MDFe();
                    break;
                #endregion

                #region Deletar
                case 4:
                    Deletar_MDFe();
                    break;
                #endregion

                #region Encerrar
                case 98:
                    Encerrar_MDFe();
                    break;
                #endregion

                #region Condutor
                case 9020:
                    Condutor_MDFe();
                    break;
                #endregion

                #region Imprimir DAMDFe
                case 89:
                    Imprimir_MDFe();
                    break;
                #endregion

                #region Seleção
                case 70:
                    HabilitarInterface(Abas.Selecao);
                    break;
                #endregion

                #region MDFe
                case 71:
                    HabilitarInterface(Abas.Resultado);
                    break;
                #endregion

                #region Exportar
                case 77:
                    FormExportarExcelHml formExporta = new FormExportarExcelHml(new HostInfo(Config.Atual));
                    try
                    {
                        // The hidden tempExportaIcone picture supplies the icon for the export
                        // window. It is converted from its image through a bitmap handle.
                        formExporta.Icon = Icon.FromHandle(new Bitmap(tempExportaIcone.Image).GetHicon());
                        formExporta.Exportar(Text, Text, dataResultado);
                    }
                    finally
                    {
                        // The export form is disposed whether or not Exportar throws.
                        if (formExporta != null)
                            formExporta.Dispose();
                    }
                    break;
                #endregion

                #region Resumo
                case 73:
                    HabilitarInterface(Abas.Resumo);
                    break;
                #endregion

                #region Imprimir
                case 74:
                    try
                    {
                        // Called with no code, this binds every manifest-linked invoice to
                        // dataNFe. GridImprimir can then print each manifest row with its
                        // invoices, matched through the CodigoMDFe column.
                        CarregarNFeRelacionadas();
                        string nomeEmpresa = Program.Lic.Nome;
                        string sTitulo = this.Text;
                        string sFiltro = "";
                        FormImpressao.MostrarImpressoraPDF = true;
                        GridImprimir gridImprimir = new GridImprimir(new HostInfo(Config.Atual),
                                                                       dataResultado, dataNFe, "CodigoMDFe");
                        gridImprimir.Imprimir(nomeEmpresa, sTitulo, sFiltro, Program.VersaoAtual);
                        // Printing left dataNFe holding all invoices. Re-running the selection
                        // handler reloads only the current row's invoices and reapplies the menu
                        // state.
                        dataResultado_SelectionChanged(dataResultado, EventArgs.Empty);
                    }
                    catch (Exception erro)
                    {
                        Program.ShowErro("Erro ao tentar imprimir o relatório:\n", erro);
                    }
                    break;
                    #endregion
            }
        }

        #endregion

        #region Métodos
        private void Imprimir_MDFe()
        {
            try
            {
                // Any failure, such as having no current row, is caught and shown instead of being
                // thrown.
                int iCodigoMDFe = Convert.ToInt32(((DataRowView)dataResultado.CurrentRow.DataBoundItem)["CodigoMDFe"]);
                Comandos mdfeComando = new Comandos();
                mdfeComando.Imprimir(iCodigoMDFe, true);
            }
            catch (Exception erro)
            {
                Program.ShowErro("Erro ao tentar imprimir a MDF-e:\n", erro);
            }
        }

        private void Transmitir_MDFe()
        {
            int iCodigoMDFe = Convert.ToInt32(((DataRowView)dataResultado.CurrentRow.DataBoundItem)["CodigoMDFe"]);
            // The transmit window receives the manifest code. Only an OK result leads to a
            // refresh.
            using (FormOpeTransmitir formOpeTransmitir = new FormOpeTransmitir(iCodigoMDFe))
            {
                if (TemaUtil.ShowDialog(formOpeTransmitir, this) == DialogResult.OK)
                {
                    // Refreshes only this manifest's row. The selection handler then re-enables
                    // the menu items for its new status.
                    Consulta(iCodigoMDFe);
                    dataResultado_SelectionChanged(dataResultado, EventArgs.Empty);
                }
            }
        }

        private void Cancelar_MDFe()
        { 
            // Any answer other than No goes on to the justification dialog, whose Justificativa
            // text is sent with the cancellation.
            if (MessageBox.Show("Tem certeza de que deseja cancelar o MDF-e selecionado?", "MDF-e", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
            {
                using (FormOpeCancelar formOpeCancelar = new FormOpeCancelar())
                {
                    if (TemaUtil.ShowDialog(formOpeCancelar, this) == DialogResult.OK)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        Comandos mdfeComando = new Comandos();
                        InfoResult result = mdfeComando.Cancelar(Convert.ToInt32(((DataRowView)dataResultado.CurrentRow.DataBoundItem)["CodigoMDFe"]), formOpeCancelar.Justificativa);

                        if (result.Sucesso)
                        {
                            // Consulta with a code reruns the filtered query for that code alone.
                            // If the new status is unchecked in the filter, for example Cancelado
                            // unchecked, no row comes back and the row is removed from the grid.
                            Consulta(Convert.ToInt32(((DataRowView)dataResultado.CurrentRow.DataBoundItem)["CodigoMDFe"]));
                            dataResultado_SelectionChanged(dataResultado, EventArgs.Empty);
                            Cursor.Current = Cursors.Default;
                        }
                        else
                        {
                            Cursor.Current = Cursors.Default;
                            MessageBox.Show("Erro ao cancelar MDF-e:\n" + result.Mensagem, "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
        }

        private void Condutor_MDFe()
        {
            // The driver's Nome and CPF from the dialog are sent with the current manifest's code.
            // Cancelling the dialog does nothing.
            using (FormOpeCondutor formCondutor = new FormOpeCondutor())
            {
                if (TemaUtil.ShowDialog(formCondutor, this) == DialogResult.OK)
                {
                    string nome = formCondutor.Nome;
                    string cpf = formCondutor.CPF;
                    Cursor.Current = Cursors.WaitCursor;
                    Comandos mdfeComando = new Comandos();
                    InfoResult result = mdfeComando.Condutor(Convert.ToInt32(((DataRowView)dataResultado.CurrentRow.DataBoundItem)["CodigoMDFe"]), nome, cpf);

                    if (result.Sucesso)
                    {
                        // Reloads this row so the grid shows the manifest as stored after the
                        // driver was added.
                        Consulta(Convert.ToInt32(((DataRowView)dataResultado.CurrentRow.DataBoundItem)["CodigoMDFe"]));
                        Cursor.Current = Cursors.Default;
                    }
                    else
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Erro ao incluir condutor na MDF-e:\n" + result.Mensagem, "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        private void Encerrar_MDFe()
        {
            // Any answer other than No proceeds. The closing is sent with no further input beyond
            // the current row's code.
            if (MessageBox.Show("Tem certeza de que deseja encerrar o MDF-e selecionado?", "MDF-e", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
            {
                Cursor.Current = Cursors.WaitCursor;
                Comandos mdfeComando = new Comandos();
                InfoResult result = mdfeComando.Encerrar(Convert.ToInt32(((DataRowView)dataResultado.CurrentRow.DataBoundItem)["CodigoMDFe"]));

                if (result.Sucesso)
                {
                    Consulta(Convert.ToInt32(((DataRowView)dataResultado.CurrentRow.DataBoundItem)["CodigoMDFe"]));
                    dataResultado_SelectionChanged(dataResultado, EventArgs.Empty);
                    Cursor.Current = Cursors.Default;
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Erro ao transmitir:\n" + result.Mensagem, "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void Deletar_MDFe()
        {
            // Returns quietly when no row is selected.
            if (dataResultado.CurrentRow == null)
                return;
            // Only a manifest still in NaoEnviado status may be deleted. Any other status shows a
            // warning and stops.
            StatusMDFe statusMDFe = (StatusMDFe)(Convert.ToInt32(((DataRowView)dataResultado.CurrentRow.DataBoundItem)["StatusMDFe"]));


            if (StatusMDFe.NaoEnviado != statusMDFe)
            {
                MessageBox.Show("Somente MDF-e com status [Cadastro] ou [Pendência] podem ser deletadas!", "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (MessageBox.Show("Tem certeza de que deseja deletar o MDF-e selecionado?", "MDF-e", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;

            Cursor.Current = Cursors.WaitCursor;
            Comandos mdfeComando = new Comandos();
            InfoResult result = mdfeComando.Deletar(Convert.ToInt32(((DataRowView)dataResultado.CurrentRow.DataBoundItem)["CodigoMDFe"]));
            if (result.Sucesso)
            {
                // After a successful delete, the single-row query finds nothing, so Consulta
                // removes the row from TableConsulta and refreshes the menus.
                Consulta(Convert.ToInt32(((DataRowView)dataResultado.CurrentRow.DataBoundItem)["CodigoMDFe"]));
                Cursor.Current = Cursors.Default;
            }
            else
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Erro ao deletar:\n" + result.Mensagem, "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }


        // Realiza uma consulta para preencher a dataResultado
        private void Consulta(int codigoMDFe = 0, string sfiltro_ChaveNFe_codigoMDFe = "0")
        {

            // Filters are collected in order and joined with AND: the period (from the second call
            // on), the checked statuses, an optional single code, and the optional code list taken
            // from the invoice key. A code above zero with rows already loaded takes the
            // single-row path below. Otherwise the whole table is reloaded.
            DbSql db = new DbSql();
            List<string> filtroConsulta = new List<string>();

            // Filtro por data
            if (!fConsultaInicial)
            {
                // BETWEEN includes both ends, so manifests on the initial and final dates are both
                // listed.
                filtroConsulta.Add(String.Format("TABELA_MDFe.Dia BETWEEN {0} AND {1}", db.Con_DataHora(dataInicial.Value, false, false), db.Con_DataHora(dataFinal.Value, true, true)));
            }

            // Cleared here so every later call, including single-row refreshes, carries the date
            // filter.
            fConsultaInicial = false;


            // Filtro por Status MDFe
            string[] statusList = fStatus.Where(item => item.Item1.CheckState == CheckState.Checked).Select(item => ((int)item.Item2).ToString()).ToArray();

            // The list holds the integer values of the checked statuses, joined with commas.
            filtroConsulta.Add(String.Format("TABELA_MDFe.StatusMDFe IN({0})", string.Join(", ", statusList)));

            // A code of zero means no single-manifest filter.
            if (codigoMDFe > 0)
                filtroConsulta.Add(string.Format("TABELA_MDFe.CodigoMDFe = {0}", codigoMDFe));

            // Filtro pelos MDF-e da chave da NF-e
            if (sfiltro_ChaveNFe_codigoMDFe != "0")
                filtroConsulta.Add(string.Format("TABELA_MDFe.CodigoMDFe in({0})", sfiltro_ChaveNFe_codigoMDFe));

            // Monta a query
            System.Text.StringBuilder query = new System.Text.StringBuilder();
            // This column order must match the leading columns of TableConsulta, because the
            // single-row refresh copies values by position through ItemArray.
            query.AppendLine("SELECT TABELA_MDFe.CodigoMDFe, ");
            query.AppendLine("       TABELA_MDFe.Numero, ");
            query.AppendLine("       TABELA_MDFe.Serie, ");
            query.AppendLine("       TABELA_MDFe.Dia, ");
            query.AppendLine("       TABELA_MDFe.StatusMDFe, ");
            query.AppendLine("       TABELA_MDFe.ChaveMDFe, ");
            query.AppendLine("       TABELA_MDFe.ProtocoloMDFe, ");
            query.AppendLine("       TABELA_MDFe.ErroMDFe, ");
            query.AppendLine("       TABELA_FUN.Nome ");
            query.AppendLine("FROM TABELA_MDFe ");
            query.AppendLine("           LEFT JOIN TABELA_FUN ON TABELA_MDFe.Funcionario = TABELA_FUN.CODIGO ");

            // The status filter is always added, so the WHERE clause is always present.
            if (filtroConsulta.Count > 0)
            {
                query.AppendLine(" WHERE " + String.Join(" AND ", filtroConsulta.ToArray()));
            }

            query.AppendLine(" ORDER BY DIA, NUMERO");



            // Single-row path: used after an action on one manifest, while the grid already holds
            // rows.
            if (TableConsulta.Rows.Count > 0 && codigoMDFe > 0)
            {
                using (DataTable tMDFe = db.Fill(query.ToString()))
                {
                    // When the code is not in the loaded table, row is null and neither the update
                    // nor the removal happens.
                    DataRow row = TableConsulta.Select("CodigoMDFe = " + codigoMDFe.ToString()).FirstOrDefault();

                    if (tMDFe != null && tMDFe.Rows.Count > 0)
                    {
                        if (row != null)
                        {
                            // Values are copied in place. The computed Status column derives from
                            // StatusMDFe, so its text follows the new status.
                            row.ItemArray = tMDFe.Rows[0].ItemArray;
                            dataResultado.Refresh();
                        }
                    }
                    else
                    {
                        // Remove a linha atual
                        if (row != null)
                        {
                            // AcceptChanges after Delete removes the row from the table outright,
                            // so the bound view stops showing it.
                            row.Delete();
                            TableConsulta.AcceptChanges();

                            dataResultado.Refresh();
                            dataResultado_SelectionChanged(dataResultado, EventArgs.Empty);
                        }
                    }
                }

                return;
            }

            // A full reload empties the same table instead of replacing it, so the existing
            // DataView binding keeps working.
            TableConsulta.Rows.Clear();
            TableConsulta.AcceptChanges();

            // Busca os dados de consulta.
            db.Fill(query.ToString(), TableConsulta);

            // Added only once, after the first Fill has created the schema. For example,
            // StatusMDFe 4 displays "4 - MDF-e Autorizado", and a value with no match displays
            // "Nenhum".
            if (TableConsulta.Columns.Count > 0 && !TableConsulta.Columns.Contains("Status"))
                TableConsulta.Columns.Add("Status", typeof(string), "StatusMDFe + ' - ' + IIF(StatusMDFe = 0, 'MDF-e Não enviado', IIF(StatusMDFe = 4, 'MDF-e Autorizado', IIF(StatusMDFe = 3, 'MDF-e Encerrado', IIF(StatusMDFe = 5, 'MDF-e Cancelado', 'Nenhum'))))");


            // Bound only on the first query. Later reloads refill TableConsulta under the same
            // view.
            if (dataResultado.DataSource == null)
            {
                dataResultado.DataSource = new DataView(TableConsulta);
            }

            if (!fExecutouUmaConsulta)
            {
                // Twice the grid's left offset plus 3, plus the width of every visible column. For
                // example, Left 0 and visible columns totalling 830 give 833, and the form grows
                // to that width only if it is narrower.
                int newWidth = (dataResultado.Left * 2) + 3;
                for (int i = 0; i < dataResultado.ColumnCount; i++)
                {
                    if (dataResultado.Columns[i].Visible == true)
                        newWidth = newWidth + dataResultado.Columns[i].Width;
                }
                if (newWidth > this.Width)
                    this.Width = newWidth;
                fExecutouUmaConsulta = true;
            }

            // An empty result returns to the filter panel and tells the user nothing matched.
            if (TableConsulta.Rows.Count == 0)
            {
                HabilitarInterface(Abas.Selecao);
                MessageBox.Show("Não foi encontrada nenhuma MDF-e para o período e seleção informados!", "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            HabilitarInterface(Abas.Resultado);
        }


        /// <summary>
        /// Toggles the filter and result panels and the matching menu items. Abas.Resumo has no
        /// case, so calling with it changes nothing.
        /// </summary>
        private void HabilitarInterface(Abas aba)
        {
            switch (aba)
            {
                #region Abas.Selecao
                case Abas.Selecao:
                    panelFiltros.Visible = true;
                    panelResultado.Visible = false;
                    panelResumo.Visible = false;
                    fMenu.SetChecked(70, true);
                    fMenu.SetChecked(71, false);
                    // The result-only items are disabled while the filters are showing, and the
                    // MDF-e popup (50) is disabled with them.
                    fMenu.SetEnabled(74, false); //Imprimir
                    fMenu.SetEnabled(77, false); //Exportar
                    fMenu.SetEnabled(4, false);  //Deletar
                    fMenu.SetEnabled(50, false);  //Opção
                    break;
                #endregion

                #region Abas.Resultado
                case Abas.Resultado:
                    panelFiltros.Visible = false;
                    panelResultado.Visible = true;
                    panelResumo.Visible = false;
                    fMenu.SetChecked(70, false);
                    fMenu.SetVisible(71, true);
                    fMenu.SetChecked(71, true);
                    fMenu.SetVisible(74, true);
                    fMenu.SetVisible(77, true);
                    fMenu.SetVisible(4, true);
                    fMenu.SetVisible(50, true); //Opção


                    fMenu.SetEnabled(74, true); //Imprimir
                    fMenu.SetEnabled(77, true); //Exportar
                    fMenu.SetEnabled(4, true);  //Deletar
                    fMenu.SetEnabled(50, true);  //Opção
                    // Reapplies the per-status menu state and reloads the invoices for whatever
                    // row is current after the switch.
                    dataResultado_SelectionChanged(dataResultado, EventArgs.Empty);
                    break;
                #endregion

            }
        }


        /// <summary>
        /// Creates the security helper on first call and passes every argument straight through to
        /// it.
        /// </summary>
        private bool PermissoesV6(int codigo, int funcionario, bool escrita = false, bool defaultValue = false)
        {
            if (fSeguranca == null)
                fSeguranca = new DbSeguranca();

            return fSeguranca.PermissoesV6(codigo, funcionario, escrita, defaultValue);
        }
        #endregion

        #region Eventos   
        /// <summary>
        /// The panels HabilitarInterface can switch between.
        /// </summary>
        private enum Abas { Selecao, Resultado, Resumo };

        private void filtroPeriodo_DateChanged(object sender, EventArgs e)
        {
            // A change made with the period picker reruns the search with the same validation as
            // the button.
            botaoOk_ClickEvent(botaoOk, EventArgs.Empty);
        }

        private void axCommandBars_ResizeClient(object sender, _DCommandBarsEvents_ResizeClientEvent e)
        {
            // The command bars report the client area left free below them. The filter panel fills
            // it, and the result and summary panels follow its size and position.
            panelFiltros.Top = e.top;
            panelFiltros.Left = e.left;
            panelFiltros.Height = e.bottom - e.top;
            panelFiltros.Width = e.right - e.left;
            panelResultado.Top = e.top + 3;
            panelResultado.Left = e.left;
            panelResultado.Size = panelFiltros.Size;
            panelResumo.Location = panelFiltros.Location;

            // DataGridViewRes
            var totalAltura = panelResultado.Height - 2;
            // The result height is split three to one between the two grids. For example, a
            // 402-pixel panel leaves 400, giving 300 for manifests and 100 for invoices, truncated
            // to whole pixels.
            var heightDataRes = totalAltura * 0.75;
            var heightDataNFe = totalAltura * 0.25;

            // Designer docking is switched off so it does not override the manual split.
            dataResultado.Dock = DockStyle.None;
            dataResultado.Location = new Point(0, 0);
            dataResultado.Size = new Size(panelResultado.Width, (int)heightDataRes);

            dataNFe.Dock = DockStyle.None;
            dataNFe.Location = new Point(0, (int)heightDataRes);
            dataNFe.Size = new Size(panelResultado.Width, (int)heightDataNFe);

        }

        // Filtrar por chave da NF-e
        private void botaoOk_ClickEvent(object sender, EventArgs e)
        {

            string chaveNFe = txtChaveNFe.Text;
            // Rejects a partly typed key of 1 to 43 characters. An empty box skips the key filter.
            if (chaveNFe.Length > 0 && chaveNFe.Length < 44)
            {
                MessageBox.Show("Informe os 44 dígitos da chave da NF-e.", "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtChaveNFe.Focus();
                return;
            }

            // Verifica se foi selecionada pelo menos um item na listagem de Status da MDF-e
            if (fStatus.Count(f => f.Item1.Checked) == 0)
            {
                MessageBox.Show("Nenhum Status de MDF-e foi selecionado!", "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Information);
                groupStatus.Focus();
                return;
            }


            Cursor.Current = Cursors.WaitCursor;

            try
            {
                string codigosMDFe = "0";
                
                // Tag is null until the text first changes. After that it is "0", "-1" or the code
                // list set by txtChaveNFe_TextChanged.
                if (txtChaveNFe.Tag != null)
                {
                    codigosMDFe = txtChaveNFe.Tag.ToString();
                }

                // Zero asks for a full reload, filtered by the code list when a key was found.
                Consulta(0, codigosMDFe);
            }
            catch (Exception erro)
            {
                Program.ShowErro("Erro ao tentar Consultar a MDF-e:\n", erro);
            }
            Cursor.Current = Cursors.Default;
        }


        private void dataResultado_SelectionChanged(object sender, EventArgs e)
        {
            // With no current row, the status stays Nenhum, and the default branch disables every
            // manifest action.
            StatusMDFe statusMDFe = StatusMDFe.Nenhum;
            if (dataResultado.CurrentRow != null)
            {
                statusMDFe = (StatusMDFe)(Convert.ToInt32(((DataRowView)dataResultado.CurrentRow.DataBoundItem)["StatusMDFe"]));
                int codigoMDFe = Convert.ToInt32(((DataRowView)dataResultado.CurrentRow.DataBoundItem)["CodigoMDFe"]);
                // Each change of row reloads dataNFe with the invoices linked to that manifest.
                CarregarNFeRelacionadas(codigoMDFe);
            } else{
                dataNFe.DataSource = null;
            }

            // Not sent: transmit or delete. Authorized: close, add driver, cancel or print.
            // Closed: print only. Cancelled or none: nothing.
            switch (statusMDFe)
            {
                case StatusMDFe.NaoEnviado:
                    fMenu.SetEnabled(17, true);  //Transmitir
                    fMenu.SetEnabled(4, true); //Deletar
                    fMenu.SetEnabled(98, false); //Encerrar
                    fMenu.SetEnabled(9020, false); //Condutor
                    fMenu.SetEnabled(16, false);  //Cancelar
                    fMenu.SetEnabled(89, false); //Imprimir DAMDFe

                    break;
                case StatusMDFe.Autorizado:
                    fMenu.SetEnabled(17, false);  //Transmitir
                    fMenu.SetEnabled(4, false);  //Deletar
                    fMenu.SetEnabled(98, true);  //Encerrar
                    fMenu.SetEnabled(9020, true); //Condutor
                    fMenu.SetEnabled(16, true);  //Cancelar
                    fMenu.SetEnabled(89, true); //Imprimir DAMDFe
                    break;

                case StatusMDFe.Encerrado:
                    fMenu.SetEnabled(17, false);  //Transmitir
                    fMenu.SetEnabled(4, false);  //Deletar
                    fMenu.SetEnabled(98, false);  //Encerrar
                    fMenu.SetEnabled(9020, false); //Condutor
                    fMenu.SetEnabled(16, false);  //Cancelar
                    fMenu.SetEnabled(89, true); //Imprimir DAMDFe
                    break;

                case StatusMDFe.Cancelado:
                    fMenu.SetEnabled(17, false);  //Transmitir
                    fMenu.SetEnabled(4, false);  //Deletar
                    fMenu.SetEnabled(98, false);  //Encerrar
                    fMenu.SetEnabled(9020, false); //Condutor
                    fMenu.SetEnabled(16, false);  //Cancelar
                    fMenu.SetEnabled(89, false); //Imprimir DAMDFe
                    break;

                default:
                    fMenu.SetEnabled(17, false);  //Transmitir
                    fMenu.SetEnabled(4, false);  //Deletar
                    fMenu.SetEnabled(98, false);  //Encerrar
                    fMenu.SetEnabled(9020, false); //Condutor
                    fMenu.SetEnabled(16, false);  //Cancelar
                    fMenu.SetEnabled(89, false); //Imprimir DAMDFe
                    break;

            }

        }
        private void dataResultado_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells have a negative row index and no bound item, so they are skipped.
            if (e.RowIndex < 0)
                return;

            DataRowView row1 = (DataRowView)dataResultado.Rows[e.RowIndex].DataBoundItem;
            // The row's text colour follows its status while it is painted: red for cancelled,
            // green for closed, black otherwise.
            int statusMDFe = Convert.ToInt32(row1.Row["StatusMDFe"]);

            if (statusMDFe == (Convert.ToInt32(StatusMDFe.Cancelado)))
                dataResultado.Rows[e.RowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.Red;
            else if (statusMDFe == (Convert.ToInt32(StatusMDFe.Encerrado)))
                dataResultado.Rows[e.RowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.Green;
            else 
                dataResultado.Rows[e.RowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;

        }
        #endregion

        #region Filtro ChaveNFe
        private void txtChaveNFe_TextChanged(object sender, EventArgs e)
        {
            string chaveNFe = txtChaveNFe.Text;
            // Tag carries the key filter for Consulta: a comma list of manifest codes such as
            // "12,15", "-1" when no manifest carries the key, or "0" for no key filter. Only a
            // complete 44-digit key triggers the lookup; any other text resets Tag to "0".
            if (chaveNFe.Length == 44 && chaveNFe.All(char.IsDigit))
            {
                // A key that no manifest carries leaves Tag at "-1", so the next search is limited
                // to code -1.
                string valoresRetorno = ConsultarCodigosMDFePorChaveNFe(chaveNFe);
                txtChaveNFe.Tag = valoresRetorno;
                if (valoresRetorno == "-1")
                {
                    MessageBox.Show("Não foi localizada a chave da NF-e.", "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtChaveNFe.Focus();
                    return;
                }
            } else
            {
                txtChaveNFe.Tag = "0";
            }
        }

        // Busca o codigoMDFe das NF-e com essa chaveNFe
        private string ConsultarCodigosMDFePorChaveNFe(string chaveNFe)
        {
            // The join gives one row per manifest linked to the invoice key. The method returns
            // "-1" when no manifest carries that key.
            DbSql db = new DbSql();
            List<string> filtroConsulta = new List<string>();

            // The key is placed in the WHERE clause as a quoted literal. Only a 44-digit string
            // reaches this method.
            string query = $"SELECT Tabela_MDFe_Nota.CodigoMDFe FROM Tabela_Nota1 " +
                $"INNER JOIN Tabela_MDFe_Nota ON Tabela_Nota1.Link = Tabela_MDFe_Nota.Link " +
                $"WHERE Tabela_Nota1.ChaveNFe = '{chaveNFe}' ";


            using (DataTable tbl = db.Fill(query))
            {
                if (tbl != null && tbl.Rows.Count > 0)
                {
                    foreach (DataRow row in tbl.Rows)
                    {
                        filtroConsulta.Add(row["CodigoMDFe"].ToString());
                    }
                    // For example, rows with codes 12 and 15 produce "12,15". Consulta then
                    // inserts this into an IN filter.
                    return string.Join(",", filtroConsulta);
                } else
                {
                    return "-1";
                }
            }
        }

        // Carrega as NF-e relacionadas ao MDF-e
        private void CarregarNFeRelacionadas(int codigoMDFe = 0)
        {
            // Failures are shown in a message box rather than thrown, so selection changes and
            // printing carry on.
            try
            {
                DbSql db = new DbSql();
                string query = @"SELECT TABELA_NOTA1.Dia, TABELA_NOTA1.Numero, TABELA_NOTA1.ChaveNFe, Tabela_MDFe_Nota.CodigoMDFe 
                       FROM Tabela_MDFe_Nota 
                       INNER JOIN TABELA_NOTA1 ON Tabela_MDFe_Nota.Link = TABELA_NOTA1.Link";
                // A code of zero leaves out the WHERE, so every manifest-linked invoice is loaded.
                // The print path relies on this.
                if (codigoMDFe > 0)
                    query += string.Format(" WHERE Tabela_MDFe_Nota.CodigoMDFe = {0}", codigoMDFe);

                using (DataTable data = db.Fill(query))
                {
                    if (data != null && data.Rows.Count > 0)
                    {
                        // An empty result clears the grid instead of binding an empty view.
                        dataNFe.DataSource = new System.Data.DataView(data);
                    }
                    else {
                        dataNFe.DataSource = null;
                    }
                }


            }
            catch (Exception erro)
            {
                MessageBox.Show(string.Format("Erro ao carregar as NF-e relacionadas: {0}", erro.Message),
                    "MDF-e",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

        }

        #endregion

    }

}
