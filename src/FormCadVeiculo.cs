/*
 * Runs a vehicle register screen that shows one stored vehicle at a time and lets the user create,
 * edit, save and delete them. OnInterface sets the form up once: it loads every vehicle into
 * fListaVeiculos, binds five combo boxes to lookup tables and builds a four-command menu whose
 * Execute event drives insert, cancel, save and delete. The horizontal scroll bar acts as the
 * record cursor: its Value is a 1-based position in fListaVeiculos, and its ValueChanged handler
 * copies that record into the fields through registroEditar. The edicao field records whether a
 * new record is being entered or existing ones are browsed, and edicaoAtualizar turns menu items
 * and the scroll bar on or off to match. Pending edits, detected by EditorUtil, trigger a save
 * prompt before scrolling away or closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Garlavel.Controls;
using AxXtremeCommandBars;
using AxXtremeSuiteControls;
using XtremeSuiteControls;
namespace Garlavel
{
    public class FormCadVeiculo : FormBase
    {
        /// <summary>
        /// Form mode: Novo while a new, unsaved record is being entered, Navegacao while existing
        /// records are browsed with the scroll bar.
        /// </summary>
        public enum StatusEdicao
        {
            Novo,
            Navegacao
        }
        private MenuInfo menuInfo;
        /// <summary>
        /// Read by edicaoAtualizar to set menu and scroll bar state, and by registroPodeGravar to
        /// decide whether the duplicate plate check must skip the current record's own Codigo.
        /// </summary>
        private StatusEdicao edicao;
        /// <summary>
        /// Change tracker over the form's controls. It stays null until OnInterface first runs,
        /// which is what limits that setup to a single pass. It is reset after every load, save or
        /// new insert so that ExisteAlterado reports only edits made afterwards.
        /// </summary>
        private EditorUtil editor;
        /// <summary>
        /// Record bound to the fields: a fresh instance with Codigo 0 in Novo mode, or the list
        /// element itself while browsing, so saving an edit updates the list entry in place.
        /// </summary>
        private Tabela_MDFe_Veiculo fVeiculo;
        /// <summary>
        /// In-memory copy of the stored vehicles in load order; scroll position N shows element
        /// N-1.
        /// </summary>
        private List<Tabela_MDFe_Veiculo> fListaVeiculos = new List<Tabela_MDFe_Veiculo>();
        private System.ComponentModel.IContainer components;
        private HScrollBar scrollRegistros;
        private Label labelStatus;
        private Label label1;
        private TextBox textPlaca;
        private Label label3;
        private InteiroEdit textRenavan;
        private Panel panelTab1;
        private AxCommandBars axCommandBars;
        private AxTabControl axTabControl;
        /// <summary>
        /// Construtor da classe
        /// </summary>
        public FormCadVeiculo()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Evento do Windows Forms disparado ao carregar a janela
        /// </summary>
        /// <param name="e">Argumentos do evento</param>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // The page is registered with panelTab1's window handle, so the tab control hosts that
            // panel as the page content.
            axTabControl.InsertItem(0, "Identificação", panelTab1.Handle.ToInt32(), 0);
            // With no MDI parent, the form runs its own setup at load.
            if ((this.MdiParent == null))
            {
                OnInterface();
            }
        }

        /// <summary>
        /// Places panelTab1 over the tab control's page area. GetClientRect returns the page
        /// rectangle relative to the tab control, so the control's own position is added: a control
        /// at (3,41) with a page starting at (2,25) puts the panel at (5,66). The values from the
        /// first GetRect call are overwritten before use, except BottomAntesTab.
        /// </summary>
        private void ajustarTela()
        {
            int var_Left, var_Top, var_Right, var_bottom;
            int BottomAntesTab = 0;
            // Pegar retangulo de uma tabItem
            axTabControl.Item(0).GetRect(out var_Left, out var_Top, out var_Right, out BottomAntesTab);
            // Pegar o retângulo da página do controle de Abas
            axTabControl.GetClientRect(out var_Left, out var_Top, out var_Right, out var_bottom);

            // Redimensionar página do controle de abas de acordo com o retângulo da página
            panelTab1.Top = var_Top + axTabControl.Top;
            panelTab1.Left = var_Left + axTabControl.Left;
            panelTab1.Height = var_bottom - var_Top;
            panelTab1.Width = var_Right - var_Left;
        }
        /// <summary>
        /// Ajusta a janela de acordo com o menu aberto na interface MDI
        /// </summary>
        public override void OnInterface()
        {
            // Inicializa apenas 1 vez
            if ((editor == null))
            {
                // Referencia o menu
                if ((axCommandBars.ToolTipContext == null))
                {
                    // Attaches the command bars to this form's window so the menu is drawn on it,
                    // then applies the current visual theme.
                    axCommandBars.AttachToWindow(this.Handle.ToInt32());
                    axCommandBars.VisualTheme = TemaUtil.Atual.VisualTheme;
                }
                // Command IDs 1 to 4 created here are the values that menuInfo_Execute compares
                // IconeID against and that edicaoAtualizar passes to SetEnabled.
                menuInfo = new MenuInfo(this.axCommandBars, Repositorio.Current.Icons, true, XtremeCommandBars.XTPBarPosition.xtpBarTop, true);
                menuInfo.AdicionarControle(1, "&Novo", "Criar Novo Registro", true, false, false);
                menuInfo.AdicionarControle(2, "&Cancelar", "Cancelar Operação Corrente", true, false, false);
                menuInfo.AdicionarControle(3, "&Gravar", "Gravar Edição/Inserção de Registro", true, false, false);
                menuInfo.AdicionarControle(4, "&Deletar", "Deleta Registro Corrente", true, false, false);
                menuInfo.Execute += menuInfo_Execute;
                // Once editor is assigned, later OnInterface calls skip this whole block and only
                // re-fit the layout.
                editor = new EditorUtil(Controls);
                // Listar registros
                edicao = StatusEdicao.Navegacao;
                // Each combo reads a lookup table through a DataView: SelectedValue works on the
                // Codigo column, and the Completo column is the text shown.
                comboEstado.DataSource = new DataView(Tabela_MDFe_Veiculo.TableEstado);
                comboEstado.ValueMember = "Codigo";
                comboEstado.DisplayMember = "Completo";

                comboTipoVeiculo.DataSource = new DataView(Tabela_MDFe_Veiculo.TableVeiculo);
                comboTipoVeiculo.ValueMember = "Codigo";
                comboTipoVeiculo.DisplayMember = "Completo";

                comboTipoRodado.DataSource = new DataView(Tabela_MDFe_Veiculo.TableRodado);
                comboTipoRodado.ValueMember = "Codigo";
                comboTipoRodado.DisplayMember = "Completo";

                comboTipoCarroceria.DataSource = new DataView(Tabela_MDFe_Veiculo.TableCarroceria);
                comboTipoCarroceria.ValueMember = "Codigo";
                comboTipoCarroceria.DisplayMember = "Completo";

                comboTipoPropriedade.DataSource = new DataView(Tabela_MDFe_Veiculo.TablePropriedade);
                comboTipoPropriedade.ValueMember = "Codigo";
                comboTipoPropriedade.DisplayMember = "Completo";

                fListaVeiculos.Clear();
                // The list is filled before dimensionar, so the scroll bar's Maximum equals the
                // record count.
                fListaVeiculos.AddRange(DbTabelaDef.CarregarTodos<Tabela_MDFe_Veiculo>(new DbSql(), ""));
                dimensionar();
                // With no records the form opens directly in insert mode. Otherwise the handler is
                // called directly to show the record at the bar's current position, because
                // setting the bounds alone need not raise ValueChanged.
                if ((fListaVeiculos.Count == 0))
                {
                    edicaoNovo();
                }
                else
                {
                    scrollRegistros_ValueChanged(scrollRegistros, System.EventArgs.Empty);
                }
            }
            // Outside the once-only block, so the panel is re-fitted to the tab page on every
            // call.
            ajustarTela();
        }
        /// <summary>
        /// Dispatches menu commands by IconeID: 1 new, 2 cancel, 3 save, 4 delete; any other ID
        /// does nothing.
        /// </summary>
        private void menuInfo_Execute(object sender, MenuInfoEventArgs e)
        {
            if ((e.IconeID == 2))
            {
                // Cancel returns to browsing and reloads the record under the scroll bar from the
                // list, discarding unsaved field edits.
                edicao = StatusEdicao.Navegacao;
                // Se estava no primeiro cadastro, cria novo registro.
                if ((fVeiculo.Codigo == 0 && fListaVeiculos.Count == 0))
                {
                    edicaoNovo();
                }
                else
                {
                    scrollRegistros_ValueChanged(scrollRegistros, System.EventArgs.Empty);
                }
            }
            else if ((e.IconeID == 3))
            {
                // On a validation failure, registroPodeGravar has already shown the message and
                // focused the offending field, so nothing is saved.
                if ((registroPodeGravar()))
                {
                    registroGravar();
                }
            }
            else if ((e.IconeID == 4))
            {
                if ((registroPodeExcluir()))
                {
                    registroExcluir();
                }
                // Checked even when the delete was declined; an empty list puts the form into
                // insert mode so it never sits without a record.
                if ((fListaVeiculos.Count == 0))
                {
                    edicaoNovo();
                }
            }
            else if ((e.IconeID == 1))
            {
                edicaoNovo();
            }
        }
        /// <summary>
        /// In browse mode all four commands and the scroll bar are enabled, and the label reads
        /// e.g. "Registro 3/7" for Value 3 and Maximum 7. In Novo mode Novo and Deletar are
        /// disabled and the scroll bar is locked, so the user cannot move away from an unsaved
        /// insert.
        /// </summary>
        private void edicaoAtualizar()
        {
            // Atualiza controles
            if ((edicao == StatusEdicao.Navegacao))
            {
                // Ajusta menu
                menuInfo.SetEnabled(1, true);
                menuInfo.SetEnabled(2, true);
                menuInfo.SetEnabled(3, true);
                menuInfo.SetEnabled(4, true);
                scrollRegistros.Enabled = true;
                labelStatus.Text = "Registro " + scrollRegistros.Value.ToString() + "/" + scrollRegistros.Maximum.ToString();
            }
            else if ((edicao == StatusEdicao.Novo))
            {
                // Ajusta menu
                menuInfo.SetEnabled(1, false);
                menuInfo.SetEnabled(2, true);
                menuInfo.SetEnabled(3, true);
                menuInfo.SetEnabled(4, false);
                scrollRegistros.Enabled = false;
                labelStatus.Text = "Inclusão";
            }
        }
        private void dimensionar()
        {
            // Because the designer sets LargeChange to 1, the bar can reach Maximum, so positions
            // run from 1 to the record count one record per step.
            scrollRegistros.Minimum = 1;
            scrollRegistros.Maximum = fListaVeiculos.Count;
        }
        /// <summary>
        /// Moves the scroll bar to fVeiculo's place in the list. IndexOf gives -1 when fVeiculo is
        /// null or absent; that case and index 0 both map to position 1, or 0 for an empty list.
        /// Any other index maps to index+1, e.g. the third element (index 2) becomes position 3.
        /// </summary>
        private void posicionar()
        {
            int INDEX = fListaVeiculos.IndexOf(fVeiculo);
            if ((INDEX <= 0))
            {
                if ((fListaVeiculos.Count == 0))
                {
                    scrollRegistros.Value = 0;
                }
                else
                {
                    scrollRegistros.Value = 1;
                }
            }
            else if ((INDEX > fListaVeiculos.Count))
            {
                scrollRegistros.Value = fListaVeiculos.Count;
            }
            else
            {
                scrollRegistros.Value = INDEX + 1;
            }
        }
        /// <summary>
        /// Starts an insert: a new record with Codigo 0, cleared text fields and default combo
        /// choices. editor.Reset runs after the defaults are set, so they do not count as user
        /// changes. edicaoAtualizar then locks navigation.
        /// </summary>
        private void edicaoNovo()
        {
            edicao = StatusEdicao.Novo;
            fVeiculo = new Tabela_MDFe_Veiculo();
            textPlaca.ResetText();
            textRenavan.ResetText();
            textCapacidadeM3.ResetText();
            textCapacidadeKg.ResetText();
            textTara.ResetText();
            comboTipoVeiculo.SelectedValue = 1;
            comboTipoRodado.SelectedValue = Convert.ToInt32(TipoRodado.Outros);
            comboTipoCarroceria.SelectedValue = Convert.ToInt32(TipoCarroceria.NaoAplicavel);
            comboTipoPropriedade.SelectedValue = Convert.ToInt32(TipoPropriedade.Proprio);
            comboEstado.SelectedValue = "RS";
            editor.Reset();
            edicaoAtualizar();
            textPlaca.Focus();
        }
        /// <summary>
        /// Asks for confirmation with No as the default button; only an explicit Yes returns true.
        /// </summary>
        private bool registroPodeExcluir()
        {
            string msg = "Se o Veículo for excluído, os cupons fiscais desta máquina não serão mais copiados para o servidor, " + "e os cupons emitidos em contingência não serão autorizados automaticamente." + "\r\n" + "Você está certo desta operação?";
            return (MessageBox.Show(msg, "MDF-e", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes);
        }
        private void registroExcluir()
        {
            // The record deleted is the one under the scroll bar (Value-1), read from the list
            // rather than taken from the current fVeiculo.
            fVeiculo = fListaVeiculos[scrollRegistros.Value - 1];
            DbTabelaDef.Excluir(new DbSql(), fVeiculo);
            fListaVeiculos.Remove(this.fVeiculo);
            // Clearing fVeiculo makes posicionar fall back to position 1, or 0 once the list is
            // empty.
            fVeiculo = null;
            dimensionar();
            posicionar();
            // Value may not change (first record deleted), so the record now at that position is loaded here.
            scrollRegistros_ValueChanged(scrollRegistros, System.EventArgs.Empty);
            // Refreshes the status label, whose total now reflects the smaller Maximum.
            edicaoAtualizar();
        }
        /// <summary>
        /// Checks fields in a fixed order and keeps only the first failure, because each later
        /// check also requires msg to be null. It shows that message, focuses that control and
        /// returns true only when nothing failed.
        /// </summary>
        private bool registroPodeGravar()
        {
            string msg = null;
            Control controle = null;
            if ((msg == null))
            {
                if ((string.IsNullOrEmpty(textPlaca.Text.Trim())))
                {
                    msg = "Placa não informada";
                    controle = textPlaca;
                }
                if (msg == null)
                {
                    if ((this.edicao == StatusEdicao.Novo))
                    {
                        // Plates are compared trimmed and upper-cased, so "abc1234 " matches a
                        // stored "ABC1234".
                        if ((fListaVeiculos.Exists(f => f.Placa.Trim().ToUpper() == textPlaca.Text.Trim().ToUpper())))
                        {
                            msg = "Placa já cadastrada para outro veículo";
                            controle = textPlaca;
                        }
                    }
                    else
                    {
                        // When editing, the record's own Codigo is excluded, so saving a record
                        // with its unchanged plate passes. Another record holding the same plate
                        // still fails.
                        if ((fListaVeiculos.Exists(f => f.Placa.Trim().ToUpper() == textPlaca.Text.Trim().ToUpper() && f.Codigo != this.fVeiculo.Codigo)))
                        {
                            msg = "Placa já cadastrada para outro veículo";
                            controle = textPlaca;
                        }
                    }
                }
            }
            if ((msg == null && string.IsNullOrEmpty(textRenavan.Text.Trim())))
            {
                msg = "RENAVAN não informado";
                controle = textRenavan;
            }
            // For the numeric editors, zero or a negative Value counts as not entered.
            if ((msg == null && textCapacidadeM3.Value <= 0))
            {
                msg = "Capacidade M³ não informada";
                controle = textCapacidadeM3;
            }
            // Empty combo Text means no item is selected.
            if ((msg == null && string.IsNullOrEmpty(comboTipoVeiculo.Text)))
            {
                msg = "Tipo de veículo não informado";
                controle = comboTipoVeiculo;
            }
            if ((msg == null && string.IsNullOrEmpty(comboEstado.Text)))
            {
                msg = "Estado não informado";
                controle = comboEstado;
            }
            if ((msg == null && textCapacidadeKg.Value <= 0))
            {
                msg = "Capacidade Kg não informada";
                controle = textCapacidadeKg;
            }
            if ((msg == null && textTara.Value <= 0))
            {
                msg = "Tara Kg não informada";
                controle = textTara;
            }
            if ((msg == null && string.IsNullOrEmpty(comboTipoCarroceria.Text)))
            {
                msg = "Tipo de Carroceria não informado";
                controle = comboTipoCarroceria;
            }
            if ((msg == null && string.IsNullOrEmpty(comboTipoPropriedade.Text)))
            {
                msg = "Tipo de Propriedade não informado";
                controle = comboTipoPropriedade;
            }
            if (!(string.IsNullOrEmpty(msg)))
            {
                MessageBox.Show(msg, "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            if ((controle != null))
            {
                controle.Focus();
            }
            return (msg == null);
        }
        /// <summary>
        /// Copies the fields into fVeiculo and persists it. Whether it is new is decided from
        /// Codigo 0 before Gravar runs. A new record is appended once, guarded by Contains, and the
        /// bar is resized and positioned on it before a fresh blank insert begins. An edited record
        /// is already the list element, so only the mode and change tracker are reset.
        /// </summary>
        private void registroGravar()
        {
            bool novo = (this.fVeiculo.Codigo == 0);
            this.fVeiculo.Placa = textPlaca.Text;
            this.fVeiculo.RENAVAM = textRenavan.Text;
            this.fVeiculo.CapM3 = this.textCapacidadeM3.Value;
            this.fVeiculo.CapKG = this.textCapacidadeKg.Value;
            this.fVeiculo.Tara = textTara.Value;
            this.fVeiculo.Tipo = Convert.ToInt32(comboTipoVeiculo.SelectedValue);
            this.fVeiculo.tpCar = (TipoCarroceria)comboTipoCarroceria.SelectedValue;
            this.fVeiculo.tpRod = (TipoRodado)comboTipoRodado.SelectedValue;
            this.fVeiculo.prop = (TipoPropriedade)comboTipoPropriedade.SelectedValue;
            this.fVeiculo.UF = comboEstado.Text;
            this.fVeiculo.Gravar(new DbSql());
            if ((novo))
            {
                if ((!this.fListaVeiculos.Contains(this.fVeiculo)))
                {
                    this.fListaVeiculos.Add(this.fVeiculo);
                }
                dimensionar();
                // posicionar must follow dimensionar so the enlarged Maximum admits the new
                // record's position.
                posicionar();
                edicaoNovo();
            }
            else
            {
                edicao = StatusEdicao.Navegacao;
                editor.Reset();
                edicaoAtualizar();
            }
        }
        /// <summary>
        /// Makes the given record current and shows it. Enum fields are converted to int to match
        /// the combos' Codigo values. editor.Reset makes the loaded values the baseline for change
        /// detection.
        /// </summary>
        private void registroEditar(Tabela_MDFe_Veiculo veiculo)
        {
            fVeiculo = veiculo;
            textPlaca.Text = fVeiculo.Placa;
            textRenavan.Text = fVeiculo.RENAVAM;
            textCapacidadeM3.EditValue = fVeiculo.CapM3;
            textCapacidadeKg.EditValue = fVeiculo.CapKG;
            textTara.EditValue = fVeiculo.Tara;
            comboTipoVeiculo.SelectedValue = fVeiculo.Tipo;
            comboTipoCarroceria.SelectedValue = Convert.ToInt32(fVeiculo.tpCar);
            comboTipoRodado.SelectedValue = Convert.ToInt32(fVeiculo.tpRod);
            comboTipoPropriedade.SelectedValue = Convert.ToInt32(fVeiculo.prop);
            comboEstado.Text = fVeiculo.UF;
            editor.Reset();
            edicaoAtualizar();
        }
        private void scrollRegistros_ValueChanged(object sender, System.EventArgs e)
        {
            // Value 0 means there is no record to show. Mono raises ValueChanged while the bounds are
            // being set, so a position past the list is skipped too.
            if ((scrollRegistros.Value > 0 && scrollRegistros.Value <= fListaVeiculos.Count))
            {
                // Value is 1-based, so the element shown is at Value-1.
                registroEditar(fListaVeiculos[scrollRegistros.Value - 1]);
            }
        }
        /// <summary>
        /// Runs for each scroll step except EndScroll, before the bar takes NewValue. With pending
        /// edits, the user is asked whether to save. If they answer Yes but validation fails,
        /// NewValue is set back to OldValue, so the bar stays put and the edits remain. Answering
        /// No lets the move proceed, and the next record overwrites the fields.
        /// </summary>
        private void scrollRegistros_Scroll(object sender, ScrollEventArgs e)
        {
            if ((e.Type != ScrollEventType.EndScroll))
            {
                if ((editor.ExisteAlterado()))
                {
                    DialogResult resposta = MessageBox.Show("O registro atual foi alterado.\nDeseja gravá-lo?", "MDF-e", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if ((resposta == DialogResult.Yes))
                    {
                        // Gravando ao navegar
                        if ((registroPodeGravar()))
                        {
                            // The scroll bar is disabled in Novo mode, so only an edit to an
                            // existing record is saved at this point.
                            registroGravar();
                        }
                        else
                        {
                            e.NewValue = e.OldValue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gives the same save prompt on close: a failed validation cancels the close, and
        /// answering No closes and discards the edits.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if ((editor.ExisteAlterado()))
            {
                DialogResult resposta = MessageBox.Show("O registro atual foi alterado. Deseja gravá-lo?", "MDF-e", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if ((resposta == DialogResult.Yes))
                {
                    if ((registroPodeGravar()))
                    {
                        registroGravar();
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }
            base.OnClosing(e);
        }
        /// <summary>
        /// Libera da memória os recursos alocados
        /// </summary>
        /// <param name="disposing">Se os recursos administrados devem ser liberados</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer's component container, and only when called through
            // Dispose rather than a finalizer.
            if ((disposing && (components != null)))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private Label label10;
        private Label label9;
        private Label label8;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label2;
        private Label label4;
        /// <summary>
        /// registroPodeGravar requires the Value of each numeric editor to be above zero, and
        /// registroEditar fills them through EditValue.
        /// </summary>
        private InteiroEdit textCapacidadeM3;
        private Controls.ComboEdit comboTipoPropriedade;
        private Controls.ComboEdit comboEstado;
        private Controls.ComboEdit comboTipoCarroceria;
        private Controls.ComboEdit comboTipoRodado;
        private Controls.ComboEdit comboTipoVeiculo;
        private InteiroEdit textCapacidadeKg;
        private InteiroEdit textTara;
        /// <summary>
        /// Método utilizado pelo designer para inicializar os componentes da janela
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCadVeiculo));
            this.scrollRegistros = new System.Windows.Forms.HScrollBar();
            this.labelStatus = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textPlaca = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textRenavan = new Garlavel.Controls.InteiroEdit();
            this.panelTab1 = new System.Windows.Forms.Panel();
            this.comboTipoPropriedade = new Garlavel.Controls.ComboEdit();
            this.comboEstado = new Garlavel.Controls.ComboEdit();
            this.comboTipoCarroceria = new Garlavel.Controls.ComboEdit();
            this.comboTipoRodado = new Garlavel.Controls.ComboEdit();
            this.comboTipoVeiculo = new Garlavel.Controls.ComboEdit();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textCapacidadeKg = new Garlavel.Controls.InteiroEdit();
            this.textTara = new Garlavel.Controls.InteiroEdit();
            this.textCapacidadeM3 = new Garlavel.Controls.InteiroEdit();
            this.axCommandBars = new AxXtremeCommandBars.AxCommandBars();
            this.axTabControl = new AxXtremeSuiteControls.AxTabControl();
            this.panelTab1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axCommandBars)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axTabControl)).BeginInit();
            this.SuspendLayout();
            // 
            // scrollRegistros
            // 
            this.scrollRegistros.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.scrollRegistros.LargeChange = 1;
            this.scrollRegistros.Location = new System.Drawing.Point(116, 346);
            this.scrollRegistros.Name = "scrollRegistros";
            this.scrollRegistros.Size = new System.Drawing.Size(417, 17);
            this.scrollRegistros.TabIndex = 5;
            this.scrollRegistros.TabStop = true;
            this.scrollRegistros.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollRegistros_Scroll);
            this.scrollRegistros.ValueChanged += new System.EventHandler(this.scrollRegistros_ValueChanged);
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelStatus.BackColor = System.Drawing.Color.White;
            this.labelStatus.Location = new System.Drawing.Point(3, 346);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(110, 17);
            this.labelStatus.TabIndex = 3;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 20);
            this.label1.TabIndex = 3;
            this.label1.Text = "Placa";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textPlaca
            // 
            this.textPlaca.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textPlaca.Location = new System.Drawing.Point(127, 9);
            this.textPlaca.MaxLength = 9;
            this.textPlaca.Name = "textPlaca";
            this.textPlaca.Size = new System.Drawing.Size(121, 20);
            this.textPlaca.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(3, 35);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(119, 20);
            this.label3.TabIndex = 3;
            this.label3.Text = "RENAVAN";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textRenavan
            // 
            this.textRenavan.DataField = null;
            this.textRenavan.EditValue = null;
            this.textRenavan.Location = new System.Drawing.Point(127, 35);
            this.textRenavan.MaxLength = 15;
            this.textRenavan.Name = "textRenavan";
            this.textRenavan.Size = new System.Drawing.Size(121, 20);
            this.textRenavan.TabIndex = 1;
            this.textRenavan.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textRenavan.Value = 0;
            // 
            // panelTab1
            // 
            this.panelTab1.Controls.Add(this.comboTipoPropriedade);
            this.panelTab1.Controls.Add(this.comboEstado);
            this.panelTab1.Controls.Add(this.comboTipoCarroceria);
            this.panelTab1.Controls.Add(this.comboTipoRodado);
            this.panelTab1.Controls.Add(this.comboTipoVeiculo);
            this.panelTab1.Controls.Add(this.label10);
            this.panelTab1.Controls.Add(this.label9);
            this.panelTab1.Controls.Add(this.label8);
            this.panelTab1.Controls.Add(this.label7);
            this.panelTab1.Controls.Add(this.label6);
            this.panelTab1.Controls.Add(this.label1);
            this.panelTab1.Controls.Add(this.label5);
            this.panelTab1.Controls.Add(this.label4);
            this.panelTab1.Controls.Add(this.label2);
            this.panelTab1.Controls.Add(this.label3);
            this.panelTab1.Controls.Add(this.textCapacidadeKg);
            this.panelTab1.Controls.Add(this.textTara);
            this.panelTab1.Controls.Add(this.textCapacidadeM3);
            this.panelTab1.Controls.Add(this.textRenavan);
            this.panelTab1.Controls.Add(this.textPlaca);
            this.panelTab1.Location = new System.Drawing.Point(12, 128);
            this.panelTab1.Name = "panelTab1";
            this.panelTab1.Size = new System.Drawing.Size(511, 170);
            this.panelTab1.TabIndex = 0;
            // 
            // comboTipoPropriedade
            // 
            this.comboTipoPropriedade.DataField = null;
            this.comboTipoPropriedade.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTipoPropriedade.FormattingEnabled = true;
            this.comboTipoPropriedade.Location = new System.Drawing.Point(378, 113);
            this.comboTipoPropriedade.Name = "comboTipoPropriedade";
            this.comboTipoPropriedade.Size = new System.Drawing.Size(121, 21);
            this.comboTipoPropriedade.TabIndex = 9;
            // 
            // comboEstado
            // 
            this.comboEstado.DataField = null;
            this.comboEstado.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboEstado.FormattingEnabled = true;
            this.comboEstado.Location = new System.Drawing.Point(378, 9);
            this.comboEstado.Name = "comboEstado";
            this.comboEstado.Size = new System.Drawing.Size(121, 21);
            this.comboEstado.TabIndex = 5;
            // 
            // comboTipoCarroceria
            // 
            this.comboTipoCarroceria.DataField = null;
            this.comboTipoCarroceria.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTipoCarroceria.FormattingEnabled = true;
            this.comboTipoCarroceria.Location = new System.Drawing.Point(378, 87);
            this.comboTipoCarroceria.Name = "comboTipoCarroceria";
            this.comboTipoCarroceria.Size = new System.Drawing.Size(121, 21);
            this.comboTipoCarroceria.TabIndex = 8;
            // 
            // comboTipoRodado
            // 
            this.comboTipoRodado.DataField = null;
            this.comboTipoRodado.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTipoRodado.FormattingEnabled = true;
            this.comboTipoRodado.Location = new System.Drawing.Point(127, 113);
            this.comboTipoRodado.Name = "comboTipoRodado";
            this.comboTipoRodado.Size = new System.Drawing.Size(121, 21);
            this.comboTipoRodado.TabIndex = 4;
            // 
            // comboTipoVeiculo
            // 
            this.comboTipoVeiculo.DataField = null;
            this.comboTipoVeiculo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTipoVeiculo.FormattingEnabled = true;
            this.comboTipoVeiculo.Location = new System.Drawing.Point(127, 87);
            this.comboTipoVeiculo.Name = "comboTipoVeiculo";
            this.comboTipoVeiculo.Size = new System.Drawing.Size(121, 21);
            this.comboTipoVeiculo.TabIndex = 3;
            // 
            // label10
            // 
            this.label10.BackColor = System.Drawing.Color.White;
            this.label10.Location = new System.Drawing.Point(254, 113);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(118, 20);
            this.label10.TabIndex = 3;
            this.label10.Text = "Tipo de Propriedade";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.White;
            this.label9.Location = new System.Drawing.Point(254, 87);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(118, 20);
            this.label9.TabIndex = 3;
            this.label9.Text = "Tipo de Carroceria";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.White;
            this.label8.Location = new System.Drawing.Point(254, 61);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(118, 20);
            this.label8.TabIndex = 3;
            this.label8.Text = "Tara (Kg)";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.White;
            this.label7.Location = new System.Drawing.Point(254, 35);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(118, 20);
            this.label7.TabIndex = 3;
            this.label7.Text = "Capacidade (Kg)";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(254, 9);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(118, 20);
            this.label6.TabIndex = 3;
            this.label6.Text = "UF do Veídulo";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(3, 113);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(119, 20);
            this.label5.TabIndex = 3;
            this.label5.Text = "Tipo de Rodado";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(4, 87);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(119, 20);
            this.label4.TabIndex = 3;
            this.label4.Text = "Tipo de Veículo";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(4, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(119, 20);
            this.label2.TabIndex = 3;
            this.label2.Text = "Capacidade (M³)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textCapacidadeKg
            // 
            this.textCapacidadeKg.DataField = null;
            this.textCapacidadeKg.EditValue = null;
            this.textCapacidadeKg.Location = new System.Drawing.Point(378, 35);
            this.textCapacidadeKg.MaxLength = 6;
            this.textCapacidadeKg.Name = "textCapacidadeKg";
            this.textCapacidadeKg.Size = new System.Drawing.Size(120, 20);
            this.textCapacidadeKg.TabIndex = 6;
            this.textCapacidadeKg.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textCapacidadeKg.Value = 0;
            // 
            // textTara
            // 
            this.textTara.DataField = null;
            this.textTara.EditValue = null;
            this.textTara.Location = new System.Drawing.Point(378, 61);
            this.textTara.MaxLength = 6;
            this.textTara.Name = "textTara";
            this.textTara.Size = new System.Drawing.Size(120, 20);
            this.textTara.TabIndex = 7;
            this.textTara.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textTara.Value = 0;
            // 
            // textCapacidadeM3
            // 
            this.textCapacidadeM3.DataField = null;
            this.textCapacidadeM3.EditValue = null;
            this.textCapacidadeM3.Location = new System.Drawing.Point(128, 61);
            this.textCapacidadeM3.MaxLength = 6;
            this.textCapacidadeM3.Name = "textCapacidadeM3";
            this.textCapacidadeM3.Size = new System.Drawing.Size(120, 20);
            this.textCapacidadeM3.TabIndex = 2;
            this.textCapacidadeM3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textCapacidadeM3.Value = 0;
            // 
            // axCommandBars
            // 
            this.axCommandBars.Enabled = true;
            this.axCommandBars.Location = new System.Drawing.Point(451, 4);
            this.axCommandBars.Name = "axCommandBars";
            this.axCommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCommandBars.OcxState")));
            this.axCommandBars.Size = new System.Drawing.Size(24, 24);
            this.axCommandBars.TabIndex = 6;
            // 
            // axTabControl
            // 
            this.axTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.axTabControl.Location = new System.Drawing.Point(3, 41);
            this.axTabControl.Name = "axTabControl";
            this.axTabControl.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axTabControl.OcxState")));
            this.axTabControl.Size = new System.Drawing.Size(531, 304);
            this.axTabControl.TabIndex = 7;
            // 
            // FormCadVeiculo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(535, 365);
            this.Controls.Add(this.axCommandBars);
            this.Controls.Add(this.panelTab1);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.scrollRegistros);
            this.Controls.Add(this.axTabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCadVeiculo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Veículos";
            this.panelTab1.ResumeLayout(false);
            this.panelTab1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axCommandBars)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axTabControl)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
