// Stands in for the Codejock ActiveX control suite (AxXtremeCommandBars.AxCommandBars), which needs COM and
// cannot run under Mono. Written from the program's calls: the bars are Windows Forms strips and panels
// docked on the form the control is attached to.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using XtremeCommandBars;
using StatusBar = XtremeCommandBars.StatusBar;

namespace AxXtremeCommandBars
{
    /// <summary>Dados do evento Execute.</summary>
    public class _DCommandBarsEvents_ExecuteEvent
    {
        /// <summary>O controle acionado.</summary>
        public CommandBarControl control;

        /// <summary>Cria os dados.</summary>
        public _DCommandBarsEvents_ExecuteEvent(CommandBarControl control)
        {
            this.control = control;
        }
    }

    /// <summary>Dados do evento PaneClick.</summary>
    public class _DCommandBarsEvents_PaneClickEvent
    {
        /// <summary>O painel clicado.</summary>
        public StatusBarPane pane;

        /// <summary>Cria os dados.</summary>
        public _DCommandBarsEvents_PaneClickEvent(StatusBarPane pane)
        {
            this.pane = pane;
        }
    }

    /// <summary>Dados do evento ResizeClient: a área cliente do formulário que as barras deixam livre.</summary>
    public class _DCommandBarsEvents_ResizeClientEvent
    {
        /// <summary>Limites da área livre.</summary>
        public int left, top, right, bottom;

        /// <summary>Cria os dados.</summary>
        public _DCommandBarsEvents_ResizeClientEvent(int left, int top, int right, int bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }

    /// <summary>Trata Execute.</summary>
    public delegate void _DCommandBarsEvents_ExecuteEventHandler(object sender, _DCommandBarsEvents_ExecuteEvent e);
    /// <summary>Trata PaneClick.</summary>
    public delegate void _DCommandBarsEvents_PaneClickEventHandler(object sender, _DCommandBarsEvents_PaneClickEvent e);
    /// <summary>Trata ResizeClient.</summary>
    public delegate void _DCommandBarsEvents_ResizeClientEventHandler(object sender, _DCommandBarsEvents_ResizeClientEvent e);

    /// <summary>
    /// Barras de comando de um formulário: faixa de opções, barras de ferramentas, barra de aviso, abas das
    /// janelas MDI e barra de status. O controle fica oculto; as barras vão para o formulário anexado.
    /// </summary>
    public class AxCommandBars : Control, ISupportInitialize
    {
        /// <summary>Barra no formulário: ordem (0 faixa, 1 aviso, 2 abas, 3 ferramentas, 4 status) e visibilidade pedida.</summary>
        private class Barra
        {
            internal Control Controle;
            internal int Ordem;
            internal bool Visivel;
        }

        private readonly List<Barra> barras = new List<Barra>();
        private readonly List<CommandBarControl> registro = new List<CommandBarControl>();
        private readonly List<Form> filhos = new List<Form>();
        private Form hospedeiro;
        private RibbonBar ribbon;
        private StatusBar status;
        private MessageBar mensagem;
        private MdiClient mdi;
        private ToolStrip abasMdi;
        private XTPVisualTheme tema;
        private bool avisando, mostrarAbas;

        /// <summary>Cria o controle (oculto).</summary>
        public AxCommandBars()
        {
            Visible = false;
        }

        /// <summary>Estado do ActiveX no designer (perdido; aceita null).</summary>
        public AxHost.State OcxState { get; set; }
        /// <summary>Opções.</summary>
        public CommandBarsOptions Options { get; } = new CommandBarsOptions();
        /// <summary>Contexto das dicas; null até AttachToWindow.</summary>
        public ToolTipContext ToolTipContext { get; private set; }
        /// <summary>Imagens dos ícones (chave = id).</summary>
        public ImageList Icons { get; set; }
        /// <summary>Barra de status (criada oculta no primeiro uso).</summary>
        public StatusBar StatusBar => status ?? (status = new StatusBar(this));
        /// <summary>Barra de aviso (criada oculta no primeiro uso).</summary>
        public MessageBar MessageBar => mensagem ?? (mensagem = new MessageBar(this));

        /// <summary>Tema visual.</summary>
        public XTPVisualTheme VisualTheme { get => tema; set { tema = value; AplicarTema(); } }

