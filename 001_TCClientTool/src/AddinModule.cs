/*
 * Declares the Add-in Express module that Outlook loads through COM, using the ProgId and Guid
 * attributes on the class. It holds the fields for inspector events, two calendar monitors, four
 * timers, and the ribbon and command-bar controls. The Home tab carries configure, reporting,
 * statistics and global settings buttons. The inspector, appointment context and recurrence
 * context tabs each repeat the same set: three tag slots plus an expenses button. The constructor
 * turns on visual styles and then builds the designer components.
 */
using System.ComponentModel;
using Microsoft.Win32;
using System.Web;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security;
using AddinExpress.MSO;
using TCCommonCode;
using System.Web.Script.Serialization;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace TCClientTool
{
   /// <summary>
   ///   Add-in Express Outlook Add-in Module
   /// </summary>
   [GuidAttribute("CAED1BCF-26AD-4FEE-BC6D-F7CA597A1137"),
   ProgId("TCClientTool.AddinModule")]
   public partial class AddinModule : ADXAddinModule
   {
      #region variable declarations
      //events
      private cInspectorEvents itemEvents;

      //calendar monitoring
      private bs365.cDeleteMonitor myCalDeleteMonitor;
      private cMonitorCalendar objMonitor;
      #endregion

      #region designer stuff
      //ui toolbars and controls
      private AddinExpress.MSO.ADXRibbonTab TCRibbonHome;
      private AddinExpress.MSO.ADXRibbonGroup TCRibbonGrpHome;
      private System.Windows.Forms.ImageList TCImageList2010;
      /// <summary>
      /// The command bar and its buttons and combo boxes target Office's older CommandBars
      /// interface. It has its own configure, reports, statistics, expenses and global settings
      /// buttons, plus a button and combo box for each of the three tags.
      /// </summary>
      private AddinExpress.MSO.ADXCommandBar TCcmdbarHome;
      private AddinExpress.MSO.ADXCommandBarButton cmdBarBtnTCConfigure;
      private AddinExpress.MSO.ADXCommandBarButton cmdBarBtnTCReports;
      private AddinExpress.MSO.ADXCommandBarButton cmdBarBtnTCStatistics;
      /// <summary>
      /// Each tag slot on the inspector tab is a ribbon box that groups a label, a button and a
      /// combo box. The inspector combo boxes are declared separately further down, at
      /// cmbboxTag1RibbInspector to cmbboxTag3RibbInspector.
      /// </summary>
      private AddinExpress.MSO.ADXRibbonTab TCRibbonInspector;
      private AddinExpress.MSO.ADXRibbonGroup TCRbnInsGrp;
      private AddinExpress.MSO.ADXOutlookAppEvents OlEvents;
      private System.Windows.Forms.Timer timStartupTimer;
      private AddinExpress.MSO.ADXRibbonBox TCRibbonBoxInsTag1;
      private AddinExpress.MSO.ADXRibbonLabel lblTCRibbonTag1;
      private AddinExpress.MSO.ADXRibbonButton btnRibbInsTCTag1;
      private AddinExpress.MSO.ADXRibbonBox TCRibbonBoxInsTag2;
      private AddinExpress.MSO.ADXRibbonBox TCRibbonBoxInsTag3;
      private AddinExpress.MSO.ADXRibbonLabel lblTCRibbonTag3;
      private AddinExpress.MSO.ADXRibbonButton btnRibbInsTCTag3;
      private AddinExpress.MSO.ADXRibbonButton adxRibbonButton3;
      private AddinExpress.MSO.ADXRibbonButton adxRibbonButton2;
      private AddinExpress.MSO.ADXRibbonButton adxRibbonButton1;
      private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroup1;
      private AddinExpress.MSO.ADXCommandBarButton cmdBarbtnTCExpenses;
      private AddinExpress.MSO.ADXRibbonButton btnRibbTCGlobalSettings;
      private AddinExpress.MSO.ADXRibbonButton btnRibbInsTCExps;
      private AddinExpress.MSO.ADXRibbonLabel lblTCRibbonTag2;
      private AddinExpress.MSO.ADXRibbonButton btnRibbInsTCTag2;
      /// <summary>
      /// The appointment context tab repeats the inspector's box, label, button and combo set for
      /// three tags, plus its own expenses button. A change to the tag layout on one surface has to
      /// be made on all of them to keep them alike.
      /// </summary>
      private AddinExpress.MSO.ADXRibbonTab TCRibbonContextAppointment;
      private AddinExpress.MSO.ADXRibbonGroup TCRbnContexGrp;
      private AddinExpress.MSO.ADXRibbonBox TCRibbonBoxAppTag1;
      private AddinExpress.MSO.ADXRibbonLabel lblTCRibbonAppTag1;
      private AddinExpress.MSO.ADXRibbonButton btnRibbAppTCTag1;
      private AddinExpress.MSO.ADXRibbonBox TCRibbonBoxAppTag2;
      private AddinExpress.MSO.ADXRibbonLabel lblTCRibbonAppTag2;
      private AddinExpress.MSO.ADXRibbonButton btnRibbAppTCTag2;
      private AddinExpress.MSO.ADXRibbonBox TCRibbonBoxAppTag3;
      private AddinExpress.MSO.ADXRibbonLabel lblTCRibbonAppTag3;
      private AddinExpress.MSO.ADXRibbonButton btnRibbAppTCTag3;
      private AddinExpress.MSO.ADXRibbonButton btnRibbAppTCExps;
      /// <summary>
      /// The recurrence context tab is a third copy of the same tag set. Its group,
      /// TCRbnContexRecurrGrp, is declared after its controls rather than before them.
      /// </summary>
      private AddinExpress.MSO.ADXRibbonTab TCRibbonContextRecurr;
      private AddinExpress.MSO.ADXRibbonBox TCRibbonBoxRecurrTag1;
      private AddinExpress.MSO.ADXRibbonLabel lblTCRibbonRecurrTag1;
      private AddinExpress.MSO.ADXRibbonButton btnRibbRecurrTCTag1;
      private AddinExpress.MSO.ADXRibbonBox TCRibbonBoxRecurrTag2;
      private AddinExpress.MSO.ADXRibbonLabel lblTCRibbonRecurrTag2;
      private AddinExpress.MSO.ADXRibbonButton btnRibbRecurrTCTag2;
      private AddinExpress.MSO.ADXRibbonBox TCRibbonBoxRecurrTag3;
      private AddinExpress.MSO.ADXRibbonLabel lblTCRibbonRecurrTag3;
      private AddinExpress.MSO.ADXRibbonButton btnRibbRecurrTCTag3;
      private AddinExpress.MSO.ADXRibbonButton btnRibbRecurrTCExps;
      private AddinExpress.MSO.ADXRibbonGroup TCRbnContexRecurrGrp;
      private AddinExpress.MSO.ADXCommandBarButton cmdBarBtnTCGlobalSettings;
      private AddinExpress.MSO.ADXCommandBarButton cmdBarbtnTag1;
      private AddinExpress.MSO.ADXCommandBarButton cmdBarbtnTag2;
      private AddinExpress.MSO.ADXCommandBarButton cmdBarbtnTag3;
      private AddinExpress.MSO.ADXCommandBarComboBox cmdBarcmbTag1;
      private AddinExpress.MSO.ADXCommandBarComboBox cmdBarcmbTag2;
      private AddinExpress.MSO.ADXCommandBarComboBox cmdBarcmbTag3;
      /// <summary>
      /// With only System.Windows.Forms imported, the bare Timer resolves to
      /// System.Windows.Forms.Timer, the same type as timStartupTimer. Its Tick events therefore
      /// run on the UI thread, as do those of the timers declared below.
      /// </summary>
      private Timer timMonitorSettings;
      private ADXRibbonButton btnRibbTCConfigure;
      private ADXRibbonButton btnRibbTCReporting;
      private ADXRibbonButton btnRibbTCStatistics;
      private ADXRibbonComboBox cmbboxTag1RibbApp;
      private ADXRibbonComboBox cmbboxTag2RibbApp;
      private ADXRibbonComboBox cmbboxTag3RibbApp;
      private ADXRibbonComboBox cmbboxTag1RibbRecurr;
      private ADXRibbonComboBox cmbboxTag2RibbRecurr;
      private ADXRibbonComboBox cmbboxTag3RibbRecurr;
      private ADXRibbonComboBox cmbboxTag1RibbInspector;
      private ADXRibbonComboBox cmbboxTag2RibbInspector;
      private ADXRibbonComboBox cmbboxTag3RibbInspector;
      private ImageList ImageList2007;
      private System.ComponentModel.IContainer components;
      #endregion

      private Timer timSPSynch;
      private Timer timExplorerSelection;

      /// <summary>
      /// Has no initializer, so it stays null until something assigns it.
      /// </summary>
      private string TCAPPFolder;
      /// <summary>
      /// Starts false, and the constructor does not change it.
      /// </summary>
      private bool FirstExplorerActivate = false;
      /// <summary>
      /// COM creates the module through the ProgId and Guid on the class, so the constructor runs
      /// without arguments.
      /// </summary>
      public AddinModule()
      {
         // Visual styles must be enabled before InitializeComponent creates any Windows Forms
         // objects. Controls created before the call keep the classic look.
         Application.EnableVisualStyles();
         InitializeComponent();

      }

   }
}
