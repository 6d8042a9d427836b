// Stand-in for the Codejock ActiveX control suite (Xtreme CommandBars), which needs COM and is not available
// under Mono. Written from the program's calls: controls, their collections and plain command bars.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AxXtremeCommandBars;

namespace XtremeCommandBars
{
    /// <summary>
    /// Um controle de uma barra (botão, rótulo, menu, página). Guarda o estado e o repassa ao visual do
    /// Windows Forms que o desenha (ToolStripItem ou Control), quando já existe.
    /// </summary>
    public class CommandBarControl
    {
        private string caption = "", tooltip = "", descricao = "";
        private bool enabled = true, visible = true, marcado, grupo;
        private int largura;

        internal CommandBarControl(AxCommandBars dono, XTPControlType tipo, string classe)
        {
            Dono = dono;
            Tipo = tipo;
            Classe = classe;
        }

        internal readonly AxCommandBars Dono;
        internal readonly XTPControlType Tipo;
        /// <summary>Nome da classe Codejock (CreateCommandBarControl) ou null.</summary>
        internal readonly string Classe;
        /// <summary>ToolStripItem ou Control que desenha o controle; null enquanto não montado.</summary>
        internal object Visual;
        /// <summary>Separador antes do item (BeginGroup).</summary>
        internal ToolStripSeparator Separador;
        /// <summary>Chamado quando a largura muda (grupos da faixa de opções).</summary>
        internal Action Reorganizar;

        /// <summary>Identificador do comando (o que Execute informa).</summary>
        public int Id { get; set; }
        /// <summary>Ícone; 0 usa o do Id.</summary>
        public int IconId { get => icone; set { icone = value; Aplicar(); } }
        private int icone;
        /// <summary>Texto (ou marcação, nos rótulos de marcação).</summary>
        public string Caption { get => caption; set { caption = value ?? ""; Aplicar(); } }
        /// <summary>Dica.</summary>
        public string TooltipText { get => tooltip; set { tooltip = value ?? ""; Aplicar(); } }
        /// <summary>Descrição (dica longa).</summary>
        public string DescriptionText { get => descricao; set { descricao = value ?? ""; Aplicar(); } }
        /// <summary>Habilitado.</summary>
        public bool Enabled { get => enabled; set { enabled = value; Aplicar(); } }
        /// <summary>Visível.</summary>
        public bool Visible { get => visible; set { visible = value; Aplicar(); } }
        /// <summary>Marcado (botão pressionado).</summary>
        public bool Checked { get => marcado; set { marcado = value; Aplicar(); } }
        /// <summary>Começa um grupo: separador antes.</summary>
        public bool BeginGroup { get => grupo; set { grupo = value; Aplicar(); } }
        /// <summary>Item padrão (desenhado em negrito).</summary>
        public bool DefaultItem { get; set; }
        /// <summary>Estilo de desenho.</summary>
        public XTPButtonStyle Style { get => estilo; set { estilo = value; Aplicar(); } }
        private XTPButtonStyle estilo;
        /// <summary>Largura fixa; 0 = conforme o texto.</summary>
        public int Width { get => largura; set { largura = value; Reorganizar?.Invoke(); } }

        /// <summary>Texto da dica: a dica, ou a descrição.</summary>
        internal string Dica => tooltip != "" ? tooltip : descricao;

        /// <summary>Repassa o estado ao visual.</summary>
        internal void Aplicar()
        {
            if (Separador != null)
            {
                Separador.Visible = grupo && visible;
            }
            if (Visual is ToolStripItem item)
            {
                item.Text = caption;
                item.ToolTipText = Dica;
                item.Enabled = enabled;
                item.Visible = visible;
                item.Image = Dono.Icone(icone != 0 ? icone : Id);
                item.DisplayStyle = item.Image != null && estilo == XTPButtonStyle.xtpButtonAutomatic
                    ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
                if (item is ToolStripButton botao)
                {
                    botao.Checked = marcado;
                }
                else if (item is ToolStripMenuItem menu)
                {
                    menu.Checked = marcado;
                }
            }
            else if (Visual is Control controle)
            {
                controle.Text = caption;
                controle.Enabled = enabled;
                controle.Visible = visible;
                Dono.Dicas?.SetToolTip(controle, (caption.Replace("&", "") + "\n" + Dica).Trim());
            }
        }
    }

