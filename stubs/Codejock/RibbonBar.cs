// Stands in for the Codejock ActiveX control suite (Xtreme CommandBars ribbon), which needs COM and cannot run
// under Mono. Written from the program's calls: ribbon, tabs, groups, system button and its menu.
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
    /// Faixa de opções: uma linha com o botão do sistema, as abas e o acesso rápido (à direita), e embaixo os
    /// grupos de botões da aba escolhida.
    /// </summary>
    public class RibbonBar : CommandBar
    {
        private readonly ToolStrip linha = new ToolStrip
        {
            Dock = DockStyle.Top, AutoSize = false, Height = 26, GripStyle = ToolStripGripStyle.Hidden,
            RenderMode = ToolStripRenderMode.System, ShowItemToolTips = true, CanOverflow = false
        };
        private readonly Panel area = new Panel { Dock = DockStyle.Fill };
        private readonly List<RibbonTab> abas = new List<RibbonTab>();
        private readonly ToolStripDropDown menu = new ToolStripDropDown { Padding = Padding.Empty };
        private ToolStripButton botaoSistema;

        internal RibbonBar(AxCommandBars dono) : base(dono)
        {
            Visual = new Panel { Dock = DockStyle.Top, Height = 118 };
            Visual.Controls.Add(area);
            Visual.Controls.Add(linha);
            // Inseridos logo após as abas com alinhamento à direita: o primeiro fica à esquerda dos outros.
            QuickAccessControls = new CommandBarControls(dono, c =>
                dono.CriarItem(linha.Items, Inicio + abas.Count, c, false).Alignment = ToolStripItemAlignment.Right);
        }

        private int Inicio => botaoSistema != null ? 1 : 0;

        /// <summary>As barras donas da faixa (Options).</summary>
        public AxCommandBars CommandBars => Dono;
        /// <summary>Controles do acesso rápido.</summary>
        public CommandBarControls QuickAccessControls { get; }
        /// <summary>Permite recolher a faixa (aqui ela não recolhe).</summary>
        public bool AllowMinimize { get; set; }
        /// <summary>Permite personalizar o acesso rápido (aqui não há personalização).</summary>
        public bool AllowQuickAccessCustomization { get; set; }

        /// <summary>Moldura do tema: aqui a janela mantém a moldura do sistema.</summary>
        public void EnableFrameTheme()
        {
        }

        /// <summary>Cria o botão do sistema, antes das abas; seus controles formam o menu do sistema.</summary>
        public CommandBarPopup AddSystemButton()
        {
            var sistema = new CommandBarPopup(Dono, XTPControlType.xtpControlButtonPopup);
            botaoSistema = new ToolStripButton { AutoToolTip = false, Margin = new Padding(0, 0, 6, 0), Padding = new Padding(10, 0, 10, 0) };
            botaoSistema.Font = new Font(botaoSistema.Font, FontStyle.Bold);
            botaoSistema.Click += (s, e) => MenuSistema.Abrir(sistema, menu, linha, botaoSistema);
            linha.Items.Insert(0, botaoSistema);
            sistema.Visual = botaoSistema;
            AplicarTema();
            return sistema;
        }

        /// <summary>Insere uma aba; a primeira fica selecionada.</summary>
        public RibbonTab InsertTab(int index, string caption)
        {
            var aba = new RibbonTab(Dono, caption);
            aba.Botao.Click += (s, e) => abas.ForEach(a => a.Painel.Visible = a.Botao.Checked = a == aba);
            abas.Insert(index, aba);
            linha.Items.Insert(Inicio + index, aba.Botao);
            area.Controls.Add(aba.Painel);
            aba.Painel.Visible = aba.Botao.Checked = abas.Count == 1;
            return aba;
        }

        internal void AplicarTema()
        {
            linha.BackColor = area.BackColor = Dono.Fundo;
            if (botaoSistema != null)
            {
                botaoSistema.BackColor = Dono.Destaque;
                botaoSistema.ForeColor = Color.White;
            }
        }
    }

    /// <summary>Aba da faixa de opções.</summary>
    public class RibbonTab
    {
        internal readonly AxCommandBars Dono;
        internal readonly ToolStripButton Botao;
        internal readonly Panel Painel = new Panel { Dock = DockStyle.Fill };

        internal RibbonTab(AxCommandBars dono, string caption)
        {
            Dono = dono;
            Botao = new ToolStripButton(caption) { AutoToolTip = false };
            Groups = new RibbonGroups(this);
        }

        /// <summary>Grupos da aba.</summary>
        public RibbonGroups Groups { get; }
    }

    /// <summary>Grupos de uma aba, lado a lado.</summary>
    public class RibbonGroups
    {
        private readonly RibbonTab aba;
        private readonly List<RibbonGroup> lista = new List<RibbonGroup>();

        internal RibbonGroups(RibbonTab aba)
        {
            this.aba = aba;
        }

        /// <summary>Acrescenta um grupo com o título dado.</summary>
        public RibbonGroup AddGroup(string caption, int id)
        {
            var grupo = new RibbonGroup(aba.Dono, caption, Organizar);
            lista.Add(grupo);
            aba.Painel.Controls.Add(grupo.Painel);
            Organizar();
            return grupo;
        }

        private void Organizar()
        {
            int x = 2;
            foreach (var grupo in lista)
            {
                grupo.Painel.Left = x;
                x += grupo.Painel.Width;
            }
        }
    }

    /// <summary>Grupo de botões grandes com o título embaixo.</summary>
    public class RibbonGroup
    {
        private readonly Label titulo;
        private readonly CommandBarControls controles;
        private readonly Action organizarAba;
        internal readonly Panel Painel = new Panel { Height = 92 };

        internal RibbonGroup(AxCommandBars dono, string caption, Action organizarAba)
        {
            this.organizarAba = organizarAba;
            titulo = new Label { Text = caption, Dock = DockStyle.Bottom, Height = 18, TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.DimGray };
            Painel.Controls.Add(titulo);
            Painel.Paint += (s, e) => e.Graphics.DrawLine(Pens.LightGray, Painel.Width - 1, 4, Painel.Width - 1, Painel.Height - 6);
            controles = new CommandBarControls(dono, c =>
            {
                var botao = new Button { FlatStyle = FlatStyle.Flat, TextImageRelation = TextImageRelation.ImageAboveText, Image = c.Imagem };
                botao.FlatAppearance.BorderSize = 0;
                botao.FlatAppearance.MouseOverBackColor = Color.FromArgb(205, 230, 247);
                botao.Click += (s, e) => dono.DispararExecute(c);
                c.Visual = botao;
                c.Reorganizar = Organizar;
                c.Aplicar();
                Painel.Controls.Add(botao);
                Organizar();
            });
            Organizar();
        }

        /// <summary>Acrescenta um botão grande (before e temporary são ignorados).</summary>
        public CommandBarControl Add(XTPControlType type, int id, string caption, object before, object temporary)
        {
            return controles.Add(type, id, caption, before, temporary);
        }

        private void Organizar()
        {
            int x = 3;
            foreach (var c in controles.Lista)
            {
                var botao = (Control)c.Visual;
                int largura = c.Width > 0 ? c.Width : TextRenderer.MeasureText(c.Caption, botao.Font).Width + 16;
                botao.Bounds = new Rectangle(x, 3, largura, Painel.Height - titulo.Height - 5);
                x += largura + 2;
            }
            Painel.Width = Math.Max(x + 4, TextRenderer.MeasureText(titulo.Text, titulo.Font).Width + 12);
            organizarAba();
        }
    }

    /// <summary>
    /// Menu do botão do sistema: à esquerda os comandos; à direita a área da lista (título, imagem) ou, com o
    /// mouse sobre um item que abre uma página, essa página (título, texto de marcação, link).
    /// </summary>
    internal static class MenuSistema
    {
        private const int Esquerda = 200;

        internal static void Abrir(CommandBarPopup sistema, ToolStripDropDown menu, ToolStrip linha, ToolStripItem botao)
        {
            // O menu é reaproveitado (o Mono ainda usa o menu fechado): só o conteúdo é refeito.
            foreach (var antigo in menu.Items.Cast<ToolStripItem>().ToList())
            {
                antigo.Dispose();
            }
            var dono = sistema.Dono;
            var barra = sistema.CommandBar;
            var raiz = new Panel { BackColor = Color.White, Font = menu.Font };
            var paginas = new List<Panel> { Pagina(barra.Controls.Lista.Where(c => c.Classe != null), 300, menu) };
            Action<Panel> mostrar = p => paginas.ForEach(x => x.Visible = x == p);
            int altura = Math.Max(24, barra.TamanhoIcone + 8), y = 4;
            foreach (var c in barra.Controls.Lista.Where(c => c.Classe == null && c.Visible))
            {
                if (c.BeginGroup)
                {
                    raiz.Controls.Add(new Label { Bounds = new Rectangle(6, y + 2, Esquerda - 12, 1), BackColor = Color.LightGray });
                    y += 5;
                }
                var pagina = paginas[0];
                if (c is CommandBarPopup popup)
                {
                    paginas.Add(pagina = Pagina(popup.CommandBar.Controls.Lista, Math.Max(popup.CommandBar.Width, 200), menu));
                }
                var item = new Label
                {
                    Text = c.Caption + (pagina != paginas[0] ? "  \u25B8" : ""), Enabled = c.Enabled, TextAlign = ContentAlignment.MiddleLeft,
                    Bounds = new Rectangle(0, y, Esquerda, altura), Padding = new Padding(altura, 0, 0, 0), Image = c.Imagem, ImageAlign = ContentAlignment.MiddleLeft
                };
                item.MouseEnter += (s, e) =>
                {
                    item.BackColor = Color.FromArgb(205, 230, 247);
                    mostrar(pagina);
                };
                item.MouseLeave += (s, e) => item.BackColor = Color.Transparent;
                item.Click += (s, e) =>
                {
                    mostrar(pagina);
                    if (!(c is CommandBarPopup))
                    {
                        menu.Close();
                        dono.DispararExecute(c);
                    }
                };
                raiz.Controls.Add(item);
                y += altura;
            }
            int alturaTotal = Math.Max(y + 4, paginas.Max(p => p.Height));
            foreach (var p in paginas)
            {
                p.Bounds = new Rectangle(Esquerda, 0, p.Width, alturaTotal);
                raiz.Controls.Add(p);
            }
            raiz.Size = new Size(Esquerda + paginas.Max(p => p.Width), alturaTotal);
            mostrar(paginas[0]);
            var hospedeiro = new ToolStripControlHost(raiz) { AutoSize = false, Size = raiz.Size, Margin = Padding.Empty, Padding = Padding.Empty };
            // Sem finalizador: no Mono ele descarta os rótulos fora da thread da interface e derruba a saída.
            GC.SuppressFinalize(hospedeiro);
            menu.Items.Add(hospedeiro);
            menu.Show(linha, new Point(botao.Bounds.Left, botao.Bounds.Bottom));
        }

        private static Panel Pagina(IEnumerable<CommandBarControl> controles, int largura, ToolStripDropDown menu)
        {
            var pagina = new Panel { Width = largura, BackColor = Color.FromArgb(246, 246, 246), Font = menu.Font };
            int y = 0;
            foreach (var c in controles.Where(c => c.Visible))
            {
                Control visual;
                if (c.Classe == "CXTPControlMarkupLabel")
                {
                    foreach (var linha in Marcacao.Interpretar(c.Caption))
                    {
                        visual = Rotulo(pagina, linha.Texto, linha.Negrito, linha.Cor, linha.Negrito ? 6 : 16, y + (linha.Negrito ? 5 : 1));
                        y = visual.Bottom;
                    }
                    continue;
                }
                if (c.Classe == "CXTPControlHyperlink")
                {
                    var link = new LinkLabel { Text = c.Caption, AutoSize = true, Location = new Point(0, y + 4) };
                    link.LinkClicked += (s, e) =>
                    {
                        menu.Close();
                        try
                        {
                            Process.Start("http://" + c.TooltipText);
                        }
                        catch (Exception)
                        {
                            // Sem navegador na máquina, o link não abre.
                        }
                    };
                    pagina.Controls.Add(visual = link);
                }
                else if (c.Classe == "CXTPControlBitmap")
                {
                    if (c.Imagem == null)
                    {
                        continue;
                    }
                    pagina.Controls.Add(visual = new PictureBox { Image = c.Imagem, Size = c.Imagem.Size, Location = new Point(8, y + 4) });
                }
                else
                {
                    // Rótulo de título (estilo caption ou título da lista): negrito sobre fundo mais escuro.
                    visual = Rotulo(pagina, c.Caption, true, SystemColors.ControlText, 0, y);
                    visual.Width = largura;
                    visual.Height += 8;
                    visual.Padding = new Padding(6, 4, 0, 0);
                    visual.BackColor = Color.FromArgb(225, 225, 225);
                }
                y = visual.Bottom + 2;
            }
            pagina.Height = y + 6;
            return pagina;
        }

        private static Label Rotulo(Panel pagina, string texto, bool negrito, Color cor, int x, int y)
        {
            // Altura do texto quebrado na largura: o Mono não desenha texto que não cabe na altura.
            var rotulo = new Label { UseMnemonic = false, Text = texto, ForeColor = cor, Font = negrito ? new Font(pagina.Font, FontStyle.Bold) : pagina.Font };
            int largura = pagina.Width - x - 8;
            int altura = texto == "" ? 4 : TextRenderer.MeasureText(texto, rotulo.Font, new Size(largura, 0), TextFormatFlags.WordBreak).Height;
            rotulo.Bounds = new Rectangle(x, y, largura, altura);
            pagina.Controls.Add(rotulo);
            return rotulo;
        }
    }
}
