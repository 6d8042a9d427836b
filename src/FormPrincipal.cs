/*
 * Main MDI window of the program. InitializeComponent creates the command bars host, starts the
 * window minimized and hooks Load. Load fits the window to the screen and calls criarMenu, which
 * builds the ribbon, system menu, status bar and quick access bar and subscribes menuInfo_Execute.
 * Each menu command reaches menuInfo_Execute with the numeric id given to its control in
 * criarMenu, and each child form is opened once and then only reactivated. OnShown restores the
 * window and checks for a certificate, and closing the window calls ProgramUtil.Kill.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;
using XtremeCommandBars;
using System.Security.Cryptography.X509Certificates;
using DFe.Utils.Assinatura;
using Garlavel.Controls;

namespace Garlavel
{
   /// <summary>
   /// Tela "Mãe" do programa.
   /// Controle todo o gerenciamento do Layout e Comandos do programa.
   /// </summary>
   public class FormPrincipal : FormBase
   {
      /// <summary>
      /// Instrução designer
      /// </summary>
      private IContainer components;
      /// <summary>
      /// Controle do menu do programa.
      /// </summary>
      private MenuInfo menuInfo;
      /// <summary>
      /// Barra de comandos do programa.
      /// </summary>
      private AxXtremeCommandBars.AxCommandBars axCommandBars;

      /// <summary>
      /// Construtor da classe.
      /// </summary>
      public FormPrincipal()
      {
         // This must run first, because it creates axCommandBars and hooks the Load handler that
         // later builds the menu.
         InitializeComponent();
      }
      /// <summary>
      /// Ação disparada após a tela aparecer e ser ativada.
      /// </summary>
      /// <param name="e">Evento</param>
      protected override void OnShown(EventArgs e)
      {
         // The base call raises the Shown event before the window is restored from the minimized
         // state set by the designer.
         base.OnShown(e);

         // se a tela estiver minimizada então mostra normal na inicialização
         if (WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal;

         // The dialog and the message bar are shown only when this static check returns false.
         if (!DFe.Utils.Assinatura.CertificadoDigital.Certificado_ICP_Brasil_V5_Instalado())
         {
            // The modal box blocks until OK is pressed, and only then is the persistent warning
            // placed on the message bar.
            MessageBox.Show(
               "É necessário atualizar os Componentes da MDF-e." +
               "\nInstale o arquivo ComponentesMDFe.exe da versão 9.01.06 ou superior, do contrário podem haver problemas na Transmissão, Cancelamento e Encerramento de MDF-e!",
               "MDF-e", MessageBoxButtons.OK, MessageBoxIcon.Hand);

            axCommandBars.MessageBar.Visible = true;
            // The message is a markup string holding an image, a bold title and red warning text
            // laid out side by side.
            axCommandBars.MessageBar.Message = "<StackPanel Orientation='Horizontal'>" +
               "        <Image Source='111'/>" +
               "        <TextBlock Padding='3, 0, 0, 0' VerticalAlignment='Center'><Bold>Aviso de Segurança</Bold></TextBlock>" +
               "        <TextBlock Padding='10, 0, 0, 0' VerticalAlignment='Center'><Run Foreground='Red'>Instalar o arquivo ComponentesMDFe.exe versão 9.01.06 ou superior, Transmissão, Cancelamento e Encerramento podem não funcionar!</Run></TextBlock>" +
               "</StackPanel>";
         }
      }
      /// <summary>
      /// Ação disparada após o fechamento do formulário.
      /// </summary>
      /// <param name="e">Evento</param>
      protected override void OnClosed(EventArgs e)
      {
         base.OnClosed(e);
         // This runs after the base close handling and the Closed event, and the same call is
         // reached from menu id 9016.
         ProgramUtil.Kill();
      }
      /// <summary>
      /// Ação disparada ao executar um item do menu.
      /// </summary>
      /// <param name="sender">Emissor do evento</param>
      /// <param name="e">Evento com informações do item de menu acionado.</param>
      private void menuInfo_Execute(object sender, MenuInfoEventArgs e)
      {

         // Each case id matches the id passed to a control in criarMenu. For example, 7070 is the
         // "&Veículos" button in the Cadastros group.
         switch (e.IconeID)
         {
            case 7070:
               #region Cadastro de veiculos
               // GetType().Equals matches the exact type only, so a subclass would not count as an
               // open instance. FirstOrDefault returns null when none is open.
               FormCadVeiculo formcadveiculo = MdiChildren.Where(item => item.GetType().Equals(typeof(FormCadVeiculo))).Select(item => item as FormCadVeiculo).FirstOrDefault();
               if (formcadveiculo == null)
               {
                  // A new child is pinned to the top-left corner of the MDI client, and MdiParent
                  // is set before it is shown.
                  formcadveiculo = new FormCadVeiculo
                  {
                     StartPosition = FormStartPosition.Manual,
                     Location = new Point(0, 0),
                     MdiParent = this
                  };
                  // The child is shown through TemaUtil.Show before OnInterface is called on it.
                  TemaUtil.Show(formcadveiculo);
                  formcadveiculo.OnInterface();
               }
               else formcadveiculo.Activate();
               #endregion
               break;
            // Id 3050100 belongs to the "&Emissão de MDF-e" button, and it opens or reactivates
            // FormConNotas using the same single-instance pattern.
            case 3050100:
               #region Operações/Consultas
               FormConNotas formoperconsnotas = MdiChildren.Where(item => item.GetType().Equals(typeof(FormConNotas))).Select(item => item as FormConNotas).FirstOrDefault();
               if (formoperconsnotas == null)
               {
                  formoperconsnotas = new FormConNotas
                  {
                     StartPosition = FormStartPosition.Manual,
                     Location = new Point(0, 0),
                     MdiParent = this
                  };
                  TemaUtil.Show(formoperconsnotas);
                  formoperconsnotas.OnInterface();
               }
               else formoperconsnotas.Activate();
               #endregion
               break;
            // Id 9000139 belongs to the "&Histórico de MDF-e" button, and it opens or reactivates
            // FormConMDFe.
            case 9000139:
               #region Emissão de MDF-e
               var formcon = MdiChildren.Where(item => item.GetType().Equals(typeof(FormConMDFe))).Select(item => item as FormConMDFe).FirstOrDefault();
               if (formcon == null)
               {
                  formcon = new FormConMDFe
                  {
                     StartPosition = FormStartPosition.Manual,
                     Location = new Point(0, 0),
                     MdiParent = this,
                  };
                  TemaUtil.Show(formcon);
                  formcon.OnInterface();
               }
               else formcon.Activate();
               #endregion
               break;
            // Id 9016 belongs to the "Sair do Sistema" entry in the system menu.
            case 9016:
               #region Kill
               ProgramUtil.Kill();
               #endregion
               break;
            case 9014:
               #region Abrir Pasta do Programa
               // Id 9014 is used by both the system menu entry and a status bar pane. It opens
               // Explorer on the application's base directory.
               var start = new ProcessStartInfo("explorer.exe", AppDomain.CurrentDomain.BaseDirectory);
               Process.Start(start);
               #endregion
               break;
            case 2001:
               #region Trocar de Usuario
               // Id 2001 is used by both the "Trocar Usuário" system menu entry and the quick
               // access label. The using block disposes the dialog however it closes.
               using (FormSenha f = new FormSenha())
               {
                  // The theme is applied to the default command bars before the dialog opens.
                  TemaUtil.SetTema(typeof(TemaOffice2013), CommandBars.Default.axCommandBars);

                  if (f.ShowDialog() == DialogResult.OK)
                  {
                     // Id 2000 is the quick access label created in criarMenu. It is renamed only
                     // on OK and only if FindControl finds it.
                     var tex = menuInfo.FindControl(2000);
                     if (tex != null) tex.Caption = "Usuário: " + Config.Atual.UsuarioNome;
                  }
               }
               #endregion
               break;
            // Any other id, such as 9015 shared by both "Sobre" popups, does nothing.
            default:
               break;
         }
      }

      /// <summary>
      /// Criar menu
      /// </summary>
      private void criarMenu()
      {
         // Cria o controle
         this.menuInfo = new MenuInfo(axCommandBars, Repositorio.Current.Icons, false, XTPBarPosition.xtpBarTop, true);
         // menuInfo exists only after this method runs from Load, and menuInfo_Execute relies on
         // it when handling id 2001.
         this.menuInfo.Execute += new EventHandler<MenuInfoEventArgs>(this.menuInfo_Execute);

         #region Tools.Ribbon = ribbonControl1

         XtremeCommandBars.RibbonBar ribbonInfo = menuInfo.AddRibbonBar("Ribbon");
         // Docks the ribbon stretched across the full width of the window.
         ribbonInfo.EnableDocking(XTPToolBarFlags.xtpFlagStretched);
         ribbonInfo.CommandBars.Options.KeyboardCuesUse = XTPKeyboardCuesUse.xtpKeyboardCuesUseAll;

         var pop = ribbonInfo.AddSystemButton();
         pop.Caption = "ALFA";
         // IconId 1200 matches the id of the bitmap control added at the end of this menu.
         pop.IconId = 1200;
         pop.CommandBar.SetIconSize(32, 32);

         // The return value of the first Add is overwritten unused. Only the second button is
         // marked as starting a group.
         var control = pop.CommandBar.Controls.Add(XTPControlType.xtpControlButton, 2001, "Trocar Usuário", false, false);
         control = pop.CommandBar.Controls.Add(XTPControlType.xtpControlButton, 9014, "Local da Instalação", false, false);
         control.BeginGroup = true;
         // Both "Sobre" popups are given id 9015. Their content is supplied by their own popup
         // pages, not by a command handler.
         var NewPopup = (CommandBarPopup)pop.CommandBar.Controls.Add(XTPControlType.xtpControlButtonPopup, 9015, "Sobre a Alfa", false, false);
         NewPopup.BeginGroup = true;

         // Each "Sobre" popup gets its own 300-wide page with no gripper, assigned as that popup's
         // CommandBar.
         var popupBar = this.axCommandBars.CreateCommandBar("CXTPRibbonSystemPopupBarPage");
         popupBar.Width = 300;
         popupBar.ShowGripper = false;
         NewPopup.CommandBar = popupBar;

         // The label reuses the popup caption and is styled as a bold caption heading the page.
         control = popupBar.Controls.Add(XTPControlType.xtpControlLabel, 0, NewPopup.Caption, Missing.Value, Missing.Value);
         control.DefaultItem = true; control.Style = XTPButtonStyle.xtpButtonCaption;

         string m = "<Border Padding='4'><StackPanel TextBlock.FontFamily='Tahoma'>" +
            "   <TextBlock Padding='1, 3, 1, 3' FontWeight='Bold'>ALFA Sistemas Ltda.</TextBlock>" +
            "   <TextBlock Padding='8, 2, 30, 7'>Rua Exemplo, 100, Sala 10<LineBreak/>Bairro Centro - Cidade Exemplo - UF<LineBreak/>CEP: 00000-000</TextBlock>" +
            "   <TextBlock Padding='1, 3, 1, 3' FontWeight='Bold'>Suporte Técnico</TextBlock>" +
            "   <TextBlock Padding='8, 2, 30, 7'>suporte@alfasistemas.example</TextBlock>" +
            "   <TextBlock Padding='1, 3, 1, 1' FontWeight='Bold'>Visite nossa Home-page</TextBlock>" +
            "</StackPanel></Border>";
         // A markup label renders the markup string as formatted text instead of plain text.
         control = axCommandBars.CreateCommandBarControl("CXTPControlMarkupLabel");
         control.Caption = m;
         popupBar.Controls.AddControl(control, Missing.Value);

         // A hyperlink control is added below the markup label. Its visible caption is indented
         // with spaces.
         control = axCommandBars.CreateCommandBarControl("CXTPControlHyperlink");
         control.Caption = "    www.alfasistemas.example";
         control.TooltipText = "www.alfasistemas.example";
         popupBar.Controls.AddControl(control, Missing.Value);

         NewPopup = (CommandBarPopup)pop.CommandBar.Controls.Add(XTPControlType.xtpControlButtonPopup, 9015, "Sobre o Programa", false, false);

         popupBar = this.axCommandBars.CreateCommandBar("CXTPRibbonSystemPopupBarPage");
         popupBar.Width = 300;
         popupBar.ShowGripper = false;
         NewPopup.CommandBar = popupBar;

         control = popupBar.Controls.Add(XTPControlType.xtpControlLabel, 0, NewPopup.Caption, Missing.Value, Missing.Value);
         control.DefaultItem = true; control.Style = XTPButtonStyle.xtpButtonCaption;

         // DbSql is read here only to describe the current database connection in the second page.
         DbSql d = new DbSql();

         // For SQL Server the text lists server, database and user. Otherwise it lists the
         // database file path and its formatted size. The branch id is padded to two digits, so 3
         // shows as "03". For the computer user, a USERPROFILE of C:\Users\operador shows
         // "operador".
         m = "<Border Padding='4'><StackPanel TextBlock.FontFamily='Tahoma'>" +
             "   <TextBlock Padding='1, 3, 1, 3' FontWeight='Bold'>Programa</TextBlock>" +
             "   <TextBlock Padding='8, 2, 30, 7'>MDF-e " + Program.VersaoAtual + "</TextBlock>" +
             "   <TextBlock Padding='1, 3, 1, 3' FontWeight='Bold'>Base de dados " + (d.Tipo == Tipos.SQLServer ? "(SQL Server)" : "") + "</TextBlock>" +
             "   <TextBlock Padding='8, 2, 30, 7' TextWrapping='Wrap'>" +
             (d.Tipo == Tipos.SQLServer ? "Servidor: " + d.SqlServerName + "<LineBreak/>Base de Dados: " + d.SqlDatabase + "<LineBreak/>Usuário: " + d.SqlUserName : d.DbArquivo + "<LineBreak/>(" + ArquivoUtil.GetTamanhoArquivoFormatado(d.DbArquivo) + ")") +
             "</TextBlock>" +
             "   <TextBlock Padding='1, 3, 1, 1' FontWeight='Bold'>Filial</TextBlock>" +
             "   <TextBlock Padding='8, 2, 30, 7' TextWrapping='Wrap'>" + d.IdUnidadeAtual.ToString("00") + "</TextBlock>" +
             "   <TextBlock Padding='1, 3, 1, 1' FontWeight='Bold'>Máquina</TextBlock>" +
             "   <TextBlock Padding='8, 2, 30, 7' TextWrapping='Wrap'>" + Program.Lic.Maquina + "</TextBlock>" +
             "   <TextBlock Padding='1, 3, 1, 1' FontWeight='Bold'>Número Único da Máquina</TextBlock>" +
             "   <TextBlock Padding='8, 2, 30, 7' TextWrapping='Wrap'>" + Program.Lic.NSU + "</TextBlock>" +
             "   <TextBlock Padding='1, 3, 1, 1' FontWeight='Bold'>Usuário do computador</TextBlock>" +
             "   <TextBlock Padding='8, 2, 30, 7' TextWrapping='Wrap'>" + new DirectoryInfo(Environment.GetEnvironmentVariable("USERPROFILE")).Name + "</TextBlock>" +
             "   <TextBlock Padding='8, 2, 30, 7' TextWrapping='Wrap'></TextBlock>" +
             "   <TextBlock Padding='8, 2, 30, 7' TextWrapping='Wrap'></TextBlock>" +
             "</StackPanel></Border>";
         control = axCommandBars.CreateCommandBarControl("CXTPControlMarkupLabel");
         control.Caption = m;
         popupBar.Controls.AddControl(control, Missing.Value);

         // Five disabled buttons with id -1 and no caption fill rows in the system menu without
         // any action.
         pop.CommandBar.Controls.Add(XTPControlType.xtpControlButton, -1, "", false, false).Enabled = false;
         pop.CommandBar.Controls.Add(XTPControlType.xtpControlButton, -1, "", false, false).Enabled = false;
         pop.CommandBar.Controls.Add(XTPControlType.xtpControlButton, -1, "", false, false).Enabled = false;
         pop.CommandBar.Controls.Add(XTPControlType.xtpControlButton, -1, "", false, false).Enabled = false;
         pop.CommandBar.Controls.Add(XTPControlType.xtpControlButton, -1, "", false, false).Enabled = false;

         // This exit entry starts a new group and is handled as id 9016.
         control = pop.CommandBar.Controls.Add(XTPControlType.xtpControlButton, 9016, "Sair do Sistema", false, false);
         control.BeginGroup = true;
         // A list caption control adds a heading row at the bottom of the system menu.
         control = axCommandBars.CreateCommandBarControl("CXTPRibbonControlSystemPopupBarListCaption");
         control.Caption = "ALFA - Solução em Software";
         control.BeginGroup = true;
         pop.CommandBar.Controls.AddControl(control, Missing.Value);
         // This bitmap control takes id 1200, the same id as the system button's icon.
         control = axCommandBars.CreateCommandBarControl("CXTPControlBitmap");
         control.Id = 1200;
         pop.CommandBar.Controls.AddControl(control, Missing.Value);

         // ===============================
         // Aba Principal
         // ===============================
         XtremeCommandBars.RibbonTab tabPrincipal = ribbonInfo.InsertTab(0, "MDF-e");

         // Grupo Cadastros
         XtremeCommandBars.RibbonGroup gruCadastros = tabPrincipal.Groups.AddGroup("Cadastros", 1);
         // Every ribbon button is 80 wide, and its id matches a case in menuInfo_Execute.
         control = gruCadastros.Add(XTPControlType.xtpControlButton, 7070, "&Veículos", false, false);
         control.DescriptionText = "Veículos";
         control.Width = 80;

         // Grupo Operações/Consultas
         XtremeCommandBars.RibbonGroup gruOpeCon = tabPrincipal.Groups.AddGroup("Operações/Consultas", 1);
         control = gruOpeCon.Add(XTPControlType.xtpControlButton, 3050100, "&Emissão de MDF-e", false, false);
         control.DescriptionText = "Lista de notas para gerar MDF-e";
         control.Width = 80;
         control = gruOpeCon.Add(XTPControlType.xtpControlButton, 9000139, "&Histórico de MDF-e", false, false);
         control.DescriptionText = "Histórico de MDF-e";
         control.Width = 80;
         #endregion

         #region Ribbon.StatusBar
         XtremeCommandBars.StatusBar statusBar = axCommandBars.StatusBar;

         // The status bar panes are added in this order. Only pane 9014 gets true as its flag, and
         // it shares its id with the "Local da Instalação" command.
         menuInfo.AdicionarPane(statusBar, 9001, false, Program.Lic.Nome + " ", "Empresa Licenciada");
         // The date uses the long day and month names of the current culture. It is computed once,
         // so it stays fixed while the program runs.
         string dt = StringUtil.SomentePrimeiraMaiuscula(DateTime.Today.ToString("dddd, dd MMMM yyyy."));
         menuInfo.AdicionarPane(statusBar, 9008, false, dt, "");
         menuInfo.AdicionarPane(statusBar, 9014, true, "", "Local da Instalação");
         menuInfo.AdicionarPane(statusBar, 9009, false, "", "");
         statusBar.Visible = true;
         statusBar.ToolTipContext.Style = XTPToolTipStyle.xtpToolTipOffice2013;
         #endregion

         #region Ribbon.QuickAccessControls

         // This label, id 2000, is the one whose caption is replaced after a successful user
         // change.
         control = ribbonInfo.QuickAccessControls.Add(XTPControlType.xtpControlLabel, 2000, "Usuário: " + Config.Atual.UsuarioNome, false, false);

         control = ribbonInfo.QuickAccessControls.Add(XTPControlType.xtpControlLabel, 2001, "", false, false);
         control.TooltipText = "Trocar usuário";
         // The version label's description and tooltip show the serial number and the machine name
         // on two lines.
         control = ribbonInfo.QuickAccessControls.Add(XTPControlType.xtpControlLabel, 2002, "Versão: " + Program.VersaoAtual, false, false);
         string s = "Nº de Série: " + Program.Lic.NumeroSerie + Environment.NewLine;
         s += "Máquina: " + Program.Lic.Maquina;
         control.DescriptionText = control.TooltipText = s;

         ribbonInfo.EnableFrameTheme();
         ribbonInfo.AllowQuickAccessCustomization = false;
         ribbonInfo.AllowMinimize = false;
         axCommandBars.Options.KeyboardCuesShow = XTPKeyboardCuesShow.xtpKeyboardCuesShowNever;

         #endregion

         // The MdiClient child exists because IsMdiContainer is true. Its handle is passed to the
         // command bars so that they manage the MDI area.
         foreach (System.Windows.Forms.Control control1 in Controls)
            if (control1 is MdiClient)
               axCommandBars.SetMDIClient(control1.Handle.ToInt32());

         // Turns on the tab workspace of the command bars over that MDI area.
         axCommandBars.ShowTabWorkspace(true);

         // Define o tema do programa
         TemaUtil.SetTema(typeof(TemaOffice2013), this.axCommandBars);
      }
      /// <summary>
      /// O principal formulário do sistema
      /// </summary>
      /// <param name="sender">emissor do evento</param>
      /// <param name="e">evento passado</param>
      private void FormPrincipal_Load(object sender, EventArgs e)
      {
         // Replaces the placeholder title set by the designer.
         Text = "Garlavel MDF-e";

         // Each dimension is shrunk only if it exceeds the working area, and then it ends 20
         // pixels smaller than it. For example, a height of 800 on a working height of 728 becomes
         // 708.
         var workingRectangle = Screen.PrimaryScreen.WorkingArea;
         if (Height > workingRectangle.Height) Height = workingRectangle.Height - 20;
         if (Width > workingRectangle.Width) Width = workingRectangle.Width - 20;

         // Cria o menu do programa
         this.criarMenu();
      }
      /// <summary>
      /// Libera os recursos utilizados.
      /// </summary>
      /// <param name="disposing">true se os recursos gerenciados devem ser liberados</param>
      protected override void Dispose(bool disposing)
      {
         // components is disposed only on explicit disposal and only when the designer created it.
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
      /// <summary>
      /// Instrução designer
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPrincipal));
         this.axCommandBars = new AxXtremeCommandBars.AxCommandBars();
         ((System.ComponentModel.ISupportInitialize)(this.axCommandBars)).BeginInit();
         this.SuspendLayout();
         // 
         // axCommandBars
         // 
         this.axCommandBars.Enabled = true;
         this.axCommandBars.Location = new System.Drawing.Point(441, 99);
         this.axCommandBars.Name = "axCommandBars";
         this.axCommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCommandBars.OcxState")));
         this.axCommandBars.Size = new System.Drawing.Size(24, 24);
         this.axCommandBars.TabIndex = 2;
         // 
         // FormPrincipal
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(928, 649);
         this.Controls.Add(this.axCommandBars);
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.IsMdiContainer = true;
         this.Name = "FormPrincipal";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = "FormMainMDI";
         this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
         this.Load += new System.EventHandler(this.FormPrincipal_Load);
         ((System.ComponentModel.ISupportInitialize)(this.axCommandBars)).EndInit();
         this.ResumeLayout(false);
      }
   }
}
