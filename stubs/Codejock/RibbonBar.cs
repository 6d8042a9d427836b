// Stand-in for the Codejock ActiveX control suite (Xtreme CommandBars ribbon), which needs COM and is not
// available under Mono. Written from the program's calls: ribbon, tabs, groups, system button and its menu.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AxXtremeCommandBars;

namespace XtremeCommandBars
{
    /// <summary>
    /// Faixa de opções: uma linha com o botão do sistema, as abas e a barra de acesso rápido, e embaixo os
    /// grupos de botões da aba escolhida.
    /// </summary>
    public class RibbonBar : CommandBar
    {
        private readonly ToolStrip linha;
        private readonly Panel area;
        private readonly List<RibbonTab> abas = new List<RibbonTab>();
        private ToolStripButton botaoSistema;
        private readonly ToolStripDropDown menuSistema = new ToolStripDropDown { Padding = Padding.Empty };

        internal RibbonBar(AxCommandBars dono) : base(dono, "Ribbon")
        {
            var painel = new Panel { Dock = DockStyle.Top, Height = 120 };
            area = new Panel { Dock = DockStyle.Fill };
            linha = new ToolStrip
            {
                Dock = DockStyle.Top, AutoSize = false, Height = 26, GripStyle = ToolStripGripStyle.Hidden,
                RenderMode = ToolStripRenderMode.System, ShowItemToolTips = true, CanOverflow = false
            };
            painel.Controls.Add(area);
            painel.Controls.Add(linha);
            painel.Paint += (s, e) => e.Graphics.DrawLine(Pens.LightGray, 0, painel.Height - 1, painel.Width, painel.Height - 1);
            Visual = painel;
            // Os itens de acesso rápido ficam à direita; inseridos logo após as abas, o último fica na ponta.
            QuickAccessControls = new CommandBarControls(dono, c =>
                dono.CriarItem(linha.Items, Inicio + abas.Count, c, false).Alignment = ToolStripItemAlignment.Right);
        }

        private int Inicio => botaoSistema != null ? 1 : 0;

        /// <summary>As barras de comando donas da faixa (Options).</summary>
        public AxCommandBars CommandBars => Dono;
        /// <summary>Controles da barra de acesso rápido.</summary>
        public CommandBarControls QuickAccessControls { get; }
        /// <summary>Permite recolher a faixa (aqui ela nunca recolhe).</summary>
        public bool AllowMinimize { get; set; }
        /// <summary>Permite personalizar o acesso rápido (aqui não há personalização).</summary>
        public bool AllowQuickAccessCustomization { get; set; }

        /// <summary>Moldura no estilo do tema: a janela aqui mantém a moldura do sistema.</summary>
        public void EnableFrameTheme()
        {
        }

        /// <summary>Cria o botão do sistema, à esquerda das abas; seus controles formam o menu do sistema.</summary>
        public CommandBarPopup AddSystemButton()
        {
            var sistema = new CommandBarPopup(Dono, XTPControlType.xtpControlButtonPopup);
            botaoSistema = new ToolStripButton { AutoToolTip = false, Margin = new Padding(0, 0, 6, 0), Padding = new Padding(10, 0, 10, 0) };
            botaoSistema.Font = new Font(botaoSistema.Font, FontStyle.Bold);
            botaoSistema.Click += (s, e) => MenuSistema.Abrir(sistema, menuSistema, linha, botaoSistema);
            linha.Items.Insert(0, botaoSistema);
            sistema.Visual = botaoSistema;
            AplicarTema();
            return sistema;
        }

        /// <summary>Insere uma aba; a primeira fica selecionada.</summary>
        public RibbonTab InsertTab(int index, string caption)
        {
            var aba = new RibbonTab(Dono, caption);
            aba.Botao.Click += (s, e) => Selecionar(aba);
            abas.Insert(index, aba);
            linha.Items.Insert(Inicio + index, aba.Botao);
            area.Controls.Add(aba.Painel);
            if (abas.Count == 1)
            {
                Selecionar(aba);
            }
            return aba;
        }

