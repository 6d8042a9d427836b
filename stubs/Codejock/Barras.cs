// Stands in for the Codejock ActiveX control suite (Xtreme CommandBars: status bar, message bar, options),
// which needs COM and cannot run under Mono. Written from the program's calls.
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AxXtremeCommandBars;

namespace XtremeCommandBars
{
    /// <summary>Barra de status no pé do formulário.</summary>
    public class StatusBar
    {
        private readonly AxCommandBars dono;
        internal readonly StatusStrip Faixa = new StatusStrip
        {
            Dock = DockStyle.Bottom, AutoSize = false, Height = 24, SizingGrip = false, ShowItemToolTips = true, RenderMode = ToolStripRenderMode.System
        };

        internal StatusBar(AxCommandBars dono)
        {
            this.dono = dono;
            dono.AdicionarBarra(Faixa, 4, false);
        }

        /// <summary>Visível (começa oculta).</summary>
        public bool Visible { get => dono.Visivel(Faixa); set => dono.MudarVisibilidade(Faixa, value); }
        /// <summary>Estilo das dicas.</summary>
        public ToolTipContext ToolTipContext { get; } = new ToolTipContext();

        /// <summary>Acrescenta um painel.</summary>
        public StatusBarPane AddPane(int id)
        {
            var painel = new StatusBarPane(id);
            painel.Rotulo.Click += (s, e) =>
            {
                if (painel.Button)
                {
                    dono.DispararPaneClick(painel);
                }
            };
            Faixa.Items.Add(painel.Rotulo);
            return painel;
        }
    }

    /// <summary>Painel da barra de status; com <see cref="Button"/> é clicável (evento PaneClick).</summary>
    public class StatusBarPane
    {
        private string texto = "", dica = "";
        private bool botao;
        internal readonly ToolStripStatusLabel Rotulo = new ToolStripStatusLabel { AutoToolTip = false, Padding = new Padding(6, 0, 6, 0), LinkBehavior = LinkBehavior.HoverUnderline };

        internal StatusBarPane(int id)
        {
            Id = id;
        }

        /// <summary>Id do painel.</summary>
        public int Id { get; }
        /// <summary>Texto.</summary>
        public string Text { get => texto; set { texto = value ?? ""; Aplicar(); } }
        /// <summary>Dica.</summary>
        public string ToolTip { get => dica; set { dica = value ?? ""; Aplicar(); } }
        /// <summary>Clicável.</summary>
        public bool Button { get => botao; set { botao = value; Aplicar(); } }

        private void Aplicar()
        {
            // Sem ícones, um painel clicável sem texto mostra a dica, para haver onde clicar.
            Rotulo.Text = texto == "" && botao ? dica : texto;
            Rotulo.ToolTipText = dica;
            Rotulo.IsLink = botao;
        }
    }

    /// <summary>Barra de aviso abaixo da faixa de opções, com a mensagem e um botão de fechar.</summary>
    public class MessageBar
    {
        private readonly AxCommandBars dono;
        private readonly Panel painel = new Panel { Dock = DockStyle.Top, Height = 30, BackColor = Color.FromArgb(255, 242, 157) };
        private string mensagem = "";

        internal MessageBar(AxCommandBars dono)
        {
            this.dono = dono;
            dono.AdicionarBarra(painel, 1, false);
        }

        /// <summary>Visível (começa oculta).</summary>
        public bool Visible { get => dono.Visivel(painel); set => dono.MudarVisibilidade(painel, value); }

        /// <summary>Mensagem em marcação; cada bloco de texto vira um rótulo, lado a lado.</summary>
        public string Message
        {
            get => mensagem;
            set
            {
                mensagem = value ?? "";
                painel.Controls.Clear();
                int x = 8;
                foreach (var linha in Marcacao.Interpretar(mensagem))
                {
                    var rotulo = new Label { Text = linha.Texto, ForeColor = linha.Cor, AutoSize = true, UseMnemonic = false };
                    rotulo.Font = new Font(rotulo.Font, linha.Negrito ? FontStyle.Bold : FontStyle.Regular);
                    rotulo.Location = new Point(x, (painel.Height - rotulo.PreferredHeight) / 2);
                    x += rotulo.PreferredWidth + 10;
                    painel.Controls.Add(rotulo);
                }
                var fechar = new Label { Text = "\u00D7", AutoSize = true, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(painel.Width - 20, 7) };
                fechar.Click += (s, e) => Visible = false;
                painel.Controls.Add(fechar);
            }
        }
    }

    /// <summary>Contexto das dicas.</summary>
    public class ToolTipContext
    {
        /// <summary>Estilo das dicas.</summary>
        public XTPToolTipStyle Style { get; set; }
    }

    /// <summary>Opções das barras (guardadas; as teclas de acesso seguem o Windows Forms).</summary>
    public class CommandBarsOptions
    {
        /// <summary>Quando sublinhar as teclas de acesso.</summary>
        public XTPKeyboardCuesShow KeyboardCuesShow { get; set; }
        /// <summary>Quais controles atendem às teclas de acesso.</summary>
        public XTPKeyboardCuesUse KeyboardCuesUse { get; set; }
    }

    /// <summary>
    /// Lê a marcação (parecida com XAML) dos rótulos e da barra de aviso: o fim de cada TextBlock e cada
    /// LineBreak fecham uma linha; FontWeight='Bold' ou Bold dão negrito; Foreground dá a cor; as outras marcas somem.
    /// </summary>
    internal static class Marcacao
    {
        /// <summary>Linha de texto com seu estilo.</summary>
        internal class Linha
        {
            internal string Texto;
            internal bool Negrito;
            internal Color Cor;
        }

        private static readonly Regex Partes = new Regex(@"<(/?)(\w+)([^>]*?)/?>|[^<]+");
        private static readonly Regex Cor = new Regex(@"Foreground\s*=\s*['""](\w+)['""]");

        internal static List<Linha> Interpretar(string marcacao)
        {
            var linhas = new List<Linha>();
            var atual = new StringBuilder();
            bool negrito = false, emBloco = false;
            Color cor = SystemColors.ControlText;
            foreach (Match parte in Partes.Matches(marcacao ?? ""))
            {
                string nome = parte.Groups[2].Value, atributos = parte.Groups[3].Value;
                bool fim = nome == "TextBlock" && parte.Groups[1].Value == "/";
                if (nome == "")
                {
                    if (emBloco || parte.Value.Trim() != "")
                    {
                        atual.Append(WebUtility.HtmlDecode(parte.Value));
                    }
                }
                else if (nome == "LineBreak" || fim)
                {
                    linhas.Add(new Linha { Texto = atual.ToString().Trim(), Negrito = negrito, Cor = cor });
                    atual.Clear();
                }
                else if (parte.Groups[1].Value == "")
                {
                    emBloco |= nome == "TextBlock";
                    negrito |= nome == "Bold" || atributos.Contains("Bold");
                    var m = Cor.Match(atributos);
                    cor = m.Success ? Color.FromName(m.Groups[1].Value) : cor;
                }
                if (fim)
                {
                    emBloco = negrito = false;
                    cor = SystemColors.ControlText;
                }
            }
            linhas.Add(new Linha { Texto = atual.ToString().Trim(), Cor = cor });
            while (linhas.Count > 0 && linhas[linhas.Count - 1].Texto == "")
            {
                linhas.RemoveAt(linhas.Count - 1);
            }
            return linhas;
        }
    }
}
