using System;
using System.Reflection;
using System.Windows.Forms;
using AxXtremeCommandBars;
using XtremeCommandBars;
using StatusBar = XtremeCommandBars.StatusBar;

namespace Garlavel.Controls
{
    /// <summary>Dados do evento <see cref="MenuInfo.Execute"/>: o identificador do comando acionado.</summary>
    public class MenuInfoEventArgs : EventArgs
    {
        /// <summary>Cria os dados do evento.</summary>
        /// <param name="iconeID">Identificador do comando.</param>
        public MenuInfoEventArgs(int iconeID)
        {
            IconeID = iconeID;
        }

        /// <summary>Identificador do comando (o id dado ao criar o controle ou o painel).</summary>
        public int IconeID { get; }
    }

    /// <summary>Repositório dos recursos visuais do programa.</summary>
    public class Repositorio
    {
        /// <summary>O repositório do programa.</summary>
        public static Repositorio Current { get; } = new Repositorio();

        /// <summary>Ícones dos comandos, pela chave = id. Não há imagens: a lista é vazia.</summary>
        public ImageList Icons { get; } = new ImageList();
    }

    /// <summary>
    /// Monta o menu de um formulário sobre as barras de comando: na janela principal a faixa de opções e a
    /// barra de status; nas janelas filhas uma barra de ferramentas com botões e menus. Todo comando
    /// acionado (botão, item de menu, painel clicável) chega em <see cref="Execute"/> com o seu id.
    /// </summary>
    public class MenuInfo
    {
        private readonly AxCommandBars barras;
        private readonly CommandBar barraFerramentas;
        private readonly XTPButtonStyle estilo;

        /// <summary>Cria o menu sobre as barras dadas.</summary>
        /// <param name="barras">Barras de comando do formulário.</param>
        /// <param name="icones">Ícones dos comandos (<see cref="ImageList"/>, chave = id).</param>
        /// <param name="barraFerramentas">true: janela filha, cria uma barra de ferramentas; false: janela principal
        /// (faixa de opções por <see cref="AddRibbonBar"/>), que passa a ser <see cref="Garlavel.CommandBars.Default"/>.</param>
        /// <param name="posicao">Posição da barra de ferramentas.</param>
        /// <param name="exibirTexto">Os botões da barra de ferramentas mostram o texto junto do ícone.</param>
        public MenuInfo(AxCommandBars barras, object icones, bool barraFerramentas, XTPBarPosition posicao, bool exibirTexto)
        {
            this.barras = barras;
            barras.Icons = icones as ImageList;
            estilo = exibirTexto ? XTPButtonStyle.xtpButtonIconAndCaption : XTPButtonStyle.xtpButtonAutomatic;
            if (barraFerramentas)
            {
                this.barraFerramentas = barras.Add("Ferramentas", posicao);
                this.barraFerramentas.ShowGripper = false;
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
        /// <param name="nome">Nome da faixa.</param>
        public RibbonBar AddRibbonBar(string nome)
        {
            return barras.AddRibbonBar(nome);
        }

        /// <summary>Acrescenta um botão à barra de ferramentas.</summary>
        /// <param name="id">Identificador do comando.</param>
        /// <param name="caption">Texto (&amp; marca a tecla de acesso).</param>
        /// <param name="tooltip">Dica.</param>
        /// <param name="visivel">Visível desde já.</param>
        /// <param name="iniciarGrupo">Começa um grupo (separador antes).</param>
        /// <param name="marcado">Começa marcado (pressionado).</param>
        public CommandBarControl AdicionarControle(int id, string caption, string tooltip, bool visivel, bool iniciarGrupo, bool marcado)
        {
            var controle = barraFerramentas.Controls.Add(XTPControlType.xtpControlButton, id, caption, Missing.Value, Missing.Value);
            Configurar(controle, tooltip, visivel, iniciarGrupo);
            controle.Checked = marcado;
            return controle;
        }

        /// <summary>Acrescenta um menu suspenso à barra de ferramentas.</summary>
        /// <param name="id">Identificador (para SetEnabled/SetVisible).</param>
        /// <param name="caption">Texto.</param>
        /// <param name="tooltip">Dica.</param>
        /// <param name="visivel">Visível desde já.</param>
        /// <param name="iniciarGrupo">Começa um grupo (separador antes).</param>
        public CommandBarControl AdicionarPopUp(int id, string caption, string tooltip, bool visivel, bool iniciarGrupo)
        {
            var popup = barraFerramentas.Controls.Add(XTPControlType.xtpControlPopup, id, caption, Missing.Value, Missing.Value);
            Configurar(popup, tooltip, visivel, iniciarGrupo);
            return popup;
        }

        /// <summary>Acrescenta um item a um menu suspenso criado por <see cref="AdicionarPopUp"/>.</summary>
        /// <param name="popup">O menu suspenso.</param>
        /// <param name="id">Identificador do comando.</param>
        /// <param name="caption">Texto.</param>
        /// <param name="tooltip">Dica.</param>
        /// <param name="visivel">Visível desde já.</param>
        /// <param name="iniciarGrupo">Começa um grupo (separador antes).</param>
        /// <param name="icone">Id do ícone (int), ou null para o do próprio id.</param>
        public CommandBarControl AdicionarControleDoPopUp(CommandBarControl popup, int id, string caption, string tooltip, bool visivel, bool iniciarGrupo, object icone)
        {
            var controle = ((CommandBarPopup)popup).CommandBar.Controls.Add(XTPControlType.xtpControlButton, id, caption, Missing.Value, Missing.Value);
            Configurar(controle, tooltip, visivel, iniciarGrupo);
            if (icone is int iconeId)
            {
                controle.IconId = iconeId;
            }
            return controle;
        }

        /// <summary>Acrescenta um painel à barra de status.</summary>
        /// <param name="statusBar">A barra de status.</param>
        /// <param name="id">Identificador (o que Execute informa no clique).</param>
        /// <param name="clicavel">O clique no painel aciona Execute.</param>
        /// <param name="texto">Texto.</param>
        /// <param name="tooltip">Dica.</param>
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

        /// <summary>Habilita ou desabilita o controle com o id dado.</summary>
        public void SetEnabled(int id, bool valor)
        {
            var controle = FindControl(id);
            if (controle != null)
            {
                controle.Enabled = valor;
            }
        }

        /// <summary>Marca ou desmarca o controle com o id dado.</summary>
        public void SetChecked(int id, bool valor)
        {
            var controle = FindControl(id);
            if (controle != null)
            {
                controle.Checked = valor;
            }
        }

        /// <summary>Mostra ou oculta o controle com o id dado.</summary>
        public void SetVisible(int id, bool valor)
        {
            var controle = FindControl(id);
            if (controle != null)
            {
                controle.Visible = valor;
            }
        }

        private void Configurar(CommandBarControl controle, string tooltip, bool visivel, bool iniciarGrupo)
        {
            controle.TooltipText = tooltip;
            controle.Style = estilo;
            controle.Visible = visivel;
            controle.BeginGroup = iniciarGrupo;
        }

        private void Disparar(int id)
        {
            Execute?.Invoke(this, new MenuInfoEventArgs(id));
        }
    }
}