        private void Selecionar(RibbonTab aba)
        {
            foreach (var a in abas)
            {
                a.Botao.Checked = a == aba;
                a.Painel.Visible = a == aba;
            }
        }

        /// <summary>Cores do tema: fundo claro, botão do sistema na cor de destaque.</summary>
        internal void AplicarTema()
        {
            Visual.BackColor = linha.BackColor = area.BackColor = Dono.Fundo;
            if (botaoSistema != null)
            {
                botaoSistema.BackColor = Dono.Destaque;
                botaoSistema.ForeColor = Color.White;
            }
        }
    }

    /// <summary>Uma aba da faixa de opções.</summary>
    public class RibbonTab
    {
        internal readonly ToolStripButton Botao;
        internal readonly Panel Painel = new Panel { Dock = DockStyle.Fill, Visible = false };

        internal readonly AxCommandBars Dono;

        internal RibbonTab(AxCommandBars dono, string caption)
        {
            Dono = dono;
            Botao = new ToolStripButton(caption) { AutoToolTip = false };
            Groups = new RibbonGroups(this);
        }

        /// <summary>Grupos da aba.</summary>
        public RibbonGroups Groups { get; }

        /// <summary>Põe os grupos lado a lado.</summary>
        internal void Organizar()
        {
            int x = 2;
            foreach (var grupo in Groups.Lista)
            {
                grupo.Painel.Location = new Point(x, 0);
                x += grupo.Painel.Width;
            }
        }
    }

    /// <summary>Lista de grupos de uma aba.</summary>
    public class RibbonGroups
    {
        private readonly RibbonTab aba;
        internal readonly List<RibbonGroup> Lista = new List<RibbonGroup>();

        internal RibbonGroups(RibbonTab aba)
        {
            this.aba = aba;
        }

        /// <summary>Acrescenta um grupo com o título dado.</summary>
        public RibbonGroup AddGroup(string caption, int id)
        {
            var grupo = new RibbonGroup(aba, caption);
            Lista.Add(grupo);
            aba.Painel.Controls.Add(grupo.Painel);
            aba.Organizar();
            return grupo;
        }
    }

    /// <summary>Um grupo de botões grandes com o título embaixo.</summary>
    public class RibbonGroup
    {
        private readonly RibbonTab aba;
        private readonly Label titulo;
        private readonly CommandBarControls controles;
        internal readonly Panel Painel = new Panel { Height = 92 };

        internal RibbonGroup(RibbonTab aba, string caption)
        {
            this.aba = aba;
            titulo = new Label { Text = caption, Dock = DockStyle.Bottom, Height = 18, TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.DimGray };
            Painel.Controls.Add(titulo);
            controles = new CommandBarControls(aba.Dono, CriarBotao);
            Painel.Paint += (s, e) => e.Graphics.DrawLine(Pens.LightGray, Painel.Width - 1, 4, Painel.Width - 1, Painel.Height - 6);
            Organizar();
        }

        /// <summary>Acrescenta um botão grande ao grupo.</summary>
        /// <param name="type">Tipo.</param>
        /// <param name="id">Identificador.</param>
        /// <param name="caption">Texto.</param>
        /// <param name="before">Ignorado.</param>
        /// <param name="temporary">Ignorado.</param>
        public CommandBarControl Add(XTPControlType type, int id, string caption, object before, object temporary)
        {
            return controles.Add(type, id, caption, before, temporary);
        }

