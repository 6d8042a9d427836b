// Stand-in for the Codejock ActiveX control suite (Xtreme SuiteControls: push button and tab control), which
// needs COM and is not available under Mono. Written from the program's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using XtremeSuiteControls;

namespace AxXtremeSuiteControls
{
    /// <summary>
    /// Botão que avisa o clique por ClickEvent. O texto ficava no estado perdido do ActiveX: "OK". Estilo do
    /// sistema, porque o Mono não desenha o texto de botões comuns com menos de 22 pixels de altura.
    /// </summary>
    public class AxPushButton : Button, ISupportInitialize
    {
        /// <summary>Cria o botão.</summary>
        public AxPushButton()
        {
            Text = "OK";
            FlatStyle = FlatStyle.System;
        }

        /// <summary>Estado do ActiveX no designer (perdido; aceita null).</summary>
        public AxHost.State OcxState { get; set; }

        /// <summary>O botão foi clicado.</summary>
        public event EventHandler ClickEvent;

        /// <summary>Início da inicialização do designer.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Fim da inicialização do designer.</summary>
        public void EndInit()
        {
        }

        /// <inheritdoc/>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ClickEvent?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Controle de abas. Cada aba mostra um controle irmão (dado pela janela), que o formulário põe sobre a
    /// área da página (GetClientRect); os das outras abas ficam ocultos.
    /// </summary>
    public class AxTabControl : TabControl, ISupportInitialize
    {
        private readonly Dictionary<TabPage, Control> filhos = new Dictionary<TabPage, Control>();

        /// <summary>Estado do ActiveX no designer (perdido; aceita null).</summary>
        public AxHost.State OcxState { get; set; }

        /// <summary>Início da inicialização do designer.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Fim da inicialização do designer.</summary>
        public void EndInit()
        {
        }

        /// <summary>Insere uma aba que mostra o controle da janela <paramref name="child"/>.</summary>
        /// <param name="index">Posição.</param>
        /// <param name="caption">Título.</param>
        /// <param name="child">Janela (Handle) do controle da aba.</param>
        /// <param name="image">Índice da imagem (não há imagens).</param>
        public void InsertItem(int index, string caption, int child, int image)
        {
            var pagina = new TabPage(caption);
            TabPages.Insert(index, pagina);
            var filho = FromHandle(new IntPtr(child));
            if (filho != null)
            {
                filhos[pagina] = filho;
            }
            MostrarFilhos();
        }

        /// <summary>A aba na posição dada.</summary>
        public TabControlItem Item(int index)
        {
            return new TabControlItem(this, index);
        }

        /// <summary>Área da página, em coordenadas do controle.</summary>
        public void GetClientRect(out int left, out int top, out int right, out int bottom)
        {
            var area = DisplayRectangle;
            left = area.Left;
            top = area.Top;
            right = area.Right;
            bottom = area.Bottom;
        }

        /// <inheritdoc/>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            MostrarFilhos();
        }

        private void MostrarFilhos()
        {
            foreach (var par in filhos)
            {
                bool atual = par.Key == SelectedTab;
                par.Value.Visible = atual;
                if (atual)
                {
                    par.Value.BringToFront();
                }
            }
        }
    }
}

namespace XtremeSuiteControls
{
    /// <summary>Uma aba do controle de abas.</summary>
    public class TabControlItem
    {
        private readonly TabControl abas;
        private readonly int indice;

        internal TabControlItem(TabControl abas, int indice)
        {
            this.abas = abas;
            this.indice = indice;
        }

        /// <summary>Retângulo do cabeçalho da aba, em coordenadas do controle.</summary>
        public void GetRect(out int left, out int top, out int right, out int bottom)
        {
            var r = abas.GetTabRect(indice);
            left = r.Left;
            top = r.Top;
            right = r.Right;
            bottom = r.Bottom;
        }
    }
}
