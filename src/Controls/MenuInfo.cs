using System;
using System.Reflection;
using System.Windows.Forms;
using AxXtremeCommandBars;
using XtremeCommandBars;
using StatusBar = XtremeCommandBars.StatusBar;

namespace Garlavel.Controls
{
    /// <summary>Dados do evento <see cref="MenuInfo.Execute"/>.</summary>
    public class MenuInfoEventArgs : EventArgs
    {
        /// <summary>Cria os dados com o id do comando.</summary>
        public MenuInfoEventArgs(int iconeID)
        {
            IconeID = iconeID;
        }

        /// <summary>Id do comando acionado (o dado ao criar o controle ou o painel).</summary>
        public int IconeID { get; }
    }

    /// <summary>Recursos visuais do programa.</summary>
    public class Repositorio
    {
        /// <summary>O repositório do programa.</summary>
        public static Repositorio Current { get; } = new Repositorio();

        /// <summary>Ícones dos comandos (chave = id). Não há imagens: a lista é vazia.</summary>
        public ImageList Icons { get; } = new ImageList();
    }

    /// <summary>
    /// Menu de um formulário sobre as barras de comando: na janela principal a faixa de opções e a barra de
    /// status; nas filhas uma barra de ferramentas com botões e menus suspensos. Todo comando acionado (botão,
    /// item de menu, painel clicável) chega em <see cref="Execute"/> com o seu id.
    /// </summary>
    public class MenuInfo
    {
        private readonly AxCommandBars barras;
        private readonly CommandBar ferramentas;
        private readonly XTPButtonStyle estilo;

        /// <summary>Cria o menu. <paramref name="barraFerramentas"/> true (janela filha) cria a barra de
        /// ferramentas na <paramref name="posicao"/>; false (janela principal) faz destas barras as de
        /// <see cref="Garlavel.CommandBars.Default"/>. <paramref name="exibirTexto"/>: botões com texto além do ícone.</summary>
        public MenuInfo(AxCommandBars barras, object icones, bool barraFerramentas, XTPBarPosition posicao, bool exibirTexto)
        {
            this.barras = barras;
            barras.Icons = icones as ImageList;
            estilo = exibirTexto ? XTPButtonStyle.xtpButtonIconAndCaption : XTPButtonStyle.xtpButtonAutomatic;
            if (barraFerramentas)
            {
                ferramentas = barras.Add("Ferramentas", posicao);
                ferramentas.ShowGripper = false;
            }
            else
            {
                Garlavel.CommandBars.Default = new Garlavel.CommandBars(barras);
            }
            barras.Execute += (s, e) => Disparar(e.control.Id);
            barras.PaneClick += (s, e) => Disparar(e.pane.Id);
        }

        /// <summary>Um comando foi acionado.</summary>
        public event EventHandler<MenuInfoEventArgs> Execute;

        /// <summary>Cria a faixa de opções da janela principal.</summary>
        public RibbonBar AddRibbonBar(string nome)
        {
            return barras.AddRibbonBar(nome);
        }

        /// <summary>Acrescenta um botão à barra de ferramentas: visível já ou não, começando um grupo
        /// (separador antes) ou não, marcado (pressionado) ou não.</summary>
        public CommandBarControl AdicionarControle(int id, string caption, string tooltip, bool visivel, bool iniciarGrupo, bool marcado)
        {
            var controle = Configurar(ferramentas.Controls, XTPControlType.xtpControlButton, id, caption, tooltip, visivel, iniciarGrupo);
            controle.Checked = marcado;
            return controle;
        }

        /// <summary>Acrescenta um menu suspenso à barra de ferramentas (visível já; começa um grupo).</summary>
        public CommandBarControl AdicionarPopUp(int id, string caption, string tooltip, bool visivel, bool iniciarGrupo)
        {
            return Configurar(ferramentas.Controls, XTPControlType.xtpControlPopup, id, caption, tooltip, visivel, iniciarGrupo);
        }

        /// <summary>Acrescenta um item ao menu suspenso (visível já; começa um grupo; id do ícone ou null).</summary>
        public CommandBarControl AdicionarControleDoPopUp(CommandBarControl popup, int id, string caption, string tooltip, bool visivel, bool iniciarGrupo, object icone)
        {
            var controle = Configurar(((CommandBarPopup)popup).CommandBar.Controls, XTPControlType.xtpControlButton, id, caption, tooltip, visivel, iniciarGrupo);
            if (icone is int iconeId)
            {
                controle.IconId = iconeId;
            }
            return controle;
        }

        /// <summary>Acrescenta um painel à barra de status; o clique num painel clicável aciona Execute com o id.</summary>
        public StatusBarPane AdicionarPane(StatusBar statusBar, int id, bool clicavel, string texto, string tooltip)
        {
            var painel = statusBar.AddPane(id);
            painel.Text = texto;
            painel.ToolTip = tooltip;
            painel.Button = clicavel;
            return painel;
        }

        /// <summary>O controle com o id dado, ou null.</summary>
        public CommandBarControl FindControl(int id)
        {
            return barras.FindControl(id);
        }

        /// <summary>Habilita ou desabilita o controle do id.</summary>
        public void SetEnabled(int id, bool valor)
        {
            Alterar(id, c => c.Enabled = valor);
        }

        /// <summary>Marca ou desmarca o controle do id.</summary>
        public void SetChecked(int id, bool valor)
        {
            Alterar(id, c => c.Checked = valor);
        }

        /// <summary>Mostra ou oculta o controle do id.</summary>
        public void SetVisible(int id, bool valor)
        {
            Alterar(id, c => c.Visible = valor);
        }

        private void Alterar(int id, Action<CommandBarControl> alteracao)
        {
            var controle = FindControl(id);
            if (controle != null)
            {
                alteracao(controle);
            }
        }

        private CommandBarControl Configurar(CommandBarControls lista, XTPControlType tipo, int id, string caption, string tooltip, bool visivel, bool iniciarGrupo)
        {
            var controle = lista.Add(tipo, id, caption, Missing.Value, Missing.Value);
            controle.TooltipText = tooltip;
            controle.Style = estilo;
            controle.Visible = visivel;
            controle.BeginGroup = iniciarGrupo;
            return controle;
        }

        private void Disparar(int id)
        {
            Execute?.Invoke(this, new MenuInfoEventArgs(id));
        }
    }
}