        private void CriarBotao(CommandBarControl c)
        {
            var botao = new Button { FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleCenter, TextImageRelation = TextImageRelation.ImageAboveText };
            botao.FlatAppearance.BorderSize = 0;
            botao.FlatAppearance.MouseOverBackColor = Color.FromArgb(205, 230, 247);
            botao.Click += (s, e) => c.Dono.DispararExecute(c);
            botao.Image = c.Dono.Icone(c.IconId != 0 ? c.IconId : c.Id);
            c.Visual = botao;
            c.Reorganizar = Organizar;
            c.Aplicar();
            Painel.Controls.Add(botao);
            Organizar();
        }

        private void Organizar()
        {
            int x = 3;
            foreach (var c in controles.Lista)
            {
                var botao = (Control)c.Visual;
                int largura = c.Width > 0 ? c.Width : Math.Max(48, TextRenderer.MeasureText(c.Caption, botao.Font).Width + 16);
                botao.Bounds = new Rectangle(x, 3, largura, Painel.Height - titulo.Height - 5);
                x += largura + 2;
            }
            Painel.Width = Math.Max(x + 4, TextRenderer.MeasureText(titulo.Text, titulo.Font).Width + 12);
            aba.Organizar();
        }
    }

    /// <summary>
    /// Menu do botão do sistema: à esquerda os comandos; à direita a área da lista (título, imagem) ou,
    /// com o mouse sobre um item que abre uma página, essa página (rótulos, texto de marcação, link).
    /// </summary>
    internal static class MenuSistema
    {
        private const int LarguraComandos = 200;

        /// <summary>Monta o menu com o estado atual dos controles e o abre abaixo do botão.</summary>
        internal static void Abrir(CommandBarPopup sistema, ToolStripDropDown menu, ToolStrip linha, ToolStripItem botao)
        {
            var dono = sistema.Dono;
            var barra = sistema.CommandBar;
            // O menu é reaproveitado (o Mono ainda usa o menu fechado): só o conteúdo é refeito.
            foreach (var antigo in menu.Items.Cast<ToolStripItem>().ToList())
            {
                antigo.Dispose();
            }
            var raiz = new Panel { BackColor = Color.White, Font = menu.Font };
            var padrao = Pagina(dono, barra.Controls.Lista.Where(c => c.Classe != null), 300, menu);
            var paginas = new List<Panel> { padrao };
            Action<Panel> mostrar = p => paginas.ForEach(x => x.Visible = x == p);
            int altura = Math.Max(24, barra.TamanhoIcone + 8), y = 4;
            foreach (var c in barra.Controls.Lista.Where(c => c.Classe == null && c.Visible))
            {
                if (c.BeginGroup)
                {
                    raiz.Controls.Add(new Label { Bounds = new Rectangle(6, y + 2, LarguraComandos - 12, 1), BackColor = Color.LightGray });
                    y += 5;
                }
                Panel pagina = null;
                if (c is CommandBarPopup popup)
                {
                    var b = popup.CommandBar;
                    pagina = Pagina(dono, b.Controls.Lista, Math.Max(b.Width, 200), menu);
                    paginas.Add(pagina);
                }
                var item = new Label
                {
                    Text = c.Caption + (pagina != null ? "  \u25B8" : ""), Enabled = c.Enabled, TextAlign = ContentAlignment.MiddleLeft,
                    Bounds = new Rectangle(0, y, LarguraComandos, altura), Padding = new Padding(altura, 0, 0, 0),
                    Image = dono.Icone(c.IconId != 0 ? c.IconId : c.Id), ImageAlign = ContentAlignment.MiddleLeft
                };
                item.MouseEnter += (s, e) =>
                {
                    item.BackColor = Color.FromArgb(205, 230, 247);
                    mostrar(pagina ?? padrao);
                };
                item.MouseLeave += (s, e) => item.BackColor = Color.Transparent;
                item.Click += (s, e) =>
                {
                    if (pagina != null)
                    {
                        mostrar(pagina);
                        return;
                    }
                    menu.Close();
                    dono.DispararExecute(c);
                };
                raiz.Controls.Add(item);
                y += altura;
            }
            int alturaTotal = Math.Max(y + 4, paginas.Max(p => p.Height));
            foreach (var p in paginas)
            {
                p.Bounds = new Rectangle(LarguraComandos, 0, p.Width, alturaTotal);
                raiz.Controls.Add(p);
            }
            raiz.Size = new Size(LarguraComandos + paginas.Max(p => p.Width), alturaTotal);
            mostrar(padrao);
            menu.Items.Add(new ToolStripControlHost(raiz) { AutoSize = false, Size = raiz.Size, Margin = Padding.Empty, Padding = Padding.Empty });
            menu.Show(linha, new Point(botao.Bounds.Left, botao.Bounds.Bottom));
        }