        /// <summary>Um controle clicável foi acionado.</summary>
        public event _DCommandBarsEvents_ExecuteEventHandler Execute;
        /// <summary>Um painel clicável da barra de status foi clicado.</summary>
        public event _DCommandBarsEvents_PaneClickEventHandler PaneClick;
        /// <summary>A área livre mudou: no leiaute do formulário e logo após AttachToWindow.</summary>
        public event _DCommandBarsEvents_ResizeClientEventHandler ResizeClient;

        internal ToolTip Dicas { get; private set; }
        internal Color Destaque => tema == XTPVisualTheme.xtpThemeOffice2013 ? Color.FromArgb(43, 87, 154) : SystemColors.Highlight;
        internal Color Fundo => tema == XTPVisualTheme.xtpThemeOffice2013 ? Color.White : SystemColors.Control;

        /// <summary>Início da inicialização do designer.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Fim da inicialização do designer.</summary>
        public void EndInit()
        {
        }

        /// <summary>Põe as barras no formulário da janela dada e avisa a área livre.</summary>
        public void AttachToWindow(int hWnd)
        {
            hospedeiro = (Form)FromHandle(new IntPtr(hWnd));
            ToolTipContext = new ToolTipContext();
            Dicas = new ToolTip();
            hospedeiro.Layout += (s, e) => AvisarArea();
            AvisarArea();
        }

        /// <summary>Cria a faixa de opções no alto.</summary>
        public RibbonBar AddRibbonBar(string name)
        {
            ribbon = new RibbonBar(this);
            AdicionarBarra(ribbon.Visual, 0, true);
            return ribbon;
        }

        /// <summary>Cria uma barra de ferramentas.</summary>
        public CommandBar Add(string name, XTPBarPosition position)
        {
            var faixa = new ToolStrip
            {
                Name = name, AutoSize = false, Height = 27, RenderMode = ToolStripRenderMode.System, ShowItemToolTips = true,
                Dock = position == XTPBarPosition.xtpBarBottom ? DockStyle.Bottom : DockStyle.Top
            };
            var barra = new CommandBar(this) { Visual = faixa };
            barra.AoAdicionar = c => CriarItem(faixa.Items, -1, c, false);
            AdicionarBarra(faixa, 3, true);
            return barra;
        }

        /// <summary>Cria uma barra solta (página do menu do sistema).</summary>
        public CommandBar CreateCommandBar(string className)
        {
            return new CommandBar(this);
        }

        /// <summary>Cria um controle especial: CXTPControlMarkupLabel, CXTPControlHyperlink, CXTPControlBitmap ou
        /// CXTPRibbonControlSystemPopupBarListCaption.</summary>
        public CommandBarControl CreateCommandBarControl(string className)
        {
            return new CommandBarControl(this, XTPControlType.xtpControlLabel, className);
        }

        /// <summary>O primeiro controle com o id, ou null.</summary>
        public CommandBarControl FindControl(int id)
        {
            return registro.Find(c => c.Id == id);
        }

        /// <summary>Indica a área MDI do formulário.</summary>
        public void SetMDIClient(int hWnd)
        {
            mdi = FromHandle(new IntPtr(hWnd)) as MdiClient;
        }

        /// <summary>Mostra as janelas MDI abertas como abas abaixo da faixa; a aba ativa a janela.</summary>
        public void ShowTabWorkspace(bool show)
        {
            mostrarAbas = show;
            if (abasMdi == null && mdi != null)
            {
                abasMdi = new ToolStrip
                {
                    AutoSize = false, Height = 26, GripStyle = ToolStripGripStyle.Hidden, RenderMode = ToolStripRenderMode.System,
                    Dock = DockStyle.Top, CanOverflow = false
                };
                AdicionarBarra(abasMdi, 2, false);
                mdi.ControlAdded += (s, e) =>
                {
                    if (e.Control is Form filho && !filhos.Contains(filho))
                    {
                        filhos.Add(filho);
                        filho.TextChanged += (s2, e2) => AtualizarAbas();
                    }
                    AtualizarAbas();
                };
                mdi.ControlRemoved += (s, e) =>
                {
                    filhos.Remove(e.Control as Form);
                    AtualizarAbas();
                };
                hospedeiro.MdiChildActivate += (s, e) => AtualizarAbas();
            }
            if (abasMdi != null)
            {
                AtualizarAbas();
            }
        }

        private void AtualizarAbas()
        {
            abasMdi.Items.Clear();
            foreach (var filho in filhos)
            {
                var aba = new ToolStripButton(filho.Text) { Checked = filho == hospedeiro.ActiveMdiChild, AutoToolTip = false };
                aba.Font = new Font(abasMdi.Font, aba.Checked ? FontStyle.Bold : FontStyle.Regular);
                aba.Click += (s, e) => filho.Activate();
                abasMdi.Items.Add(aba);
            }
            MudarVisibilidade(abasMdi, mostrarAbas && filhos.Count > 0);
        }

