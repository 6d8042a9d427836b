// Stands in for the Codejock ActiveX control suite (Xtreme CommandBars: enums, controls, control lists and
// command bars), which needs COM and cannot run under Mono. Written from the program's calls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AxXtremeCommandBars;

namespace XtremeCommandBars
{
    /// <summary>Tipos de controle de uma barra de comandos.</summary>
    public enum XTPControlType
    {
        /// <summary>Botão comum.</summary>
        xtpControlButton = 1,
        /// <summary>Menu suspenso.</summary>
        xtpControlPopup = 2,
        /// <summary>Botão com menu suspenso ou página.</summary>
        xtpControlButtonPopup = 3,
        /// <summary>Rótulo (texto sem clique).</summary>
        xtpControlLabel = 8
    }

    /// <summary>Posição de uma barra no formulário.</summary>
    public enum XTPBarPosition
    {
        /// <summary>No alto.</summary>
        xtpBarTop = 0,
        /// <summary>Embaixo.</summary>
        xtpBarBottom = 1
    }

    /// <summary>Opções de encaixe de uma barra.</summary>
    public enum XTPToolBarFlags
    {
        /// <summary>A barra ocupa toda a largura.</summary>
        xtpFlagStretched = 256
    }

    /// <summary>Quais controles atendem às teclas de acesso (Alt).</summary>
    public enum XTPKeyboardCuesUse
    {
        /// <summary>Nenhum.</summary>
        xtpKeyboardCuesUseNone = 0,
        /// <summary>Todos.</summary>
        xtpKeyboardCuesUseAll = 3
    }

    /// <summary>Quando sublinhar as teclas de acesso.</summary>
    public enum XTPKeyboardCuesShow
    {
        /// <summary>Como o sistema.</summary>
        xtpKeyboardCuesShowWindowsDefault = 0,
        /// <summary>Nunca.</summary>
        xtpKeyboardCuesShowNever = 3
    }

    /// <summary>Estilo de desenho de um controle.</summary>
    public enum XTPButtonStyle
    {
        /// <summary>Conforme a barra.</summary>
        xtpButtonAutomatic = 0,
        /// <summary>Só o texto, como título.</summary>
        xtpButtonCaption = 1,
        /// <summary>Ícone e texto.</summary>
        xtpButtonIconAndCaption = 3
    }

    /// <summary>Estilo das dicas (tooltips).</summary>
    public enum XTPToolTipStyle
    {
        /// <summary>Padrão.</summary>
        xtpToolTipStandard = 0,
        /// <summary>Office 2013.</summary>
        xtpToolTipOffice2013 = 12
    }

    /// <summary>Tema visual das barras.</summary>
    public enum XTPVisualTheme
    {
        /// <summary>Cores do sistema.</summary>
        xtpThemeOffice2000 = 0,
        /// <summary>Office 2013: faixa branca, destaque azul.</summary>
        xtpThemeOffice2013 = 23
    }

    /// <summary>
    /// Controle de uma barra (botão, rótulo, menu, página). Guarda o estado e o repassa ao visual do Windows
    /// Forms que o desenha (ToolStripItem ou Control), quando já existe.
    /// </summary>
    public class CommandBarControl
    {
        private string caption = "", tooltip = "", descricao = "";
        private bool enabled = true, visible = true, marcado, grupo;
        private int largura, icone;
        private XTPButtonStyle estilo;
        internal readonly AxCommandBars Dono;
        internal readonly XTPControlType Tipo;
        internal readonly string Classe;
        internal object Visual;
        internal ToolStripSeparator Separador;
        internal Action Reorganizar;

        internal CommandBarControl(AxCommandBars dono, XTPControlType tipo, string classe)
        {
            Dono = dono;
            Tipo = tipo;
            Classe = classe;
        }

        /// <summary>Id do comando (o que Execute informa).</summary>
        public int Id { get; set; }
        /// <summary>Texto (nos rótulos de marcação, a marcação).</summary>
        public string Caption { get => caption; set { caption = value ?? ""; Aplicar(); } }
        /// <summary>Dica.</summary>
        public string TooltipText { get => tooltip; set { tooltip = value ?? ""; Aplicar(); } }
        /// <summary>Descrição (dica longa).</summary>
        public string DescriptionText { get => descricao; set { descricao = value ?? ""; Aplicar(); } }
        /// <summary>Habilitado.</summary>
        public bool Enabled { get => enabled; set { enabled = value; Aplicar(); } }
        /// <summary>Visível.</summary>
        public bool Visible { get => visible; set { visible = value; Aplicar(); } }
        /// <summary>Marcado (pressionado).</summary>
        public bool Checked { get => marcado; set { marcado = value; Aplicar(); } }
        /// <summary>Começa um grupo (separador antes).</summary>
        public bool BeginGroup { get => grupo; set { grupo = value; Aplicar(); } }
        /// <summary>Item padrão (título, em negrito).</summary>
        public bool DefaultItem { get; set; }
        /// <summary>Estilo de desenho.</summary>
        public XTPButtonStyle Style { get => estilo; set { estilo = value; Aplicar(); } }
        /// <summary>Ícone; 0 = o do Id.</summary>
        public int IconId { get => icone; set { icone = value; Aplicar(); } }
        /// <summary>Largura fixa; 0 = pelo texto.</summary>
        public int Width { get => largura; set { largura = value; Reorganizar?.Invoke(); } }

        internal string Dica => tooltip != "" ? tooltip : descricao;
        internal System.Drawing.Image Imagem => Dono.Icone(icone != 0 ? icone : Id);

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
                item.Image = Imagem;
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

        /// <summary>A barra que o controle abre; seus controles viram itens do menu suspenso.</summary>
        public CommandBar CommandBar
        {
            get => barra ?? (barra = new CommandBar(Dono)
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

        /// <summary>Cria e acrescenta um controle (tipos popup dão <see cref="CommandBarPopup"/>). before e
        /// temporary são ignorados: o programa sempre acrescenta no fim.</summary>
        public CommandBarControl Add(XTPControlType type, int id, string caption, object before, object temporary)
        {
            var controle = type == XTPControlType.xtpControlPopup || type == XTPControlType.xtpControlButtonPopup
                ? new CommandBarPopup(dono, type) : new CommandBarControl(dono, type, null);
            controle.Id = id;
            controle.Caption = caption;
            return AddControl(controle, before);
        }

        /// <summary>Acrescenta um controle já criado (before é ignorado).</summary>
        public CommandBarControl AddControl(CommandBarControl control, object before)
        {
            Lista.Add(control);
            dono.Registrar(control);
            aoAdicionar?.Invoke(control);
            return control;
        }
    }

    /// <summary>Barra de comandos: barra de ferramentas, menu suspenso ou página do menu do sistema.</summary>
    public class CommandBar
    {
        private bool alca = true;
        internal readonly AxCommandBars Dono;
        internal Action<CommandBarControl> AoAdicionar;
        internal int TamanhoIcone = 16;
        internal Control Visual;

        internal CommandBar(AxCommandBars dono)
        {
            Dono = dono;
            Controls = new CommandBarControls(dono, c => AoAdicionar?.Invoke(c));
        }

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

        /// <summary>Tamanho dos ícones; dá a altura das linhas do menu.</summary>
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