        /// <summary>Desenha uma página: títulos, textos de marcação, link e imagem, um embaixo do outro.</summary>
        private static Panel Pagina(AxCommandBars dono, IEnumerable<CommandBarControl> controles, int largura, ToolStripDropDown menu)
        {
            var pagina = new Panel { Width = largura, BackColor = Color.FromArgb(246, 246, 246), Visible = false, Font = menu.Font };
            int y = 0;
            foreach (var c in controles.Where(c => c.Visible))
            {
                Control visual;
                switch (c.Classe)
                {
                    case "CXTPControlMarkupLabel":
                        foreach (var linha in Marcacao.Interpretar(c.Caption))
                        {
                            var rotulo = Rotulo(pagina, linha.Texto, linha.Negrito, linha.Cor, linha.Negrito ? 6 : 16, y + (linha.Negrito ? 5 : 1));
                            pagina.Controls.Add(rotulo);
                            y = rotulo.Bottom;
                        }
                        continue;
                    case "CXTPControlHyperlink":
                        var link = new LinkLabel { Text = c.Caption, AutoSize = true, Location = new Point(0, y + 4) };
                        dono.Dicas?.SetToolTip(link, c.TooltipText);
                        link.LinkClicked += (s, e) => Abrir(c.TooltipText, menu);
                        visual = link;
                        break;
                    case "CXTPControlBitmap":
                        var imagem = dono.Icone(c.Id);
                        if (imagem == null)
                        {
                            continue;
                        }
                        visual = new PictureBox { Image = imagem, Size = imagem.Size, Location = new Point(8, y + 4) };
                        break;
                    default:
                        bool titulo = c.Style == XTPButtonStyle.xtpButtonCaption || c.DefaultItem || c.Classe != null;
                        visual = Rotulo(pagina, c.Caption, titulo, SystemColors.ControlText, 6, y + 4);
                        if (titulo)
                        {
                            visual.Height += 4;
                            visual.Paint += (s, e) => e.Graphics.DrawLine(Pens.Silver, 0, ((Control)s).Height - 1, largura, ((Control)s).Height - 1);
                        }
                        break;
                }
                pagina.Controls.Add(visual);
                y = visual.Bottom + 2;
            }
            pagina.Height = y + 6;
            return pagina;
        }

        private static Label Rotulo(Panel pagina, string texto, bool negrito, Color cor, int x, int y)
        {
            var rotulo = new Label
            {
                UseMnemonic = false, Text = texto, ForeColor = cor, BackColor = Color.Transparent,
                Font = negrito ? new Font(pagina.Font, FontStyle.Bold) : pagina.Font
            };
            int largura = pagina.Width - x - 8;
            int altura = texto.Length == 0 ? 4 : TextRenderer.MeasureText(texto, rotulo.Font, new Size(largura, 0), TextFormatFlags.WordBreak).Height;
            rotulo.Bounds = new Rectangle(x, y, largura, altura);
            return rotulo;
        }

        private static void Abrir(string endereco, ToolStripDropDown menu)
        {
            menu.Close();
            try
            {
                Process.Start(endereco.StartsWith("http") ? endereco : "http://" + endereco);
            }
            catch (Exception)
            {
                // Sem navegador na máquina: o link não abre.
            }
        }
    }
}