    /// <summary>Controle que abre uma barra (menu suspenso ou página).</summary>
    public class CommandBarPopup : CommandBarControl
    {
        private CommandBar barra;

        internal CommandBarPopup(AxCommandBars dono, XTPControlType tipo) : base(dono, tipo, null)
        {
        }

        /// <summary>A barra aberta pelo controle; os itens dela viram itens do menu suspenso.</summary>
        public CommandBar CommandBar
        {
            get => barra ?? (barra = new CommandBar(Dono, null)
            {
                AoAdicionar = c =>
                {
                    if (Visual is ToolStripDropDownItem suspenso)
                    {
                        Dono.CriarItem(suspenso.DropDownItems, -1, c, true);
                    }
                }
            });
            set => barra = value;
        }
    }

    /// <summary>Lista de controles de uma barra.</summary>
    public class CommandBarControls
    {
        private readonly AxCommandBars dono;
        private readonly Action<CommandBarControl> aoAdicionar;
        internal readonly List<CommandBarControl> Lista = new List<CommandBarControl>();

        internal CommandBarControls(AxCommandBars dono, Action<CommandBarControl> aoAdicionar)
        {
            this.dono = dono;
            this.aoAdicionar = aoAdicionar;
        }

        /// <summary>Cria e acrescenta um controle; tipos popup dão um <see cref="CommandBarPopup"/>.</summary>
        /// <param name="type">Tipo.</param>
        /// <param name="id">Identificador.</param>
        /// <param name="caption">Texto.</param>
        /// <param name="before">Ignorado: o programa sempre acrescenta no fim.</param>
        /// <param name="temporary">Ignorado.</param>
        public CommandBarControl Add(XTPControlType type, int id, string caption, object before, object temporary)
        {
            CommandBarControl controle = type == XTPControlType.xtpControlPopup || type == XTPControlType.xtpControlButtonPopup
                ? new CommandBarPopup(dono, type)
                : new CommandBarControl(dono, type, null);
            controle.Id = id;
            controle.Caption = caption;
            return AddControl(controle, before);
        }

        /// <summary>Acrescenta um controle já criado (CreateCommandBarControl).</summary>
        /// <param name="control">Controle.</param>
        /// <param name="before">Ignorado.</param>
        public CommandBarControl AddControl(CommandBarControl control, object before)
        {
            Lista.Add(control);
            dono.Registrar(control);
            aoAdicionar?.Invoke(control);
            return control;
        }
    }

    /// <summary>Uma barra de comandos: barra de ferramentas, menu suspenso ou página do menu do sistema.</summary>
    public class CommandBar
    {
        private bool alca = true;

        internal CommandBar(AxCommandBars dono, string classe)
        {
            Dono = dono;
            Classe = classe;
            Controls = new CommandBarControls(dono, c => AoAdicionar?.Invoke(c));
        }

        internal readonly AxCommandBars Dono;
        internal readonly string Classe;
        /// <summary>Monta o visual de cada controle acrescentado.</summary>
        internal Action<CommandBarControl> AoAdicionar;
        internal int TamanhoIcone = 16;
        /// <summary>Visual da barra (ToolStrip ou Panel), quando ela fica no formulário.</summary>
        internal Control Visual;

        /// <summary>Controles da barra.</summary>
        public CommandBarControls Controls { get; }
        /// <summary>Largura (páginas do menu do sistema).</summary>
        public int Width { get; set; }
        /// <summary>Mostra a alça de arrastar.</summary>
        public bool ShowGripper
        {
            get => alca;
            set
            {
                alca = value;
                if (Visual is ToolStrip faixa)
                {
                    faixa.GripStyle = value ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
                }
            }
        }

        /// <summary>Tamanho dos ícones; define a altura das linhas do menu.</summary>
        public void SetIconSize(int width, int height)
        {
            TamanhoIcone = height;
        }

        /// <summary>Encaixe: as barras daqui já ocupam toda a largura.</summary>
        public void EnableDocking(XTPToolBarFlags flags)
        {
        }
    }
}