        internal void AdicionarBarra(Control controle, int ordem, bool visivel)
        {
            if (hospedeiro == null)
            {
                AttachToWindow(FindForm().Handle.ToInt32());
            }
            barras.Add(new Barra { Controle = controle, Ordem = ordem, Visivel = visivel });
            controle.Visible = visivel;
            hospedeiro.Controls.Add(controle);
            // O último filho encaixa primeiro (mais externo): as barras vão para o fim, a faixa por último,
            // e a área MDI (Fill) fica antes de todas.
            foreach (var b in barras.OrderByDescending(b => b.Ordem))
            {
                hospedeiro.Controls.SetChildIndex(b.Controle, hospedeiro.Controls.Count - 1);
            }
            AplicarTema();
        }

        internal bool Visivel(Control controle)
        {
            return barras.First(b => b.Controle == controle).Visivel;
        }

        internal void MudarVisibilidade(Control controle, bool visivel)
        {
            barras.First(b => b.Controle == controle).Visivel = visivel;
            controle.Visible = visivel;
            AvisarArea();
        }

        private void AvisarArea()
        {
            // Pelas alturas das barras visíveis: o evento Layout vem antes do encaixe.
            if (avisando || hospedeiro == null || hospedeiro.IsDisposed || ResizeClient == null)
            {
                return;
            }
            avisando = true;
            try
            {
                var area = hospedeiro.ClientSize;
                int topo = barras.Where(b => b.Visivel && b.Controle.Dock == DockStyle.Top).Sum(b => b.Controle.Height);
                int baixo = area.Height - barras.Where(b => b.Visivel && b.Controle.Dock == DockStyle.Bottom).Sum(b => b.Controle.Height);
                ResizeClient(this, new _DCommandBarsEvents_ResizeClientEvent(0, topo, area.Width, Math.Max(topo, baixo)));
            }
            finally
            {
                avisando = false;
            }
        }

        private void AplicarTema()
        {
            foreach (var b in barras.Where(b => b.Ordem != 1))
            {
                // No Mono, ToolStrip.BackColor esconde (new) o de Control: tem de ser definido pelo tipo ToolStrip.
                if (b.Controle is ToolStrip faixa)
                {
                    faixa.BackColor = Fundo;
                }
                else
                {
                    b.Controle.BackColor = Fundo;
                }
            }
            ribbon?.AplicarTema();
            if (status != null)
            {
                bool destaque = tema == XTPVisualTheme.xtpThemeOffice2013;
                status.Faixa.BackColor = destaque ? Destaque : SystemColors.Control;
                status.Faixa.ForeColor = destaque ? Color.White : SystemColors.ControlText;
                foreach (ToolStripStatusLabel painel in status.Faixa.Items)
                {
                    painel.LinkColor = painel.ActiveLinkColor = painel.VisitedLinkColor = status.Faixa.ForeColor;
                }
            }
        }

        internal Image Icone(int id)
        {
            return Icons != null && Icons.Images.ContainsKey(id.ToString()) ? Icons.Images[id.ToString()] : null;
        }

        internal void Registrar(CommandBarControl controle)
        {
            registro.Add(controle);
        }

        internal void DispararExecute(CommandBarControl controle)
        {
            Execute?.Invoke(this, new _DCommandBarsEvents_ExecuteEvent(controle));
        }

        internal void DispararPaneClick(StatusBarPane painel)
        {
            PaneClick?.Invoke(this, new _DCommandBarsEvents_PaneClickEvent(painel));
        }

        internal ToolStripItem CriarItem(ToolStripItemCollection itens, int posicao, CommandBarControl c, bool emMenu)
        {
            ToolStripItem item;
            if (c is CommandBarPopup)
            {
                item = emMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripDropDownButton();
            }
            else if (c.Tipo == XTPControlType.xtpControlLabel)
            {
                item = new ToolStripLabel();
            }
            else
            {
                item = emMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
                item.Click += (s, e) => DispararExecute(c);
            }
            item.AutoToolTip = false;
            c.Separador = new ToolStripSeparator();
            itens.Insert(posicao < 0 ? itens.Count : posicao, c.Separador);
            itens.Insert(itens.IndexOf(c.Separador) + 1, item);
            c.Visual = item;
            c.Aplicar();
            return item;
        }
    }
}
