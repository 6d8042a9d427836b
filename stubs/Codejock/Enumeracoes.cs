// Stand-in for the Codejock ActiveX control suite (Xtreme CommandBars / SuiteControls), which needs COM and
// is not available under Mono. Written from the program's calls: only the members it uses.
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
}
