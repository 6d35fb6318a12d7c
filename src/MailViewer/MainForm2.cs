/*
 * Localizes the main window's ribbon and backstage elements and saves and restores the dock panel
 * layout. LocalizeRibbon reads strings from Zaltenor.MV.Localizer and passes each one to a small
 * set of caption helpers. Each helper sets the visible text and builds a tooltip only when a
 * description is given. TryRestoreDockLayout and SaveDockLayout read and write the DockManager
 * layout as XML under AppContext.SettingsPath while holding a GlobalLocker. Neither lets an I/O or
 * parse failure escape; both trace it instead. AppContext.Settings is the shared state: it
 * supplies the layout file name and the plain-text flag that ApplyPlainTextState mirrors onto its
 * ribbon button.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraNavBar;
using Zaltenor.Mail;
using Zaltenor.MailDex.BackgroundActions;
using Zaltenor.MV.Interfaces;
using Zaltenor.MV.Jobs;
using Zaltenor.MV.Ribbon;
using Zaltenor.MV.Ribbon.Controls;
using Zaltenor.Toys;
using Zaltenor.Forms;
using Zaltenor.MV.Forms;
using Zaltenor.Export;
using Application = System.Windows.Forms.Application;
using Timer = System.Windows.Forms.Timer;

namespace MailViewer
{
	internal partial class MainForm2 : RibbonBaseForm, IViewerStatus, IViewer, IAppModule
    {

		#region Private vars
		/// <summary>
		/// Marked volatile so a read on any thread sees the latest write without a lock. Only plain
		/// reads and writes are atomic here; a check followed by a set is not.
		/// </summary>
		private volatile bool isClosing;
		private MailType mailTypeSelector;
		private Zaltenor.MV.Ribbon.ModulesNavigator modulesNavigator;
		internal FilterColumnsManager FilterColumns;
		private AsyncAction viewState;
		private DialogExportSubjectSelection exportSubjectDialog;
		private SaveFileDialog saveFileDialog;
		private ReaderManagerDiag readerManagerDialog;
		private bool isLayoutLoaded;
		private bool isInitialized;
        #endregion

        /// <summary>
        /// Holds the form's components so they can be disposed together with the form.
        /// </summary>
        private IContainer components;
        private RibbonControl ribbonControl;
        private RibbonPage mailPage;
        private RibbonPageGroup mailPageGroup;
        private RibbonStatusBar statusBar;
        private Zaltenor.MV.Ribbon.Controls.ProjectsAndSearchControl projectsAndSearch;
        private NavBarGroup mailNavGroup;
        private DevExpress.XtraEditors.PanelControl navPanel;
        private NavBarGroupControlContainer projectsNavContainer;
        private RibbonPage viewPage;
        private RibbonGalleryBarItem layoutGallery;
        private RibbonPageGroup appearanceGroup;
        private BarButtonItem rotateLayoutItem;
        private BarCheckItem showIndicatorItem;
        private BarButtonItem flipLayoutItem;
        private RibbonPageGroup layoutGroup;
        private RibbonPageGroup tableGroup;
        private BarCheckItem groupingToggleItem;
        private BarCheckItem firstOptionItem;
        private PopupMenu mailListContextMenu;
        private BarButtonItem replyButton;
        private BarButtonItem forwardButton;
        private BarButtonItem replyAllButton;
        private PopupMenu viewContextMenu;
        private RibbonPage searchTabPage;
        private RibbonPageGroup toolsGroup;
        private RibbonPageGroup toolsExtraGroup;
        private BarButtonItem saveAttachmentItem;
        private BarButtonItem openAttachmentItem;
        private BarButtonItem deleteAttachmentItem;
        private BarButtonItem markReadItem;
        private BarButtonItem markUnreadItem;
        private BarButtonItem mailExtraItem;
        private BackstageViewControl backstageView;
        private BackstageViewButtonItem exitButtonItem;
        private BackstageViewClientControl backstageClientControl;
        private BarButtonItem newMailItem;
        private BarButtonItem newFolderItem;
        private BarButtonItem closeItem;
        private BarButtonItem optionsItem;
        private RibbonGalleryBarItem themeGallery;
        private BarEditItem zoomEditItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar zoomTrackBar;
        private BarButtonItem zoomInItem;
        private BarButtonItem zoomOutItem;
        private BarButtonItem fitWidthItem;
        private BarButtonItem fitPageItem;
        private RibbonGalleryBarItem fontGallery;
        private BarButtonItem boldItem;
        private BarButtonItem italicItem;
        private BarButtonItem underlineItem;
        private BarButtonItem alignLeftItem;
        private BarButtonItem alignCenterItem;
        private BarButtonItem alignRightItem;
        private PopupMenu trayContextMenu;
        private BackstageViewClientControl printClientControl;
        private BackstageViewTabItem backstageTab;
        private HelpControl helpControl;
        private ExportControl exportControl;
        private BarButtonItem exportPdfItem;
        private BarButtonItem exportHtmlItem;
        private BarButtonItem exportTextItem;
        private BarButtonItem exportImageItem;
        private BarButtonItem exportXmlItem;
        private BarButtonItem exportCsvItem;
        private BackgroundWorker indexWorker;
        private BarButtonItem indexStartItem;
        private BarButtonItem indexStopItem;
        private BarButtonItem indexRebuildItem;
        private BarButtonItem cancelJobButton;
        private BarButtonItem propertiesItem;
        private BarButtonItem exportAddToPdfItem;
        private BarButtonItem deleteMailButton;
        private RibbonPage exportPage;
        private RibbonPageGroup exportGroup;
        private BarEditItem exportProfileEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox profileComboBox;
        private BarButtonItem editProfileItem;
        private BarButtonItem newProfileItem;
        private BarButtonItem deleteProfileItem;
        private BarButtonItem duplicateProfileItem;
        private BarButtonItem renameProfileItem;
        private BarButtonItem restoreDefaultsItem;
        private BarButtonItem browseFolderItem;
        private BarButtonItem downButtonItem;
        private BarCheckItem advancedSearchCheck;
        private RibbonPageGroup searchGroup;
        private RibbonPageGroup tweaksGroup;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit searchButtonEdit;
        private NavBarGroup indexingNavGroup;
        private RibbonPage helpPage;
        private RibbonPageGroup helpGroup;
        private RibbonPageGroup registrationGroup;
        private RibbonPageGroup toolsPageGroup;
        private BarButtonItem aboutItem;
        private BarButtonItem loggingItem;
        private BarButtonItem logFileItem;
        private BarButtonItem documentationItem;
        private BarButtonItem supportItem;
        private BarButtonItem feedbackItem;
        private BarButtonGroup viewButtonGroup;
        private BarButtonGroup exportButtonGroup;
        private BarButtonGroup alignButtonGroup;
        private BarButtonItem helpMenuItem;
        private BarButtonItem connectItem;
        private BarButtonItem aboutMenuItem;
        private BarButtonItem registrationItem;
        private BarButtonItem buyNowItem;
        private BarButtonItem checkUpdatesItem;
        private BarButtonItem updateSettingsItem;
        private BarButtonItem openLogFileItem;
        private RibbonPageGroup loggingGroup;
        private BarButtonItem openMailItem;
        private BarButtonItem saveItem;
        private BarButtonItem containerSensitiveItem;
        private BarButtonItem moveItem;
        private RibbonPageGroup mailActionsGroup;
        private BackstageViewButtonItem recentFilesItem;
        private BarButtonItem openMailBackstageItem;
        private BarButtonItem markReadItem2;
        private BarButtonItem flagItem;
        private BarButtonItem closeItem2;
        private BarButtonItem auxItem1;
        private BarButtonItem auxItem2;
        private BarButtonItem auxItem3;
        private BarSubItem mailListViewMenu;
        private BarCheckItem mailListGroupingItem;
        private BarCheckItem mailListSearchVisibleItem;
        private ImageCollection smallImages;
        private ImageCollection largeImages;
        private DockManager dockManager;
        private BarStaticItem statusLabelItem;
        private BarButtonItem pageSetupItem;
        private BarButtonItem moreItem;
        private BarEditItem progressEditItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar progressBar;
        private BarStaticItem progressStatusItem;
        private BarCheckItem loggingCheckItem;
        private BackstageViewButtonItem settingsButtonItem;
        private BackstageViewButtonItem quickStartButtonItem;
        private BackstageViewButtonItem fileAssocButtonItem;
        private PictureBox logoBox;
        private Splitter mainSplitter;
        private BackstageViewButtonItem backstageButtonOne;
        private BackstageViewButtonItem backstageButtonTwo;
        private BarButtonItem forwardSecondaryButton;
        private NavBarGroup advancedSearchGroup;
        private NavBarGroupControlContainer queryNavContainer;
        private MailIndexer.UI.QueryForm queryForm;
        private BarEditItem searchEditItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox searchComboBox;
        private BarButtonItem searchButtonItem;
        private NavBarGroup indexingProjectsNavGroup;
        private NavBarGroupControlContainer indexingProjectsNavContainer;
        private MailIndexer.UI.IndexingProjectsTreeDevX projectsTree;
        private Timer refreshTimer;
        private BarCheckItem autoRefreshItem;
        private BarCheckItem quickSearchRegexItem;
        private BarButtonItem cancelItem;
        private BarButtonItem saveAllItem;
        private BarButtonItem findInMessageButton;
        private RibbonPageGroup projectsGroup;
        private BarButtonItem closeTabItem;
        private BarStaticItem exportProfileStatusItem;
        private BarStaticItem exportStatusItem;
        private BarButtonItem printMenuItem;
        private DevExpress.XtraTab.XtraTabControl contentTabs;
        private DevExpress.XtraTab.XtraTabPage mailTab;
        private DevExpress.XtraTab.XtraTabPage attachmentsTab;
        private Panel contentPanel;
        private System.Windows.Forms.Label statusLabel;
        private MailHeader currentMailHeader;
        private IJob currentJob;
        private ExportProfile activeExportProfile;
        private ProgressForm progressDialog;
        private DialogPrintSubjectSelection printSubjectDialog;
        /// <summary>
        /// The quick search and the advanced search each have their own cancellation source and
        /// worker field, so each pair keeps its own state.
        /// </summary>
        private CancellationTokenSource searchCancellation;
        private Licensing.SearchWorker searchRunner;
        private CancellationTokenSource advancedSearchCancellation;
        private Licensing.SearchWorker advancedSearchRunner;
        private bool advancedResultsShown;
        private Licensing.ReaderHost readerHost;
        private MailSearcher mailSearcher;

        #region Private methods
/// <summary>
/// Sets a bar item's caption and, when a description is given, builds a two-line SuperToolTip: the
/// caption as a bold title over the description. Example: caption "A" and description "B" give a
/// tooltip titled "A" with body "B". With a null or empty description only Caption changes, and any
/// SuperTip set earlier stays in place.
/// </summary>
private void SetItemCaption(BarItem item, string caption, string description) {
  item.Caption = caption;
  // string.IsNullOrEmpty treats null and "" the same, so callers pass null to mean "caption only".
  if (!string.IsNullOrEmpty(description)) {
  SuperToolTip superTip = new SuperToolTip();
  ToolTipTitleItem titleItem = new ToolTipTitleItem();
  titleItem.Text = caption;
  ToolTipItem descriptionItem = new ToolTipItem();
  descriptionItem.Text = description;
  // The title item is added before the description item, so the title shows on top; swapping the
  // two adds would put the body first.
  superTip.Items.Add(titleItem);
  superTip.Items.Add(descriptionItem);
  // Assigning a new SuperToolTip replaces the item's previous one as a whole rather than merging
  // with it.
  item.SuperTip = superTip;
 }
}
/// <summary>
/// Same steps as SetItemCaption, applied to a ribbon page group, whose visible label is Text rather
/// than Caption.
/// </summary>
private void SetGroupText(RibbonPageGroup group, string caption, string description) {
  group.Text = caption;
  if (!string.IsNullOrEmpty(description)) {
  SuperToolTip superTip = new SuperToolTip();
  ToolTipTitleItem titleItem = new ToolTipTitleItem();
  titleItem.Text = caption;
  ToolTipItem descriptionItem = new ToolTipItem();
  descriptionItem.Text = description;
  superTip.Items.Add(titleItem);
  superTip.Items.Add(descriptionItem);
  group.SuperTip = superTip;
 }
}
/// <summary>
/// Same caption-plus-tooltip steps as SetItemCaption, for a backstage tab item.
/// </summary>
private void SetTabItemCaption(BackstageViewTabItem item, string caption, string description) {
  item.Caption = caption;
  if (!string.IsNullOrEmpty(description)) {
  SuperToolTip superTip = new SuperToolTip();
  ToolTipTitleItem titleItem = new ToolTipTitleItem();
  titleItem.Text = caption;
  ToolTipItem descriptionItem = new ToolTipItem();
  descriptionItem.Text = description;
  superTip.Items.Add(titleItem);
  superTip.Items.Add(descriptionItem);
  item.SuperTip = superTip;
 }
}
/// <summary>
/// Same caption-plus-tooltip steps as SetItemCaption, for a backstage button item.
/// </summary>
private void SetButtonItemCaption(BackstageViewButtonItem item, string caption, string description) {
  item.Caption = caption;
  if (!string.IsNullOrEmpty(description)) {
  SuperToolTip superTip = new SuperToolTip();
  ToolTipTitleItem titleItem = new ToolTipTitleItem();
  titleItem.Text = caption;
  ToolTipItem descriptionItem = new ToolTipItem();
  descriptionItem.Text = description;
  superTip.Items.Add(titleItem);
  superTip.Items.Add(descriptionItem);
  item.SuperTip = superTip;
 }
}
/// <summary>
/// Has the same body as SetGroupText: it sets the group's Text and, when a description is given,
/// attaches a title-and-body SuperToolTip.
/// </summary>
private void ApplyGroupToolTip(RibbonPageGroup group, string caption, string description) {
  group.Text = caption;
  if (!string.IsNullOrEmpty(description)) {
  SuperToolTip superTip = new SuperToolTip();
  ToolTipTitleItem titleItem = new ToolTipTitleItem();
  titleItem.Text = caption;
  ToolTipItem descriptionItem = new ToolTipItem();
  descriptionItem.Text = description;
  superTip.Items.Add(titleItem);
  superTip.Items.Add(descriptionItem);
  group.SuperTip = superTip;
 }
}
/// <summary>
/// Sets a ribbon page's Text. When a description is given, the page's KeyTip is set to that
/// description. Every call in LocalizeRibbon passes null, so those calls change only Text and leave
/// KeyTip as it was.
/// </summary>
private void SetPageTextAndKeyTip(RibbonPage page, string caption, string description) {
  page.Text = caption;
  if (!string.IsNullOrEmpty(description)) {
  SuperToolTip superTip = new SuperToolTip();
  ToolTipTitleItem titleItem = new ToolTipTitleItem();
  titleItem.Text = caption;
  ToolTipItem descriptionItem = new ToolTipItem();
  descriptionItem.Text = description;
  superTip.Items.Add(titleItem);
  superTip.Items.Add(descriptionItem);
  // KeyTip receives the whole description string, not a derived shortcut letter.
  page.KeyTip = description;
 }
}
/// <summary>
/// Pushes localized text into every ribbon page, group, backstage entry and bar item listed below.
/// Calls run top to bottom. When an item appears more than once, the last call wins, because each
/// call overwrites Caption and replaces SuperTip. Run it after the controls exist; every field it
/// touches is dereferenced without a null check.
/// </summary>
private void LocalizeRibbon() {
  // Pages get a null description, so only their tab text changes.
  SetPageTextAndKeyTip(mailPage,Zaltenor.MV.Localizer.BarItemLoc_MenuMail,null);
  SetPageTextAndKeyTip(exportPage,Zaltenor.MV.Localizer.BarItemLoc_MenuExport,null);
  SetPageTextAndKeyTip(viewPage,Zaltenor.MV.Localizer.BarItemLoc_MenuView,null);
  SetPageTextAndKeyTip(helpPage,Zaltenor.MV.Localizer.BarItemLoc_MenuHelp,null);
  // The backstage tab and the first backstage button receive the same caption and description
  // strings.
  SetTabItemCaption(backstageTab,Zaltenor.MV.Localizer.BarItemLoc_PrintMail,Zaltenor.MV.Localizer.BarItemLoc_PrintMail_Desc);
  SetButtonItemCaption(backstageButtonOne,Zaltenor.MV.Localizer.BarItemLoc_PrintMail,Zaltenor.MV.Localizer.BarItemLoc_PrintMail_Desc);
  SetButtonItemCaption(backstageButtonTwo,Zaltenor.MV.Localizer.BarItemLoc_PrintPreview,Zaltenor.MV.Localizer.BarItemLoc_PrintPreview_Desc);
  SetButtonItemCaption(settingsButtonItem,Zaltenor.MV.Localizer.BarItemLoc_SettingsForm,Zaltenor.MV.Localizer.BarItemLoc_SettingsForm_Desc);
  SetButtonItemCaption(fileAssocButtonItem,Zaltenor.MV.Localizer.BarItemLoc_FileAssoc,Zaltenor.MV.Localizer.BarItemLoc_FileAssoc_Desc);
  SetButtonItemCaption(exitButtonItem,Zaltenor.MV.Localizer.BarItemLoc_AppExit,Zaltenor.MV.Localizer.BarItemLoc_AppExit_Desc);
  // Groups get a null description, so they show text only and keep any earlier SuperTip.
  SetGroupText(mailActionsGroup,Zaltenor.MV.Localizer.BarItemLoc_PageGroupMailActions,null);
  SetGroupText(mailPageGroup,Zaltenor.MV.Localizer.BarItemLoc_PageGroupMailRespond,null);
  SetGroupText(searchGroup,Zaltenor.MV.Localizer.BarItemLoc_PageGroupMailSearch,null);
  // From here on each bar item gets a caption plus a description, so each ends up with a
  // title-and-body tooltip.
  SetItemCaption(propertiesItem,Zaltenor.MV.Localizer.BarItemLoc_PropertiesMail,Zaltenor.MV.Localizer.BarItemLoc_PropertiesMail_Desc);
  SetItemCaption(openMailItem,Zaltenor.MV.Localizer.BarItemLoc_OpenMail,Zaltenor.MV.Localizer.BarItemLoc_OpenMail_Desc);
  SetItemCaption(saveItem,Zaltenor.MV.Localizer.BarItemLoc_SaveMail,Zaltenor.MV.Localizer.BarItemLoc_SaveMail_Desc);
  SetItemCaption(moveItem,Zaltenor.MV.Localizer.BarItemLoc_SaveMailAs,Zaltenor.MV.Localizer.BarItemLoc_SaveMailAs_Desc);
  SetItemCaption(containerSensitiveItem,Zaltenor.MV.Localizer.BarItemLoc_DeleteMail,Zaltenor.MV.Localizer.BarItemLoc_DeleteMail_Desc);
  SetItemCaption(searchEditItem,Zaltenor.MV.Localizer.BarItemLoc_SearchMail,Zaltenor.MV.Localizer.BarItemLoc_SearchMail_Desc);
  SetItemCaption(replyButton,Zaltenor.MV.Localizer.BarItemLoc_MailReply,Zaltenor.MV.Localizer.BarItemLoc_MailReply_Desc);
  SetItemCaption(replyAllButton,Zaltenor.MV.Localizer.BarItemLoc_MailReplyAll,Zaltenor.MV.Localizer.BarItemLoc_MailReplyAll_Desc);
  SetItemCaption(forwardButton,Zaltenor.MV.Localizer.BarItemLoc_MailForward,Zaltenor.MV.Localizer.BarItemLoc_MailForward_Desc);
  SetItemCaption(forwardSecondaryButton,Zaltenor.MV.Localizer.BarItemLoc_MailEditAndForward,Zaltenor.MV.Localizer.BarItemLoc_MailEditAndForward_Desc);
  SetItemCaption(markReadItem2,Zaltenor.MV.Localizer.BarItemLoc_SelectAll,Zaltenor.MV.Localizer.BarItemLoc_SelectAll_Desc);
  SetItemCaption(advancedSearchCheck,Zaltenor.MV.Localizer.BarItemLoc_AdvancedSearchMail,Zaltenor.MV.Localizer.BarItemLoc_AdvancedSearchMail_Desc);
  SetItemCaption(openMailBackstageItem,Zaltenor.MV.Localizer.BarItemLoc_OpenMail,Zaltenor.MV.Localizer.BarItemLoc_OpenMail_Desc);
  SetItemCaption(mailListViewMenu,Zaltenor.MV.Localizer.BarItemLoc_MailListViewMenu,Zaltenor.MV.Localizer.BarItemLoc_MailListViewMenu_Desc);
  SetItemCaption(mailListGroupingItem,Zaltenor.MV.Localizer.BarItemLoc_MailListGroupingVisible,Zaltenor.MV.Localizer.BarItemLoc_MailListGroupingVisible_Desc);
  SetItemCaption(mailListSearchVisibleItem,Zaltenor.MV.Localizer.BarItemLoc_MailListSearchVisible,Zaltenor.MV.Localizer.BarItemLoc_MailListSearchVisible_Desc);
  SetItemCaption(flagItem,Zaltenor.MV.Localizer.BarItemLoc_SaveMail,Zaltenor.MV.Localizer.BarItemLoc_SaveMail_Desc);
  SetItemCaption(closeItem2,Zaltenor.MV.Localizer.BarItemLoc_SaveMailAs,Zaltenor.MV.Localizer.BarItemLoc_SaveMailAs_Desc);
  SetItemCaption(deleteMailButton,Zaltenor.MV.Localizer.BarItemLoc_ExportMail,Zaltenor.MV.Localizer.BarItemLoc_ExportMail_Desc);
  SetItemCaption(propertiesItem,Zaltenor.MV.Localizer.BarItemLoc_PropertiesMail,Zaltenor.MV.Localizer.BarItemLoc_PropertiesMail_Desc);
  // Export page section: the group label, then the export actions and the profile commands.
  SetGroupText(exportGroup,Zaltenor.MV.Localizer.BarItemLoc_PageGroupExport,null);
  SetItemCaption(exportAddToPdfItem,Zaltenor.MV.Localizer.BarItemLoc_ExportAdd2Pdf,Zaltenor.MV.Localizer.BarItemLoc_ExportAdd2Pdf_Desc);
  SetItemCaption(exportProfileStatusItem,Zaltenor.MV.Localizer.BarItemLoc_SelectExportProfile,Zaltenor.MV.Localizer.BarItemLoc_SelectExportProfile_Desc);
  SetItemCaption(deleteMailButton,Zaltenor.MV.Localizer.BarItemLoc_ExportMail,Zaltenor.MV.Localizer.BarItemLoc_ExportMail_Desc);
  // The same localized string is passed as both caption and description, so the tooltip title and
  // body show identical text.
  SetItemCaption(newProfileItem,Zaltenor.MV.Localizer.ExportProfile_New_ToolTip,Zaltenor.MV.Localizer.ExportProfile_New_ToolTip);
  SetItemCaption(editProfileItem,Zaltenor.MV.Localizer.ExportProfile_Edit_ToolTip,Zaltenor.MV.Localizer.ExportProfile_Edit_ToolTip);
  SetItemCaption(deleteProfileItem,Zaltenor.MV.Localizer.ExportProfile_Delete_ToolTip,Zaltenor.MV.Localizer.ExportProfile_Delete_ToolTip);
  SetItemCaption(restoreDefaultsItem,Zaltenor.MV.Localizer.ExportProfile_RestoreDefaults,Zaltenor.MV.Localizer.ExportProfile_RestoreDefaults);
  // View page section: the four view groups are labelled first, then the layout and display items.
  SetGroupText(tweaksGroup,Zaltenor.MV.Localizer.BarItemLoc_PageGroupViewTweaks,null);
  SetGroupText(layoutGroup,Zaltenor.MV.Localizer.BarItemLoc_PageGroupViewLayout,null);
  SetGroupText(tableGroup,Zaltenor.MV.Localizer.BarItemLoc_PageGroupViewTable,null);
  SetGroupText(appearanceGroup,Zaltenor.MV.Localizer.BarItemLoc_PageGroupViewAppearance,null);
  SetItemCaption(downButtonItem,Zaltenor.MV.Localizer.BarItemLoc_PlainTextBody,Zaltenor.MV.Localizer.BarItemLoc_PlainTextBody_Desc);
  SetItemCaption(rotateLayoutItem,Zaltenor.MV.Localizer.BarItemLoc_RotateLayout,Zaltenor.MV.Localizer.BarItemLoc_RotateLayout_Desc);
  SetItemCaption(flipLayoutItem,Zaltenor.MV.Localizer.BarItemLoc_FlipLayout,Zaltenor.MV.Localizer.BarItemLoc_FlipLayout_Desc);
  SetItemCaption(showIndicatorItem,Zaltenor.MV.Localizer.BarItemLoc_ShowRowIndicators,Zaltenor.MV.Localizer.BarItemLoc_ShowRowIndicators_Desc);
  // Help page section: group labels, then help, registration, logging and update items.
  SetGroupText(helpGroup,Zaltenor.MV.Localizer.BarItemLoc_PageGroupHelp,null);
  SetGroupText(registrationGroup,Zaltenor.MV.Localizer.BarItemLoc_PageGroupRegistration,null);
  SetGroupText(loggingGroup,Zaltenor.MV.Localizer.BarItemLoc_PageGroupLogging,null);
  SetGroupText(toolsPageGroup,Zaltenor.MV.Localizer.BarItemLoc_PageGroupUpdates,null);
  // string.Format fills the {0} placeholder in the localized description with
  // Application.ProductName. A translation that uses {1} or higher would throw FormatException,
  // because only one argument is passed.
  SetItemCaption(helpMenuItem,Zaltenor.MV.Localizer.BarItemLoc_Help,string.Format(Zaltenor.MV.Localizer.BarItemLoc_Help_Desc,Application.ProductName));
  // Caption and description are the same string here, so the tooltip repeats the caption.
  SetItemCaption(connectItem,Zaltenor.MV.Localizer.Form_About_ConnectWithUs,Zaltenor.MV.Localizer.Form_About_ConnectWithUs);
  SetItemCaption(aboutMenuItem,Zaltenor.MV.Localizer.BarItemLoc_About,Zaltenor.MV.Localizer.BarItemLoc_About_Desc);
  SetItemCaption(registrationItem,Zaltenor.MV.Localizer.BarItemLoc_Registration,string.Format(Zaltenor.MV.Localizer.BarItemLoc_Registration_Desc,Application.ProductName));
  SetItemCaption(buyNowItem,Zaltenor.MV.Localizer.BarItemLoc_BuyNow,string.Format(Zaltenor.MV.Localizer.BarItemLoc_BuyNow_Desc,Application.ProductName));
  // Only the caption and tooltip are set here; the check item's checked state is not changed.
  SetItemCaption(loggingCheckItem,Zaltenor.MV.Localizer.BarItemLoc_StartLogging,string.Format(Zaltenor.MV.Localizer.BarItemLoc_StartLogging_Desc,Application.ProductName));
  SetItemCaption(openLogFileItem,Zaltenor.MV.Localizer.BarItemLoc_OpenLogFile,Zaltenor.MV.Localizer.BarItemLoc_OpenLogFile_Desc);
  SetItemCaption(checkUpdatesItem,Zaltenor.MV.Localizer.BarItemLoc_CheckUpdates,string.Format(Zaltenor.MV.Localizer.BarItemLoc_CheckUpdates_Desc,Application.ProductName));
  SetItemCaption(updateSettingsItem,Zaltenor.MV.Localizer.BarItemLoc_UpdateSettings,string.Format(Zaltenor.MV.Localizer.BarItemLoc_UpdateSettings_Desc,Application.ProductName));
  // Last entry: the stop-action button, localized like the other bar items.
  SetItemCaption(cancelJobButton,Zaltenor.MV.Localizer.BarItemLoc_StopAction,Zaltenor.MV.Localizer.BarItemLoc_StopAction_Desc);
 }

   /// <summary>
   /// Copies the saved plain-text preference onto the toggle button's pressed state. It runs in one
   /// direction only: pressing the button does not write back to Settings here.
   /// </summary>
   private void ApplyPlainTextState() {
  downButtonItem.Down=Zaltenor.MV.AppContext.Settings.UsePlainTextBody;
}

   private void ResetLayoutState() {
}

   /// <summary>
   /// Loads the dock panel layout from XML. It returns true only when RestoreLayoutFromXml
   /// completes without throwing. Any exception, such as a missing file on first run or malformed
   /// XML, is traced and yields false, and the current layout stays in use.
   /// </summary>
   private bool TryRestoreDockLayout() {
  bool restored=false;
  // The try/catch sits inside the using block, so the exception is traced while the lock is still
  // held, and the GlobalLocker is disposed on both the success path and the failure path.
  using(new GlobalLocker()) {
   try {
  // The path is SettingsPath joined with the configured file name. Example: "C:\S" and "dock.xml"
  // give "C:\S\dock.xml". If the file name is itself rooted, Path.Combine returns the file name
  // alone and SettingsPath is ignored.
  dockManager.RestoreLayoutFromXml(Path.Combine(Zaltenor.MV.AppContext.SettingsPath,Zaltenor.MV.AppContext.Settings.DockLayoutFileName));
  // Set only after the restore call returns, so an exception inside the call leaves restored
  // false.
  restored=true;
   }
   catch(Exception ex) {
  // The exception is traced at ErrorLevel.High and not rethrown, so the caller sees only the false
  // result.
  Tracer.TraceException(ex,false,ErrorLevel.High);
   }
  }
  // Callers can use false to choose a default layout instead.
  return restored;
 }

   /// <summary>
   /// Writes the dock panel layout to the same settings file that TryRestoreDockLayout reads, under
   /// the same GlobalLocker, so a save and a restore that both use this lock do not run at the same
   /// moment.
   /// </summary>
   private void SaveDockLayout() {
  using(new GlobalLocker()) {
   try {
  // Uses the same path as the restore, so a later TryRestoreDockLayout reads back exactly what
  // this writes. Any existing file at that path is overwritten.
  dockManager.SaveLayoutToXml(Path.Combine(Zaltenor.MV.AppContext.SettingsPath,Zaltenor.MV.AppContext.Settings.DockLayoutFileName));
   }
   catch(Exception ex) {
  // Failures are traced and swallowed, so the method returns normally even if nothing was written,
  // and callers cannot tell the save failed.
  Tracer.TraceException(ex,false,ErrorLevel.High);
   }
  }
 }
        #endregion
	}
}
