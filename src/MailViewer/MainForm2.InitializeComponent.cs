/*
 * Builds the main window's ribbon, menus, panels and background worker, then wires their events to
 * handlers on this form.
 */
using System;
using App.Localization;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

namespace MailViewer
{
    internal partial class MainForm2 : Zaltenor.Forms.RibbonBaseForm, Zaltenor.MV.Interfaces.IViewerStatus, Zaltenor.MV.Interfaces.IViewer, Zaltenor.Mail.IAppModule
    {
        /// <summary>
        /// Layout is suspended and initialization begun first, so controls apply their settings
        /// together when EndInit and ResumeLayout run.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm2));
            DevExpress.XtraBars.Ribbon.GalleryItemGroup galleryItemGroup20 = new DevExpress.XtraBars.Ribbon.GalleryItemGroup();
            DevExpress.XtraBars.Ribbon.GalleryItem galleryItem61 = new DevExpress.XtraBars.Ribbon.GalleryItem();
            DevExpress.XtraBars.Ribbon.GalleryItem galleryItem62 = new DevExpress.XtraBars.Ribbon.GalleryItem();
            DevExpress.XtraBars.Ribbon.GalleryItem galleryItem63 = new DevExpress.XtraBars.Ribbon.GalleryItem();
            DevExpress.XtraBars.Ribbon.GalleryItem galleryItem64 = new DevExpress.XtraBars.Ribbon.GalleryItem();
            DevExpress.XtraBars.Ribbon.GalleryItemGroup galleryItemGroup21 = new DevExpress.XtraBars.Ribbon.GalleryItemGroup();
            DevExpress.XtraBars.Ribbon.GalleryItem galleryItem65 = new DevExpress.XtraBars.Ribbon.GalleryItem();
            DevExpress.XtraBars.Ribbon.GalleryItem galleryItem66 = new DevExpress.XtraBars.Ribbon.GalleryItem();
            DevExpress.XtraBars.Ribbon.GalleryItem galleryItem67 = new DevExpress.XtraBars.Ribbon.GalleryItem();
            DevExpress.XtraBars.Ribbon.GalleryItem galleryItem68 = new DevExpress.XtraBars.Ribbon.GalleryItem();
            DevExpress.XtraBars.Ribbon.GalleryItem galleryItem69 = new DevExpress.XtraBars.Ribbon.GalleryItem();
            DevExpress.XtraBars.Ribbon.GalleryItem galleryItem70 = new DevExpress.XtraBars.Ribbon.GalleryItem();
            DevExpress.XtraBars.Ribbon.GalleryItem galleryItem71 = new DevExpress.XtraBars.Ribbon.GalleryItem();
            DevExpress.XtraBars.Ribbon.GalleryItem galleryItem72 = new DevExpress.XtraBars.Ribbon.GalleryItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.backstageView = new DevExpress.XtraBars.Ribbon.BackstageViewControl();
            this.backstageClientControl = new DevExpress.XtraBars.Ribbon.BackstageViewClientControl();
            this.logoBox = new System.Windows.Forms.PictureBox();
            this.printClientControl = new DevExpress.XtraBars.Ribbon.BackstageViewClientControl();
            this.largeImages = new DevExpress.Utils.ImageCollection(this.components);
            this.backstageTab = new DevExpress.XtraBars.Ribbon.BackstageViewTabItem();
            this.backstageButtonOne = new DevExpress.XtraBars.Ribbon.BackstageViewButtonItem();
            this.backstageButtonTwo = new DevExpress.XtraBars.Ribbon.BackstageViewButtonItem();
            this.settingsButtonItem = new DevExpress.XtraBars.Ribbon.BackstageViewButtonItem();
            this.fileAssocButtonItem = new DevExpress.XtraBars.Ribbon.BackstageViewButtonItem();
            this.exitButtonItem = new DevExpress.XtraBars.Ribbon.BackstageViewButtonItem();
            this.smallImages = new DevExpress.Utils.ImageCollection(this.components);
            this.layoutGallery = new DevExpress.XtraBars.RibbonGalleryBarItem();
            this.rotateLayoutItem = new DevExpress.XtraBars.BarButtonItem();
            this.flipLayoutItem = new DevExpress.XtraBars.BarButtonItem();
            this.showIndicatorItem = new DevExpress.XtraBars.BarCheckItem();
            this.groupingToggleItem = new DevExpress.XtraBars.BarCheckItem();
            this.firstOptionItem = new DevExpress.XtraBars.BarCheckItem();
            this.replyButton = new DevExpress.XtraBars.BarButtonItem();
            this.forwardButton = new DevExpress.XtraBars.BarButtonItem();
            this.replyAllButton = new DevExpress.XtraBars.BarButtonItem();
            this.saveAttachmentItem = new DevExpress.XtraBars.BarButtonItem();
            this.openAttachmentItem = new DevExpress.XtraBars.BarButtonItem();
            this.deleteAttachmentItem = new DevExpress.XtraBars.BarButtonItem();
            this.markReadItem = new DevExpress.XtraBars.BarButtonItem();
            this.markUnreadItem = new DevExpress.XtraBars.BarButtonItem();
            this.checkOptionItem = new DevExpress.XtraBars.BarButtonItem();
            this.newMailItem = new DevExpress.XtraBars.BarButtonItem();
            this.newFolderItem = new DevExpress.XtraBars.BarButtonItem();
            this.closeItem = new DevExpress.XtraBars.BarButtonItem();
            this.optionsItem = new DevExpress.XtraBars.BarButtonItem();
            this.themeGallery = new DevExpress.XtraBars.RibbonGalleryBarItem();
            this.zoomEditItem = new DevExpress.XtraBars.BarEditItem();
            this.zoomTrackBar = new DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar();
            this.zoomInItem = new DevExpress.XtraBars.BarButtonItem();
            this.zoomOutItem = new DevExpress.XtraBars.BarButtonItem();
            this.fitWidthItem = new DevExpress.XtraBars.BarButtonItem();
            this.fitPageItem = new DevExpress.XtraBars.BarButtonItem();
            this.fontGallery = new DevExpress.XtraBars.RibbonGalleryBarItem();
            this.boldItem = new DevExpress.XtraBars.BarButtonItem();
            this.italicItem = new DevExpress.XtraBars.BarButtonItem();
            this.underlineItem = new DevExpress.XtraBars.BarButtonItem();
            this.alignLeftItem = new DevExpress.XtraBars.BarButtonItem();
            this.alignCenterItem = new DevExpress.XtraBars.BarButtonItem();
            this.alignRightItem = new DevExpress.XtraBars.BarButtonItem();
            this.exportPdfItem = new DevExpress.XtraBars.BarButtonItem();
            this.exportHtmlItem = new DevExpress.XtraBars.BarButtonItem();
            this.exportTextItem = new DevExpress.XtraBars.BarButtonItem();
            this.exportImageItem = new DevExpress.XtraBars.BarButtonItem();
            this.exportXmlItem = new DevExpress.XtraBars.BarButtonItem();
            this.exportCsvItem = new DevExpress.XtraBars.BarButtonItem();
            this.indexStartItem = new DevExpress.XtraBars.BarButtonItem();
            this.indexStopItem = new DevExpress.XtraBars.BarButtonItem();
            this.cancelJobButton = new DevExpress.XtraBars.BarButtonItem();
            this.propertiesItem = new DevExpress.XtraBars.BarButtonItem();
            this.exportAddToPdfItem = new DevExpress.XtraBars.BarButtonItem();
            this.deleteMailButton = new DevExpress.XtraBars.BarButtonItem();
            this.exportProfileEdit = new DevExpress.XtraBars.BarEditItem();
            this.profileComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.editProfileItem = new DevExpress.XtraBars.BarButtonItem();
            this.newProfileItem = new DevExpress.XtraBars.BarButtonItem();
            this.deleteProfileItem = new DevExpress.XtraBars.BarButtonItem();
            this.duplicateProfileItem = new DevExpress.XtraBars.BarButtonItem();
            this.renameProfileItem = new DevExpress.XtraBars.BarButtonItem();
            this.restoreDefaultsItem = new DevExpress.XtraBars.BarButtonItem();
            this.browseFolderItem = new DevExpress.XtraBars.BarButtonItem();
            this.downButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.advancedSearchCheck = new DevExpress.XtraBars.BarCheckItem();
            this.aboutItem = new DevExpress.XtraBars.BarButtonItem();
            this.loggingItem = new DevExpress.XtraBars.BarButtonItem();
            this.logFileItem = new DevExpress.XtraBars.BarButtonItem();
            this.documentationItem = new DevExpress.XtraBars.BarButtonItem();
            this.supportItem = new DevExpress.XtraBars.BarButtonItem();
            this.feedbackItem = new DevExpress.XtraBars.BarButtonItem();
            this.viewButtonGroup = new DevExpress.XtraBars.BarButtonGroup();
            this.exportButtonGroup = new DevExpress.XtraBars.BarButtonGroup();
            this.alignButtonGroup = new DevExpress.XtraBars.BarButtonGroup();
            this.helpMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.connectItem = new DevExpress.XtraBars.BarButtonItem();
            this.aboutMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.registrationItem = new DevExpress.XtraBars.BarButtonItem();
            this.buyNowItem = new DevExpress.XtraBars.BarButtonItem();
            this.checkUpdatesItem = new DevExpress.XtraBars.BarButtonItem();
            this.updateSettingsItem = new DevExpress.XtraBars.BarButtonItem();
            this.openLogFileItem = new DevExpress.XtraBars.BarButtonItem();
            this.openMailItem = new DevExpress.XtraBars.BarButtonItem();
            this.saveItem = new DevExpress.XtraBars.BarButtonItem();
            this.containerSensitiveItem = new DevExpress.XtraBars.BarButtonItem();
            this.moveItem = new DevExpress.XtraBars.BarButtonItem();
            this.openMailBackstageItem = new DevExpress.XtraBars.BarButtonItem();
            this.markReadItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.flagItem = new DevExpress.XtraBars.BarButtonItem();
            this.closeItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.backgroundActionItem = new DevExpress.XtraBars.BarButtonItem();
            this.mailPropertiesItem = new DevExpress.XtraBars.BarButtonItem();
            this.spareItem = new DevExpress.XtraBars.BarButtonItem();
            this.mailListViewMenu = new DevExpress.XtraBars.BarSubItem();
            this.mailListGroupingItem = new DevExpress.XtraBars.BarCheckItem();
            this.mailListSearchVisibleItem = new DevExpress.XtraBars.BarCheckItem();
            this.statusLabelItem = new DevExpress.XtraBars.BarStaticItem();
            this.pageSetupItem = new DevExpress.XtraBars.BarButtonItem();
            this.moreItem = new DevExpress.XtraBars.BarButtonItem();
            this.progressEditItem = new DevExpress.XtraBars.BarEditItem();
            this.progressBar = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.progressStatusItem = new DevExpress.XtraBars.BarStaticItem();
            this.loggingCheckItem = new DevExpress.XtraBars.BarCheckItem();
            this.forwardSecondaryButton = new DevExpress.XtraBars.BarButtonItem();
            this.searchEditItem = new DevExpress.XtraBars.BarEditItem();
            this.searchComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.searchButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.autoRefreshItem = new DevExpress.XtraBars.BarCheckItem();
            this.quickSearchRegexItem = new DevExpress.XtraBars.BarCheckItem();
            this.cancelItem = new DevExpress.XtraBars.BarButtonItem();
            this.saveAllItem = new DevExpress.XtraBars.BarButtonItem();
            this.findInMessageButton = new DevExpress.XtraBars.BarButtonItem();
            this.exportProfileStatusItem = new DevExpress.XtraBars.BarStaticItem();
            this.exportStatusItem = new DevExpress.XtraBars.BarStaticItem();
            this.searchTabPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.toolsGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.toolsExtraGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.searchGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.mailPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.mailActionsGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.mailPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.exportPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.exportGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.viewPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.tweaksGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.layoutGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.tableGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.appearanceGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.helpPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.helpGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.registrationGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.loggingGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.toolsPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.searchButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.statusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.helpControl = new Zaltenor.MV.Ribbon.Controls.HelpControl();
            this.exportControl = new Zaltenor.MV.Ribbon.Controls.ExportControl();
            this.projectsAndSearch = new Zaltenor.MV.Ribbon.Controls.ProjectsAndSearchControl();
            this.indexingProjectsNavGroup = new DevExpress.XtraNavBar.NavBarGroup();
            this.indexingProjectsNavContainer = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.projectsTree = new MailIndexer.UI.IndexingProjectsTreeDevX();
            this.projectsNavContainer = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.queryNavContainer = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.queryForm = new MailIndexer.UI.QueryForm();
            this.mailNavGroup = new DevExpress.XtraNavBar.NavBarGroup();
            this.advancedSearchGroup = new DevExpress.XtraNavBar.NavBarGroup();
            this.indexingNavGroup = new DevExpress.XtraNavBar.NavBarGroup();
            this.navPanel = new DevExpress.XtraEditors.PanelControl();
            this.indexWorker = new System.ComponentModel.BackgroundWorker();
            this.mailListContextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.viewContextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.trayContextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.indexRebuildItem = new DevExpress.XtraBars.BarButtonItem();
            this.recentFilesItem = new DevExpress.XtraBars.Ribbon.BackstageViewButtonItem();
            this.dockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.quickStartButtonItem = new DevExpress.XtraBars.Ribbon.BackstageViewButtonItem();
            this.mainSplitter = new System.Windows.Forms.Splitter();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.projectsGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.closeTabItem = new DevExpress.XtraBars.BarButtonItem();
            this.printMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.contentTabs = new DevExpress.XtraTab.XtraTabControl();
            this.mailTab = new DevExpress.XtraTab.XtraTabPage();
            this.attachmentsTab = new DevExpress.XtraTab.XtraTabPage();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.statusLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            this.backstageView.SuspendLayout();
            this.backstageClientControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.largeImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.smallImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.profileComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchButtonEdit)).BeginInit();
            this.projectsAndSearch.SuspendLayout();
            this.indexingProjectsNavContainer.SuspendLayout();
            this.projectsNavContainer.SuspendLayout();
            this.queryNavContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navPanel)).BeginInit();
            this.navPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mailListContextMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewContextMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trayContextMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contentTabs)).BeginInit();
            this.contentTabs.SuspendLayout();
            this.mailTab.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbonControl
            // 
            this.ribbonControl.ApplicationButtonDropDownControl = this.backstageView;
            this.ribbonControl.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject(StringTable.GetText1535()))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject(StringTable.GetText1536()))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject(StringTable.GetText1537()))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject(StringTable.GetText1538()))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject(StringTable.GetText1539())))});
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Images = this.smallImages;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem,
            this.layoutGallery,
            this.rotateLayoutItem,
            this.flipLayoutItem,
            this.showIndicatorItem,
            this.groupingToggleItem,
            this.firstOptionItem,
            this.replyButton,
            this.forwardButton,
            this.replyAllButton,
            this.saveAttachmentItem,
            this.openAttachmentItem,
            this.deleteAttachmentItem,
            this.markReadItem,
            this.markUnreadItem,
            this.checkOptionItem,
            this.newMailItem,
            this.newFolderItem,
            this.closeItem,
            this.optionsItem,
            this.themeGallery,
            this.zoomEditItem,
            this.zoomInItem,
            this.zoomOutItem,
            this.fitWidthItem,
            this.fitPageItem,
            this.fontGallery,
            this.boldItem,
            this.italicItem,
            this.underlineItem,
            this.alignLeftItem,
            this.alignCenterItem,
            this.alignRightItem,
            this.exportPdfItem,
            this.exportHtmlItem,
            this.exportTextItem,
            this.exportImageItem,
            this.exportXmlItem,
            this.exportCsvItem,
            this.indexStartItem,
            this.indexStopItem,
            this.cancelJobButton,
            this.propertiesItem,
            this.exportAddToPdfItem,
            this.deleteMailButton,
            this.exportProfileEdit,
            this.editProfileItem,
            this.newProfileItem,
            this.deleteProfileItem,
            this.duplicateProfileItem,
            this.renameProfileItem,
            this.restoreDefaultsItem,
            this.browseFolderItem,
            this.downButtonItem,
            this.advancedSearchCheck,
            this.aboutItem,
            this.loggingItem,
            this.logFileItem,
            this.documentationItem,
            this.supportItem,
            this.feedbackItem,
            this.viewButtonGroup,
            this.exportButtonGroup,
            this.alignButtonGroup,
            this.helpMenuItem,
            this.connectItem,
            this.aboutMenuItem,
            this.registrationItem,
            this.buyNowItem,
            this.checkUpdatesItem,
            this.updateSettingsItem,
            this.openLogFileItem,
            this.openMailItem,
            this.saveItem,
            this.containerSensitiveItem,
            this.moveItem,
            this.openMailBackstageItem,
            this.markReadItem2,
            this.flagItem,
            this.closeItem2,
            this.backgroundActionItem,
            this.mailPropertiesItem,
            this.spareItem,
            this.mailListViewMenu,
            this.mailListGroupingItem,
            this.mailListSearchVisibleItem,
            this.statusLabelItem,
            this.pageSetupItem,
            this.moreItem,
            this.progressEditItem,
            this.progressStatusItem,
            this.loggingCheckItem,
            this.forwardSecondaryButton,
            this.searchEditItem,
            this.quickSearchRegexItem,
            this.searchButtonItem,
            this.autoRefreshItem,
            this.cancelItem,
            this.saveAllItem,
            this.findInMessageButton,
            this.exportProfileStatusItem,
            this.exportStatusItem});
            this.ribbonControl.LargeImages = this.largeImages;
            resources.ApplyResources(this.ribbonControl, StringTable.GetText1540());
            this.ribbonControl.MaxItemId = 17;
            this.ribbonControl.Name = StringTable.GetText1540();
            this.ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.searchTabPage,
            this.mailPage,
            this.exportPage,
            this.viewPage,
            this.helpPage});
            this.ribbonControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.zoomTrackBar,
            this.profileComboBox,
            this.searchButtonEdit,
            this.progressBar,
            this.searchComboBox});
            this.ribbonControl.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2010;
            this.ribbonControl.StatusBar = this.statusBar;
            this.ribbonControl.TransparentEditors = true;
            this.ribbonControl.BeforeApplicationButtonContentControlShow += new System.EventHandler(this.UpdateBackstageEnabled);
            this.ribbonControl.ShowCustomizationMenu += new DevExpress.XtraBars.Ribbon.RibbonCustomizationMenuEventHandler(this.OnCustomizationMenuPopup);
            // 
            // backstageView
            // 
            this.backstageView.ColorScheme = DevExpress.XtraBars.Ribbon.RibbonControlColorScheme.Default;
            this.backstageView.Controls.Add(this.backstageClientControl);
            this.backstageView.Controls.Add(this.printClientControl);
            this.backstageView.Images = this.largeImages;
            this.backstageView.Items.Add(this.backstageTab);
            this.backstageView.Items.Add(this.backstageButtonOne);
            this.backstageView.Items.Add(this.backstageButtonTwo);
            this.backstageView.Items.Add(this.settingsButtonItem);
            this.backstageView.Items.Add(this.fileAssocButtonItem);
            this.backstageView.Items.Add(this.exitButtonItem);
            resources.ApplyResources(this.backstageView, StringTable.GetText1541());
            this.backstageView.Name = StringTable.GetText1541();
            this.backstageView.Ribbon = this.ribbonControl;
            this.backstageView.SelectedTabIndex = 0;
            this.backstageView.ShowImage = false;
            this.backstageView.ItemClick += new DevExpress.XtraBars.Ribbon.BackstageViewItemEventHandler(this.OnBackstageItemClick);
            // 
            // backstageClientControl
            // 
            this.backstageClientControl.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            resources.ApplyResources(this.backstageClientControl, StringTable.GetText1542());
            this.backstageClientControl.Controls.Add(this.logoBox);
            this.backstageClientControl.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.backstageClientControl.Name = StringTable.GetText1542();
            // 
            // logoBox
            // 
            this.logoBox.BackgroundImage = global::Licensing.LocalizedResources.Image23();
            resources.ApplyResources(this.logoBox, StringTable.GetText1543());
            this.logoBox.Name = StringTable.GetText1543();
            this.logoBox.TabStop = false;
            // 
            // printClientControl
            // 
            resources.ApplyResources(this.printClientControl, StringTable.GetText1544());
            this.printClientControl.Name = StringTable.GetText1544();
            // 
            // largeImages
            // 
            resources.ApplyResources(this.largeImages, StringTable.GetText1545());
            this.largeImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject(StringTable.GetText1546())));
            this.largeImages.Images.SetKeyName(0, StringTable.GetText1547());
            this.largeImages.Images.SetKeyName(1, StringTable.GetText1548());
            this.largeImages.Images.SetKeyName(2, StringTable.GetText1549());
            this.largeImages.Images.SetKeyName(3, StringTable.GetText1550());
            this.largeImages.Images.SetKeyName(4, StringTable.GetText1551());
            this.largeImages.Images.SetKeyName(5, StringTable.GetText1552());
            this.largeImages.Images.SetKeyName(6, StringTable.GetText1553());
            this.largeImages.Images.SetKeyName(7, StringTable.GetText1554());
            this.largeImages.Images.SetKeyName(8, StringTable.GetText1555());
            this.largeImages.Images.SetKeyName(9, StringTable.GetText1556());
            this.largeImages.Images.SetKeyName(10, StringTable.GetText1557());
            this.largeImages.Images.SetKeyName(11, StringTable.GetText1558());
            this.largeImages.Images.SetKeyName(12, StringTable.GetText1559());
            this.largeImages.Images.SetKeyName(13, StringTable.GetText1560());
            this.largeImages.Images.SetKeyName(14, StringTable.GetText1561());
            this.largeImages.Images.SetKeyName(15, StringTable.GetText1562());
            this.largeImages.Images.SetKeyName(16, StringTable.GetText1563());
            this.largeImages.Images.SetKeyName(17, StringTable.GetText1564());
            this.largeImages.Images.SetKeyName(18, StringTable.GetText1565());
            this.largeImages.Images.SetKeyName(19, StringTable.GetText1566());
            this.largeImages.Images.SetKeyName(20, StringTable.GetText1567());
            this.largeImages.Images.SetKeyName(21, StringTable.GetText1568());
            this.largeImages.Images.SetKeyName(22, StringTable.GetText1569());
            this.largeImages.Images.SetKeyName(23, StringTable.GetText1570());
            this.largeImages.Images.SetKeyName(24, StringTable.GetText1571());
            this.largeImages.Images.SetKeyName(25, StringTable.GetText1572());
            this.largeImages.Images.SetKeyName(26, StringTable.GetText1573());
            this.largeImages.Images.SetKeyName(27, StringTable.GetText1574());
            this.largeImages.Images.SetKeyName(28, StringTable.GetText1575());
            this.largeImages.Images.SetKeyName(29, StringTable.GetText1576());
            // 
            // backstageTab
            // 
            resources.ApplyResources(this.backstageTab, StringTable.GetText1577());
            this.backstageTab.ContentControl = this.printClientControl;
            this.backstageTab.ImageIndex = 6;
            this.backstageTab.Name = StringTable.GetText1577();
            this.backstageTab.Selected = false;
            this.backstageTab.Visible = false;
            this.backstageTab.SelectedChanged += new DevExpress.XtraBars.Ribbon.BackstageViewItemEventHandler(this.OnBackstageItemPreview);
            // 
            // backstageButtonOne
            // 
            resources.ApplyResources(this.backstageButtonOne, StringTable.GetText1578());
            this.backstageButtonOne.ImageIndex = 6;
            this.backstageButtonOne.Name = StringTable.GetText1578();
            this.backstageButtonOne.ItemClick += new DevExpress.XtraBars.Ribbon.BackstageViewItemEventHandler(this.PrintGridClick);
            // 
            // backstageButtonTwo
            // 
            resources.ApplyResources(this.backstageButtonTwo, StringTable.GetText1579());
            this.backstageButtonTwo.ImageIndex = 26;
            this.backstageButtonTwo.Name = StringTable.GetText1579();
            this.backstageButtonTwo.ItemClick += new DevExpress.XtraBars.Ribbon.BackstageViewItemEventHandler(this.PrintPreviewClick);
            // 
            // settingsButtonItem
            // 
            resources.ApplyResources(this.settingsButtonItem, StringTable.GetText1580());
            this.settingsButtonItem.ImageIndex = 12;
            this.settingsButtonItem.Name = StringTable.GetText1580();
            this.settingsButtonItem.ItemClick += new DevExpress.XtraBars.Ribbon.BackstageViewItemEventHandler(this.OnSettingsClick);
            // 
            // fileAssocButtonItem
            // 
            resources.ApplyResources(this.fileAssocButtonItem, StringTable.GetText1581());
            this.fileAssocButtonItem.ImageIndex = 23;
            this.fileAssocButtonItem.Name = StringTable.GetText1581();
            this.fileAssocButtonItem.ItemClick += new DevExpress.XtraBars.Ribbon.BackstageViewItemEventHandler(this.OnFileAssociationsClick);
            // 
            // exitButtonItem
            // 
            resources.ApplyResources(this.exitButtonItem, StringTable.GetText1582());
            this.exitButtonItem.ImageIndex = 22;
            this.exitButtonItem.Name = StringTable.GetText1582();
            this.exitButtonItem.ItemClick += new DevExpress.XtraBars.Ribbon.BackstageViewItemEventHandler(this.OnExitBackstageClick);
            // 
            // smallImages
            // 
            this.smallImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject(StringTable.GetText1583())));
            this.smallImages.Images.SetKeyName(0, StringTable.GetText1584());
            this.smallImages.Images.SetKeyName(1, StringTable.GetText1585());
            this.smallImages.Images.SetKeyName(2, StringTable.GetText1586());
            this.smallImages.Images.SetKeyName(3, StringTable.GetText1587());
            this.smallImages.Images.SetKeyName(4, StringTable.GetText1588());
            this.smallImages.Images.SetKeyName(5, StringTable.GetText1589());
            this.smallImages.Images.SetKeyName(6, StringTable.GetText1590());
            this.smallImages.Images.SetKeyName(7, StringTable.GetText1591());
            this.smallImages.Images.SetKeyName(8, StringTable.GetText1592());
            this.smallImages.Images.SetKeyName(9, StringTable.GetText1593());
            this.smallImages.Images.SetKeyName(10, StringTable.GetText1594());
            this.smallImages.Images.SetKeyName(11, StringTable.GetText1595());
            this.smallImages.Images.SetKeyName(12, StringTable.GetText1596());
            this.smallImages.Images.SetKeyName(13, StringTable.GetText1597());
            this.smallImages.Images.SetKeyName(14, StringTable.GetText1598());
            this.smallImages.Images.SetKeyName(15, StringTable.GetText1599());
            this.smallImages.Images.SetKeyName(16, StringTable.GetText1600());
            this.smallImages.Images.SetKeyName(17, StringTable.GetText1601());
            this.smallImages.Images.SetKeyName(18, StringTable.GetText1602());
            this.smallImages.Images.SetKeyName(19, StringTable.GetText1603());
            this.smallImages.Images.SetKeyName(20, StringTable.GetText1604());
            this.smallImages.Images.SetKeyName(21, StringTable.GetText1605());
            this.smallImages.Images.SetKeyName(22, StringTable.GetText1606());
            this.smallImages.Images.SetKeyName(23, StringTable.GetText1607());
            this.smallImages.Images.SetKeyName(24, StringTable.GetText1608());
            this.smallImages.Images.SetKeyName(25, StringTable.GetText1609());
            this.smallImages.Images.SetKeyName(26, StringTable.GetText1610());
            this.smallImages.Images.SetKeyName(27, StringTable.GetText1611());
            this.smallImages.Images.SetKeyName(28, StringTable.GetText1612());
            this.smallImages.Images.SetKeyName(29, StringTable.GetText1613());
            this.smallImages.Images.SetKeyName(30, StringTable.GetText1614());
            this.smallImages.Images.SetKeyName(31, StringTable.GetText1615());
            this.smallImages.Images.SetKeyName(32, StringTable.GetText1616());
            this.smallImages.Images.SetKeyName(33, StringTable.GetText1617());
            this.smallImages.Images.SetKeyName(34, StringTable.GetText1618());
            this.smallImages.Images.SetKeyName(35, StringTable.GetText1574());
            this.smallImages.Images.SetKeyName(36, StringTable.GetText1619());
            this.smallImages.Images.SetKeyName(37, StringTable.GetText1620());
            // 
            // layoutGallery
            // 
            resources.ApplyResources(this.layoutGallery, StringTable.GetText1621());
            this.layoutGallery.Id = 1;
            this.layoutGallery.Name = StringTable.GetText1621();
            // 
            // rotateLayoutItem
            // 
            resources.ApplyResources(this.rotateLayoutItem, StringTable.GetText1622());
            this.rotateLayoutItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1623())));
            this.rotateLayoutItem.Id = 2;
            this.rotateLayoutItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1624())));
            this.rotateLayoutItem.Name = StringTable.GetText1622();
            this.rotateLayoutItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RotateLayoutClick);
            // 
            // showIndicatorItem
            // 
            resources.ApplyResources(this.showIndicatorItem, StringTable.GetText1625());
            this.showIndicatorItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1626())));
            this.showIndicatorItem.Id = 99;
            this.showIndicatorItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1627())));
            this.showIndicatorItem.Name = StringTable.GetText1625();
            this.showIndicatorItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ToggleIndicator);
            // 
            // flipLayoutItem
            // 
            resources.ApplyResources(this.flipLayoutItem, StringTable.GetText1628());
            this.flipLayoutItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1629())));
            this.flipLayoutItem.Id = 3;
            this.flipLayoutItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1630())));
            this.flipLayoutItem.Name = StringTable.GetText1628();
            this.flipLayoutItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FlipLayoutClick);
            // 
            // groupingToggleItem
            // 
            resources.ApplyResources(this.groupingToggleItem, StringTable.GetText1631());
            this.groupingToggleItem.CloseSubMenuOnClick = false;
            this.groupingToggleItem.Id = 4;
            this.groupingToggleItem.Name = StringTable.GetText1631();
            this.groupingToggleItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.SaveSecondOption);
            // 
            // firstOptionItem
            // 
            resources.ApplyResources(this.firstOptionItem, StringTable.GetText1632());
            this.firstOptionItem.CloseSubMenuOnClick = false;
            this.firstOptionItem.Id = 5;
            this.firstOptionItem.Name = StringTable.GetText1632();
            this.firstOptionItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.SaveFirstOption);
            // 
            // replyButton
            // 
            resources.ApplyResources(this.replyButton, StringTable.GetText1633());
            this.replyButton.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1634())));
            this.replyButton.Id = 8;
            this.replyButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control);
            this.replyButton.Name = StringTable.GetText1633();
            this.replyButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnReplyClick);
            // 
            // forwardButton
            // 
            resources.ApplyResources(this.forwardButton, StringTable.GetText1635());
            this.forwardButton.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1636())));
            this.forwardButton.Id = 9;
            this.forwardButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control);
            this.forwardButton.Name = StringTable.GetText1635();
            this.forwardButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnEditAndForwardClick);
            // 
            // replyAllButton
            // 
            resources.ApplyResources(this.replyAllButton, StringTable.GetText1637());
            this.replyAllButton.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1638())));
            this.replyAllButton.Id = 10;
            this.replyAllButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control);
            this.replyAllButton.Name = StringTable.GetText1637();
            this.replyAllButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnReplyAllClick);
            // 
            // saveAttachmentItem
            // 
            resources.ApplyResources(this.saveAttachmentItem, StringTable.GetText1639());
            this.saveAttachmentItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1640())));
            this.saveAttachmentItem.Id = 17;
            this.saveAttachmentItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control);
            this.saveAttachmentItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1641())));
            this.saveAttachmentItem.Name = StringTable.GetText1639();
            // 
            // openAttachmentItem
            // 
            this.openAttachmentItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.openAttachmentItem, StringTable.GetText1642());
            this.openAttachmentItem.CloseSubMenuOnClick = false;
            this.openAttachmentItem.Id = 25;
            this.openAttachmentItem.Name = StringTable.GetText1642();
            // 
            // deleteAttachmentItem
            // 
            this.deleteAttachmentItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.deleteAttachmentItem, StringTable.GetText1643());
            this.deleteAttachmentItem.CloseSubMenuOnClick = false;
            this.deleteAttachmentItem.Id = 26;
            this.deleteAttachmentItem.Name = StringTable.GetText1643();
            // 
            // markReadItem
            // 
            this.markReadItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.markReadItem, StringTable.GetText1644());
            this.markReadItem.CloseSubMenuOnClick = false;
            this.markReadItem.Id = 27;
            this.markReadItem.Name = StringTable.GetText1644();
            // 
            // markUnreadItem
            // 
            this.markUnreadItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.markUnreadItem, StringTable.GetText1645());
            this.markUnreadItem.CloseSubMenuOnClick = false;
            this.markUnreadItem.Id = 28;
            this.markUnreadItem.Name = StringTable.GetText1645();
            // 
            // checkOptionItem
            // 
            this.checkOptionItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.checkOptionItem, StringTable.GetText1646());
            this.checkOptionItem.CloseSubMenuOnClick = false;
            this.checkOptionItem.Id = 29;
            this.checkOptionItem.Name = StringTable.GetText1646();
            // 
            // newMailItem
            // 
            resources.ApplyResources(this.newMailItem, StringTable.GetText1647());
            this.newMailItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1648())));
            this.newMailItem.Id = 32;
            this.newMailItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1649())));
            this.newMailItem.Name = StringTable.GetText1647();
            // 
            // newFolderItem
            // 
            resources.ApplyResources(this.newFolderItem, StringTable.GetText1650());
            this.newFolderItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1651())));
            this.newFolderItem.Id = 33;
            this.newFolderItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1652())));
            this.newFolderItem.Name = StringTable.GetText1650();
            // 
            // closeItem
            // 
            resources.ApplyResources(this.closeItem, StringTable.GetText1653());
            this.closeItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1654())));
            this.closeItem.Id = 34;
            this.closeItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1655())));
            this.closeItem.Name = StringTable.GetText1653();
            // 
            // optionsItem
            // 
            resources.ApplyResources(this.optionsItem, StringTable.GetText1656());
            this.optionsItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1657())));
            this.optionsItem.Id = 35;
            this.optionsItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1658())));
            this.optionsItem.Name = StringTable.GetText1656();
            // 
            // themeGallery
            // 
            resources.ApplyResources(this.themeGallery, StringTable.GetText1659());
            this.themeGallery.Gallery.Appearance.ItemCaptionAppearance.Hovered.Options.UseFont = true;
            this.themeGallery.Gallery.Appearance.ItemCaptionAppearance.Hovered.Options.UseTextOptions = true;
            this.themeGallery.Gallery.Appearance.ItemCaptionAppearance.Hovered.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.themeGallery.Gallery.Appearance.ItemCaptionAppearance.Normal.Options.UseFont = true;
            this.themeGallery.Gallery.Appearance.ItemCaptionAppearance.Normal.Options.UseTextOptions = true;
            this.themeGallery.Gallery.Appearance.ItemCaptionAppearance.Normal.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.themeGallery.Gallery.Appearance.ItemCaptionAppearance.Pressed.Options.UseFont = true;
            this.themeGallery.Gallery.Appearance.ItemCaptionAppearance.Pressed.Options.UseTextOptions = true;
            this.themeGallery.Gallery.Appearance.ItemCaptionAppearance.Pressed.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.themeGallery.Gallery.ColumnCount = 4;
            galleryItem61.Checked = true;
            galleryItem61.Tag = StringTable.GetText1500();
            galleryItem62.Tag = StringTable.GetText1501();
            galleryItem63.Tag = StringTable.GetText1502();
            galleryItem64.Tag = StringTable.GetText1503();
            galleryItemGroup20.Items.AddRange(new DevExpress.XtraBars.Ribbon.GalleryItem[] {
            galleryItem61,
            galleryItem62,
            galleryItem63,
            galleryItem64});
            this.themeGallery.Gallery.Groups.AddRange(new DevExpress.XtraBars.Ribbon.GalleryItemGroup[] {
            galleryItemGroup20});
            this.themeGallery.Gallery.ImageSize = new System.Drawing.Size(32, 32);
            this.themeGallery.Gallery.ItemCheckMode = DevExpress.XtraBars.Ribbon.Gallery.ItemCheckMode.SingleRadio;
            this.themeGallery.Gallery.RowCount = 1;
            this.themeGallery.Gallery.ShowItemText = true;
            this.themeGallery.Id = 36;
            this.themeGallery.Name = StringTable.GetText1659();
            this.themeGallery.GalleryInitDropDownGallery += new DevExpress.XtraBars.Ribbon.InplaceGalleryEventHandler(this.OnInplaceGalleryShown);
            // 
            // zoomEditItem
            // 
            this.zoomEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.zoomEditItem.Edit = this.zoomTrackBar;
            this.zoomEditItem.EditValue = 10;
            this.zoomEditItem.Id = 38;
            this.zoomEditItem.Name = StringTable.GetText1660();
            resources.ApplyResources(this.zoomEditItem, StringTable.GetText1660());
            // 
            // zoomTrackBar
            // 
            this.zoomTrackBar.Alignment = DevExpress.Utils.VertAlignment.Center;
            this.zoomTrackBar.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.zoomTrackBar.AllowUseMiddleValue = true;
            this.zoomTrackBar.Maximum = 50;
            this.zoomTrackBar.Middle = 10;
            this.zoomTrackBar.Minimum = 1;
            this.zoomTrackBar.Name = StringTable.GetText1661();
            this.zoomTrackBar.ScrollThumbStyle = DevExpress.XtraEditors.Repository.ScrollThumbStyle.ArrowDownRight;
            // 
            // zoomInItem
            // 
            this.zoomInItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.zoomInItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.zoomInItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1662())));
            resources.ApplyResources(this.zoomInItem, StringTable.GetText1663());
            this.zoomInItem.Id = 39;
            this.zoomInItem.Name = StringTable.GetText1663();
            this.zoomInItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnPlaceholderClick);
            // 
            // zoomOutItem
            // 
            this.zoomOutItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.zoomOutItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.zoomOutItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1664())));
            resources.ApplyResources(this.zoomOutItem, StringTable.GetText1665());
            this.zoomOutItem.Id = 40;
            this.zoomOutItem.Name = StringTable.GetText1665();
            this.zoomOutItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSecondPlaceholderClick);
            // 
            // fitWidthItem
            // 
            resources.ApplyResources(this.fitWidthItem, StringTable.GetText1666());
            this.fitWidthItem.Enabled = false;
            this.fitWidthItem.Id = 42;
            this.fitWidthItem.Name = StringTable.GetText1666();
            // 
            // fitPageItem
            // 
            resources.ApplyResources(this.fitPageItem, StringTable.GetText1667());
            this.fitPageItem.Enabled = false;
            this.fitPageItem.Id = 43;
            this.fitPageItem.Name = StringTable.GetText1667();
            // 
            // fontGallery
            // 
            resources.ApplyResources(this.fontGallery, StringTable.GetText1668());
            this.fontGallery.Gallery.Appearance.ItemCaptionAppearance.Disabled.Options.UseFont = true;
            this.fontGallery.Gallery.Appearance.ItemCaptionAppearance.Hovered.Options.UseFont = true;
            this.fontGallery.Gallery.Appearance.ItemCaptionAppearance.Hovered.Options.UseTextOptions = true;
            this.fontGallery.Gallery.Appearance.ItemCaptionAppearance.Hovered.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.fontGallery.Gallery.Appearance.ItemCaptionAppearance.Normal.Options.UseFont = true;
            this.fontGallery.Gallery.Appearance.ItemCaptionAppearance.Normal.Options.UseTextOptions = true;
            this.fontGallery.Gallery.Appearance.ItemCaptionAppearance.Normal.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.fontGallery.Gallery.Appearance.ItemCaptionAppearance.Pressed.Options.UseFont = true;
            this.fontGallery.Gallery.Appearance.ItemCaptionAppearance.Pressed.Options.UseTextOptions = true;
            this.fontGallery.Gallery.Appearance.ItemCaptionAppearance.Pressed.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.fontGallery.Gallery.ColumnCount = 4;
            galleryItem65.Tag = StringTable.GetText1504();
            galleryItem66.Tag = StringTable.GetText1505();
            galleryItem67.Tag = StringTable.GetText1506();
            galleryItem68.Tag = StringTable.GetText1507();
            galleryItem69.Tag = StringTable.GetText1508();
            galleryItem70.Tag = StringTable.GetText1509();
            galleryItem71.Tag = StringTable.GetText1510();
            galleryItem72.Checked = true;
            galleryItem72.Tag = StringTable.GetText1511();
            galleryItemGroup21.Items.AddRange(new DevExpress.XtraBars.Ribbon.GalleryItem[] {
            galleryItem65,
            galleryItem66,
            galleryItem67,
            galleryItem68,
            galleryItem69,
            galleryItem70,
            galleryItem71,
            galleryItem72});
            this.fontGallery.Gallery.Groups.AddRange(new DevExpress.XtraBars.Ribbon.GalleryItemGroup[] {
            galleryItemGroup21});
            this.fontGallery.Gallery.ImageSize = new System.Drawing.Size(32, 32);
            this.fontGallery.Gallery.ItemCheckMode = DevExpress.XtraBars.Ribbon.Gallery.ItemCheckMode.SingleRadio;
            this.fontGallery.Gallery.RowCount = 2;
            this.fontGallery.Gallery.ShowItemText = true;
            this.fontGallery.Id = 44;
            this.fontGallery.Name = StringTable.GetText1668();
            this.fontGallery.GalleryItemClick += new DevExpress.XtraBars.Ribbon.GalleryItemClickEventHandler(this.OnGalleryItemClick);
            this.fontGallery.GalleryInitDropDownGallery += new DevExpress.XtraBars.Ribbon.InplaceGalleryEventHandler(this.OnInplaceGalleryShown);
            // 
            // boldItem
            // 
            this.boldItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.boldItem, StringTable.GetText1669());
            this.boldItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1670())));
            this.boldItem.Id = 45;
            this.boldItem.Name = StringTable.GetText1669();
            // 
            // italicItem
            // 
            this.italicItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.italicItem, StringTable.GetText1671());
            this.italicItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1672())));
            this.italicItem.Id = 46;
            this.italicItem.Name = StringTable.GetText1671();
            // 
            // underlineItem
            // 
            this.underlineItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.underlineItem, StringTable.GetText1673());
            this.underlineItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1674())));
            this.underlineItem.Id = 47;
            this.underlineItem.Name = StringTable.GetText1673();
            // 
            // alignLeftItem
            // 
            this.alignLeftItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.alignLeftItem, StringTable.GetText1675());
            this.alignLeftItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1676())));
            this.alignLeftItem.Id = 48;
            this.alignLeftItem.Name = StringTable.GetText1675();
            // 
            // alignCenterItem
            // 
            this.alignCenterItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.alignCenterItem, StringTable.GetText1677());
            this.alignCenterItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1678())));
            this.alignCenterItem.Id = 49;
            this.alignCenterItem.Name = StringTable.GetText1677();
            // 
            // alignRightItem
            // 
            resources.ApplyResources(this.alignRightItem, StringTable.GetText1679());
            this.alignRightItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1680())));
            this.alignRightItem.Id = 50;
            this.alignRightItem.Name = StringTable.GetText1679();
            // 
            // exportPdfItem
            // 
            resources.ApplyResources(this.exportPdfItem, StringTable.GetText1681());
            this.exportPdfItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1682())));
            this.exportPdfItem.Id = 51;
            this.exportPdfItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1683())));
            this.exportPdfItem.Name = StringTable.GetText1681();
            // 
            // exportHtmlItem
            // 
            resources.ApplyResources(this.exportHtmlItem, StringTable.GetText1684());
            this.exportHtmlItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1685())));
            this.exportHtmlItem.Id = 52;
            this.exportHtmlItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1686())));
            this.exportHtmlItem.Name = StringTable.GetText1684();
            // 
            // exportTextItem
            // 
            resources.ApplyResources(this.exportTextItem, StringTable.GetText1687());
            this.exportTextItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1688())));
            this.exportTextItem.Id = 53;
            this.exportTextItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1689())));
            this.exportTextItem.Name = StringTable.GetText1687();
            // 
            // exportImageItem
            // 
            resources.ApplyResources(this.exportImageItem, StringTable.GetText1690());
            this.exportImageItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1691())));
            this.exportImageItem.Id = 54;
            this.exportImageItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1692())));
            this.exportImageItem.Name = StringTable.GetText1690();
            // 
            // exportXmlItem
            // 
            resources.ApplyResources(this.exportXmlItem, StringTable.GetText1693());
            this.exportXmlItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1694())));
            this.exportXmlItem.Id = 55;
            this.exportXmlItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1695())));
            this.exportXmlItem.Name = StringTable.GetText1693();
            // 
            // exportCsvItem
            // 
            resources.ApplyResources(this.exportCsvItem, StringTable.GetText1696());
            this.exportCsvItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1697())));
            this.exportCsvItem.Id = 56;
            this.exportCsvItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1698())));
            this.exportCsvItem.Name = StringTable.GetText1696();
            // 
            // indexStartItem
            // 
            resources.ApplyResources(this.indexStartItem, StringTable.GetText1699());
            this.indexStartItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1700())));
            this.indexStartItem.Id = 12;
            this.indexStartItem.Name = StringTable.GetText1699();
            // 
            // indexStopItem
            // 
            this.indexStopItem.ActAsDropDown = true;
            this.indexStopItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.indexStopItem, StringTable.GetText1701());
            this.indexStopItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1702())));
            this.indexStopItem.Id = 15;
            this.indexStopItem.Name = StringTable.GetText1701();
            // 
            // cancelJobButton
            // 
            resources.ApplyResources(this.cancelJobButton, StringTable.GetText1703());
            this.cancelJobButton.Id = 97;
            this.cancelJobButton.ImageIndex = 6;
            this.cancelJobButton.LargeGlyph = global::Licensing.LocalizedResources.Image38();
            this.cancelJobButton.Name = StringTable.GetText1703();
            this.cancelJobButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnStopJobClick);
            // 
            // propertiesItem
            // 
            resources.ApplyResources(this.propertiesItem, StringTable.GetText1704());
            this.propertiesItem.Id = 100;
            this.propertiesItem.ImageIndex = 24;
            this.propertiesItem.Name = StringTable.GetText1704();
            this.propertiesItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnMailPropertiesClick);
            // 
            // exportAddToPdfItem
            // 
            resources.ApplyResources(this.exportAddToPdfItem, StringTable.GetText1705());
            this.exportAddToPdfItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1706())));
            this.exportAddToPdfItem.Id = 101;
            this.exportAddToPdfItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1707())));
            this.exportAddToPdfItem.Name = StringTable.GetText1705();
            this.exportAddToPdfItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAddToPdfClick);
            // 
            // deleteMailButton
            // 
            resources.ApplyResources(this.deleteMailButton, StringTable.GetText1708());
            this.deleteMailButton.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1709())));
            this.deleteMailButton.Id = 102;
            this.deleteMailButton.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1710())));
            this.deleteMailButton.Name = StringTable.GetText1708();
            this.deleteMailButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnBackgroundActionClick);
            // 
            // exportProfileEdit
            // 
            resources.ApplyResources(this.exportProfileEdit, StringTable.GetText1711());
            this.exportProfileEdit.Edit = this.profileComboBox;
            this.exportProfileEdit.Id = 103;
            this.exportProfileEdit.Name = StringTable.GetText1711();
            this.exportProfileEdit.EditValueChanged += new System.EventHandler(this.OnExportProfileChanged);
            // 
            // profileComboBox
            // 
            this.profileComboBox.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this.profileComboBox, StringTable.GetText1712());
            this.profileComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject(StringTable.GetText1713()))))});
            this.profileComboBox.DropDownRows = 20;
            this.profileComboBox.Name = StringTable.GetText1712();
            this.profileComboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // editProfileItem
            // 
            resources.ApplyResources(this.editProfileItem, StringTable.GetText1714());
            this.editProfileItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1715())));
            this.editProfileItem.Id = 104;
            this.editProfileItem.Name = StringTable.GetText1714();
            this.editProfileItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnEditProfileClick);
            // 
            // newProfileItem
            // 
            resources.ApplyResources(this.newProfileItem, StringTable.GetText1716());
            this.newProfileItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1717())));
            this.newProfileItem.Id = 105;
            this.newProfileItem.Name = StringTable.GetText1716();
            this.newProfileItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnNewProfileClick);
            // 
            // deleteProfileItem
            // 
            resources.ApplyResources(this.deleteProfileItem, StringTable.GetText1718());
            this.deleteProfileItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1719())));
            this.deleteProfileItem.Id = 106;
            this.deleteProfileItem.Name = StringTable.GetText1718();
            this.deleteProfileItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DeleteProfileClick);
            // 
            // duplicateProfileItem
            // 
            resources.ApplyResources(this.duplicateProfileItem, StringTable.GetText1720());
            this.duplicateProfileItem.Id = 110;
            this.duplicateProfileItem.Name = StringTable.GetText1720();
            // 
            // renameProfileItem
            // 
            resources.ApplyResources(this.renameProfileItem, StringTable.GetText1721());
            this.renameProfileItem.Id = 111;
            this.renameProfileItem.Name = StringTable.GetText1721();
            // 
            // restoreDefaultsItem
            // 
            resources.ApplyResources(this.restoreDefaultsItem, StringTable.GetText1722());
            this.restoreDefaultsItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1723())));
            this.restoreDefaultsItem.Id = 113;
            this.restoreDefaultsItem.Name = StringTable.GetText1722();
            this.restoreDefaultsItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRestoreDefaultsClick);
            // 
            // browseFolderItem
            // 
            this.browseFolderItem.Enabled = false;
            this.browseFolderItem.Id = 114;
            this.browseFolderItem.Name = StringTable.GetText1724();
            // 
            // downButtonItem
            // 
            this.downButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.downButtonItem, StringTable.GetText1725());
            this.downButtonItem.Id = 115;
            this.downButtonItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1726())));
            this.downButtonItem.Name = StringTable.GetText1725();
            this.downButtonItem.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.PlainTextBodyClick);
            // 
            // advancedSearchCheck
            // 
            resources.ApplyResources(this.advancedSearchCheck, StringTable.GetText1727());
            this.advancedSearchCheck.Id = 116;
            this.advancedSearchCheck.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1728())));
            this.advancedSearchCheck.Name = StringTable.GetText1727();
            this.advancedSearchCheck.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.advancedSearchCheck.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ToggleAdvancedSearch);
            // 
            // aboutItem
            // 
            resources.ApplyResources(this.aboutItem, StringTable.GetText1729());
            this.aboutItem.Id = 119;
            this.aboutItem.Name = StringTable.GetText1729();
            // 
            // loggingItem
            // 
            resources.ApplyResources(this.loggingItem, StringTable.GetText1730());
            this.loggingItem.Id = 120;
            this.loggingItem.Name = StringTable.GetText1730();
            // 
            // logFileItem
            // 
            resources.ApplyResources(this.logFileItem, StringTable.GetText1731());
            this.logFileItem.Id = 121;
            this.logFileItem.Name = StringTable.GetText1731();
            // 
            // documentationItem
            // 
            resources.ApplyResources(this.documentationItem, StringTable.GetText1732());
            this.documentationItem.Id = 122;
            this.documentationItem.Name = StringTable.GetText1732();
            // 
            // supportItem
            // 
            resources.ApplyResources(this.supportItem, StringTable.GetText1733());
            this.supportItem.Id = 123;
            this.supportItem.Name = StringTable.GetText1733();
            // 
            // feedbackItem
            // 
            resources.ApplyResources(this.feedbackItem, StringTable.GetText1734());
            this.feedbackItem.Id = 124;
            this.feedbackItem.Name = StringTable.GetText1734();
            // 
            // viewButtonGroup
            // 
            resources.ApplyResources(this.viewButtonGroup, StringTable.GetText1735());
            this.viewButtonGroup.Id = 125;
            this.viewButtonGroup.Name = StringTable.GetText1735();
            // 
            // exportButtonGroup
            // 
            resources.ApplyResources(this.exportButtonGroup, StringTable.GetText1736());
            this.exportButtonGroup.Id = 126;
            this.exportButtonGroup.Name = StringTable.GetText1736();
            // 
            // alignButtonGroup
            // 
            resources.ApplyResources(this.alignButtonGroup, StringTable.GetText1737());
            this.alignButtonGroup.Id = 127;
            this.alignButtonGroup.Name = StringTable.GetText1737();
            // 
            // helpMenuItem
            // 
            resources.ApplyResources(this.helpMenuItem, StringTable.GetText1738());
            this.helpMenuItem.Id = 129;
            this.helpMenuItem.ImageIndex = 27;
            this.helpMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F1);
            this.helpMenuItem.LargeImageIndex = 25;
            this.helpMenuItem.Name = StringTable.GetText1738();
            this.helpMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnOpenExternalClick);
            // 
            // connectItem
            // 
            resources.ApplyResources(this.connectItem, StringTable.GetText1739());
            this.connectItem.Id = 130;
            this.connectItem.ImageIndex = 28;
            this.connectItem.LargeImageIndex = 24;
            this.connectItem.Name = StringTable.GetText1739();
            this.connectItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSupportPageClick);
            // 
            // aboutMenuItem
            // 
            resources.ApplyResources(this.aboutMenuItem, StringTable.GetText1740());
            this.aboutMenuItem.Id = 131;
            this.aboutMenuItem.ImageIndex = 26;
            this.aboutMenuItem.Name = StringTable.GetText1740();
            this.aboutMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAboutClick);
            // 
            // registrationItem
            // 
            resources.ApplyResources(this.registrationItem, StringTable.GetText1741());
            this.registrationItem.Id = 132;
            this.registrationItem.ImageIndex = 33;
            this.registrationItem.Name = StringTable.GetText1741();
            this.registrationItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRunWizardClick);
            // 
            // buyNowItem
            // 
            resources.ApplyResources(this.buyNowItem, StringTable.GetText1742());
            this.buyNowItem.Id = 133;
            this.buyNowItem.ImageIndex = 25;
            this.buyNowItem.Name = StringTable.GetText1742();
            this.buyNowItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnHomepageClick);
            // 
            // checkUpdatesItem
            // 
            resources.ApplyResources(this.checkUpdatesItem, StringTable.GetText1743());
            this.checkUpdatesItem.Id = 134;
            this.checkUpdatesItem.ImageIndex = 29;
            this.checkUpdatesItem.Name = StringTable.GetText1743();
            this.checkUpdatesItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CheckUpdatesClick);
            // 
            // updateSettingsItem
            // 
            resources.ApplyResources(this.updateSettingsItem, StringTable.GetText1744());
            this.updateSettingsItem.Id = 135;
            this.updateSettingsItem.ImageIndex = 30;
            this.updateSettingsItem.Name = StringTable.GetText1744();
            this.updateSettingsItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ConfigureUpdaterClick);
            // 
            // openLogFileItem
            // 
            resources.ApplyResources(this.openLogFileItem, StringTable.GetText1745());
            this.openLogFileItem.Id = 137;
            this.openLogFileItem.ImageIndex = 31;
            this.openLogFileItem.Name = StringTable.GetText1745();
            this.openLogFileItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnOpenLogClick);
            // 
            // openMailItem
            // 
            resources.ApplyResources(this.openMailItem, StringTable.GetText1746());
            this.openMailItem.Id = 138;
            this.openMailItem.ImageIndex = 23;
            this.openMailItem.Name = StringTable.GetText1746();
            this.openMailItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnOpenSeparateClick);
            // 
            // saveItem
            // 
            resources.ApplyResources(this.saveItem, StringTable.GetText1747());
            this.saveItem.Id = 139;
            this.saveItem.ImageIndex = 14;
            this.saveItem.Name = StringTable.GetText1747();
            this.saveItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSaveMailClick);
            // 
            // containerSensitiveItem
            // 
            resources.ApplyResources(this.containerSensitiveItem, StringTable.GetText1748());
            this.containerSensitiveItem.Id = 140;
            this.containerSensitiveItem.ImageIndex = 15;
            this.containerSensitiveItem.Name = StringTable.GetText1748();
            this.containerSensitiveItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnDeleteClick);
            // 
            // moveItem
            // 
            resources.ApplyResources(this.moveItem, StringTable.GetText1749());
            this.moveItem.Id = 141;
            this.moveItem.ImageIndex = 21;
            this.moveItem.Name = StringTable.GetText1749();
            this.moveItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSaveMailAsClick);
            // 
            // openMailBackstageItem
            // 
            resources.ApplyResources(this.openMailBackstageItem, StringTable.GetText1750());
            this.openMailBackstageItem.Id = 142;
            this.openMailBackstageItem.ImageIndex = 2;
            this.openMailBackstageItem.Name = StringTable.GetText1750();
            this.openMailBackstageItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnOpenSeparateClick);
            // 
            // markReadItem2
            // 
            resources.ApplyResources(this.markReadItem2, StringTable.GetText1751());
            this.markReadItem2.Id = 143;
            this.markReadItem2.ImageIndex = 34;
            this.markReadItem2.Name = StringTable.GetText1751();
            this.markReadItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSearchClick);
            // 
            // flagItem
            // 
            resources.ApplyResources(this.flagItem, StringTable.GetText1752());
            this.flagItem.Id = 144;
            this.flagItem.ImageIndex = 14;
            this.flagItem.Name = StringTable.GetText1752();
            this.flagItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSaveMailClick);
            // 
            // closeItem2
            // 
            resources.ApplyResources(this.closeItem2, StringTable.GetText1753());
            this.closeItem2.Id = 145;
            this.closeItem2.ImageIndex = 21;
            this.closeItem2.Name = StringTable.GetText1753();
            this.closeItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSaveMailAsClick);
            // 
            // backgroundActionItem
            // 
            resources.ApplyResources(this.backgroundActionItem, StringTable.GetText1754());
            this.backgroundActionItem.Id = 146;
            this.backgroundActionItem.ImageIndex = 12;
            this.backgroundActionItem.Name = StringTable.GetText1754();
            this.backgroundActionItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnBackgroundActionClick);
            // 
            // mailPropertiesItem
            // 
            resources.ApplyResources(this.mailPropertiesItem, StringTable.GetText1755());
            this.mailPropertiesItem.Id = 147;
            this.mailPropertiesItem.ImageIndex = 24;
            this.mailPropertiesItem.Name = StringTable.GetText1755();
            this.mailPropertiesItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnMailPropertiesClick);
            // 
            // spareItem
            // 
            resources.ApplyResources(this.spareItem, StringTable.GetText1756());
            this.spareItem.Id = 148;
            this.spareItem.Name = StringTable.GetText1756();
            // 
            // mailListViewMenu
            // 
            resources.ApplyResources(this.mailListViewMenu, StringTable.GetText1757());
            this.mailListViewMenu.Id = 149;
            this.mailListViewMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mailListGroupingItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.mailListSearchVisibleItem)});
            this.mailListViewMenu.Name = StringTable.GetText1757();
            // 
            // mailListGroupingItem
            // 
            resources.ApplyResources(this.mailListGroupingItem, StringTable.GetText1758());
            this.mailListGroupingItem.Id = 150;
            this.mailListGroupingItem.Name = StringTable.GetText1758();
            this.mailListGroupingItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.OnShowGroupPanelClick);
            // 
            // mailListSearchVisibleItem
            // 
            resources.ApplyResources(this.mailListSearchVisibleItem, StringTable.GetText1759());
            this.mailListSearchVisibleItem.Id = 151;
            this.mailListSearchVisibleItem.Name = StringTable.GetText1759();
            this.mailListSearchVisibleItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.OnShowAutoFilterRowClick);
            // 
            // statusLabelItem
            // 
            resources.ApplyResources(this.statusLabelItem, StringTable.GetText1760());
            this.statusLabelItem.Id = 152;
            this.statusLabelItem.Name = StringTable.GetText1760();
            this.statusLabelItem.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // pageSetupItem
            // 
            resources.ApplyResources(this.pageSetupItem, StringTable.GetText1761());
            this.pageSetupItem.Id = 153;
            this.pageSetupItem.Name = StringTable.GetText1761();
            // 
            // moreItem
            // 
            this.moreItem.Id = 154;
            this.moreItem.Name = StringTable.GetText1762();
            resources.ApplyResources(this.moreItem, StringTable.GetText1762());
            // 
            // progressEditItem
            // 
            this.progressEditItem.Edit = this.progressBar;
            this.progressEditItem.Id = 155;
            this.progressEditItem.Name = StringTable.GetText1763();
            resources.ApplyResources(this.progressEditItem, StringTable.GetText1763());
            // 
            // progressBar
            // 
            this.progressBar.Name = StringTable.GetText1764();
            // 
            // progressStatusItem
            // 
            this.progressStatusItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            resources.ApplyResources(this.progressStatusItem, StringTable.GetText1765());
            this.progressStatusItem.Id = 156;
            this.progressStatusItem.Name = StringTable.GetText1765();
            this.progressStatusItem.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // loggingCheckItem
            // 
            resources.ApplyResources(this.loggingCheckItem, StringTable.GetText1766());
            this.loggingCheckItem.Id = 157;
            this.loggingCheckItem.ImageIndex = 32;
            this.loggingCheckItem.Name = StringTable.GetText1766();
            this.loggingCheckItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnStartLoggingClick);
            // 
            // forwardSecondaryButton
            // 
            resources.ApplyResources(this.forwardSecondaryButton, StringTable.GetText1767());
            this.forwardSecondaryButton.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1768())));
            this.forwardSecondaryButton.Id = 159;
            this.forwardSecondaryButton.Name = StringTable.GetText1767();
            this.forwardSecondaryButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.forwardSecondaryButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnForwardSelectedClick);
            // 
            // searchEditItem
            // 
            this.searchEditItem.CategoryGuid = new System.Guid(StringTable.GetText1769());
            this.searchEditItem.Edit = this.searchComboBox;
            this.searchEditItem.Id = 1;
            this.searchEditItem.Name = StringTable.GetText1770();
            resources.ApplyResources(this.searchEditItem, StringTable.GetText1770());
            this.searchEditItem.EditValueChanged += new System.EventHandler(this.RefreshOnActivated);
            // 
            // searchComboBox
            // 
            resources.ApplyResources(this.searchComboBox, StringTable.GetText1771());
            this.searchComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject(StringTable.GetText1772()))))});
            this.searchComboBox.Name = StringTable.GetText1771();
            this.searchComboBox.AutoComplete = false;
            // 
            // searchButtonItem
            // 
            this.searchButtonItem.CategoryGuid = new System.Guid(StringTable.GetText1769());
            this.searchButtonItem.Glyph = global::Licensing.LocalizedResources.Image34();
            this.searchButtonItem.Id = 2;
            this.searchButtonItem.Name = StringTable.GetText1773();
            this.searchButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SearchNowClick);
            // 
            // autoRefreshItem
            // 
            resources.ApplyResources(this.autoRefreshItem, StringTable.GetText1774());
            this.autoRefreshItem.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.autoRefreshItem.Id = 1;
            this.autoRefreshItem.Name = StringTable.GetText1774();
            // 
            // quickSearchRegexItem
            // 
            resources.ApplyResources(this.quickSearchRegexItem, StringTable.GetText1775());
            this.quickSearchRegexItem.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.quickSearchRegexItem.Id = 10011;
            this.quickSearchRegexItem.Name = StringTable.GetText1775();
            // 
            // cancelItem
            // 
            this.cancelItem.Glyph = global::Licensing.LocalizedResources.Image34();
            this.cancelItem.Id = 9;
            this.cancelItem.Name = StringTable.GetText1776();
            // 
            // saveAllItem
            // 
            resources.ApplyResources(this.saveAllItem, StringTable.GetText1777());
            this.saveAllItem.Id = 11;
            this.saveAllItem.ImageIndex = 37;
            this.saveAllItem.LargeImageIndex = 29;
            this.saveAllItem.Name = StringTable.GetText1777();
            this.saveAllItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnNoOpItemClick);
            // 
            // findInMessageButton
            // 
            resources.ApplyResources(this.findInMessageButton, StringTable.GetText1778());
            this.findInMessageButton.Id = 12;
            this.findInMessageButton.ImageIndex = 36;
            this.findInMessageButton.LargeImageIndex = 28;
            this.findInMessageButton.Name = StringTable.GetText1778();
            this.findInMessageButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ShowSearchDialogClick);
            // 
            // exportProfileStatusItem
            // 
            resources.ApplyResources(this.exportProfileStatusItem, StringTable.GetText1779());
            this.exportProfileStatusItem.Id = 13;
            this.exportProfileStatusItem.Name = StringTable.GetText1779();
            this.exportProfileStatusItem.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // exportStatusItem
            // 
            resources.ApplyResources(this.exportStatusItem, StringTable.GetText1780());
            this.exportStatusItem.Id = 16;
            this.exportStatusItem.Name = StringTable.GetText1780();
            this.exportStatusItem.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // searchTabPage
            // 
            this.searchTabPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.toolsGroup,
            this.toolsExtraGroup,
            this.searchGroup});
            this.searchTabPage.Name = StringTable.GetText1781();
            resources.ApplyResources(this.searchTabPage, StringTable.GetText1781());
            // 
            // toolsGroup
            // 
            this.toolsGroup.ItemLinks.Add(this.saveAllItem);
            this.toolsGroup.Name = StringTable.GetText1782();
            this.toolsGroup.ShowCaptionButton = false;
            resources.ApplyResources(this.toolsGroup, StringTable.GetText1782());
            this.toolsGroup.Visible = false;
            // 
            // toolsExtraGroup
            // 
            this.toolsExtraGroup.ItemLinks.Add(this.saveAttachmentItem);
            this.toolsExtraGroup.Name = StringTable.GetText1783();
            this.toolsExtraGroup.ShowCaptionButton = false;
            this.toolsExtraGroup.Visible = false;
            // 
            // searchGroup
            // 
            this.searchGroup.ItemsLayout = DevExpress.XtraBars.Ribbon.RibbonPageGroupItemsLayout.TwoRows;
            this.searchGroup.ItemLinks.Add(this.findInMessageButton);
            this.searchGroup.ItemLinks.Add(this.advancedSearchCheck);
            this.searchGroup.ItemLinks.Add(this.searchEditItem);
            this.searchGroup.ItemLinks.Add(this.quickSearchRegexItem);
            this.searchGroup.ItemLinks.Add(this.searchButtonItem);
            this.searchGroup.ItemLinks.Add(new DevExpress.XtraBars.BarStaticItem());
            this.searchGroup.Name = StringTable.GetText1784();
            this.searchGroup.ShowCaptionButton = false;
            resources.ApplyResources(this.searchGroup, StringTable.GetText1784());
            // 
            // mailPage
            // 
            this.mailPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.mailActionsGroup,
            this.mailPageGroup});
            this.mailPage.Name = StringTable.GetText1785();
            this.mailPage.Tag = StringTable.CachedString377();
            resources.ApplyResources(this.mailPage, StringTable.GetText1785());
            // 
            // mailActionsGroup
            // 
            this.mailActionsGroup.ItemLinks.Add(this.openMailItem);
            this.mailActionsGroup.ItemLinks.Add(this.saveItem);
            this.mailActionsGroup.ItemLinks.Add(this.moveItem);
            this.mailActionsGroup.ItemLinks.Add(this.containerSensitiveItem);
            this.mailActionsGroup.ItemLinks.Add(this.propertiesItem);
            this.mailActionsGroup.ItemLinks.Add(this.markReadItem2);
            this.mailActionsGroup.ItemLinks.Add(this.cancelJobButton);
            this.mailActionsGroup.Name = StringTable.GetText1786();
            resources.ApplyResources(this.mailActionsGroup, StringTable.GetText1786());
            // 
            // mailPageGroup
            // 
            this.mailPageGroup.ItemLinks.Add(this.replyButton, true);
            this.mailPageGroup.ItemLinks.Add(this.replyAllButton);
            this.mailPageGroup.ItemLinks.Add(this.forwardButton);
            this.mailPageGroup.ItemLinks.Add(this.forwardSecondaryButton);
            this.mailPageGroup.Name = StringTable.GetText1787();
            this.mailPageGroup.ShowCaptionButton = false;
            resources.ApplyResources(this.mailPageGroup, StringTable.GetText1787());
            // 
            // exportPage
            // 
            this.exportPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.exportGroup});
            this.exportPage.Name = StringTable.GetText1788();
            resources.ApplyResources(this.exportPage, StringTable.GetText1788());
            // 
            // exportGroup
            // 
            this.exportGroup.ItemLinks.Add(this.exportAddToPdfItem);
            this.exportGroup.ItemLinks.Add(this.deleteMailButton);
            this.exportGroup.ItemLinks.Add(this.exportProfileStatusItem);
            this.exportGroup.ItemLinks.Add(this.exportProfileEdit);
            this.exportGroup.ItemLinks.Add(this.autoRefreshItem);
            this.exportGroup.ItemLinks.Add(this.editProfileItem);
            this.exportGroup.ItemLinks.Add(this.newProfileItem);
            this.exportGroup.ItemLinks.Add(this.deleteProfileItem);
            this.exportGroup.ItemLinks.Add(this.restoreDefaultsItem);
            this.exportGroup.ItemLinks.Add(this.browseFolderItem);
            this.exportGroup.ItemLinks.Add(this.exportStatusItem);
            this.exportGroup.Name = StringTable.GetText1789();
            this.exportGroup.ShowCaptionButton = false;
            resources.ApplyResources(this.exportGroup, StringTable.GetText1789());
            // 
            // viewPage
            // 
            this.viewPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.tweaksGroup,
            this.layoutGroup,
            this.tableGroup,
            this.appearanceGroup});
            this.viewPage.Name = StringTable.GetText1790();
            resources.ApplyResources(this.viewPage, StringTable.GetText1790());
            // 
            // tweaksGroup
            // 
            this.tweaksGroup.ItemLinks.Add(this.downButtonItem);
            this.tweaksGroup.Name = StringTable.GetText1791();
            this.tweaksGroup.ShowCaptionButton = false;
            resources.ApplyResources(this.tweaksGroup, StringTable.GetText1791());
            // 
            // layoutGroup
            // 
            this.layoutGroup.ItemLinks.Add(this.rotateLayoutItem);
            this.layoutGroup.ItemLinks.Add(this.flipLayoutItem);
            this.layoutGroup.Name = StringTable.GetText1792();
            this.layoutGroup.ShowCaptionButton = false;
            resources.ApplyResources(this.layoutGroup, StringTable.GetText1792());
            // 
            // tableGroup
            // 
            this.tableGroup.ItemLinks.Add(this.showIndicatorItem);
            this.tableGroup.Name = StringTable.GetText1793();
            this.tableGroup.ShowCaptionButton = false;
            resources.ApplyResources(this.tableGroup, StringTable.GetText1793());
            // 
            // appearanceGroup
            // 
            this.appearanceGroup.ItemLinks.Add(this.layoutGallery);
            this.appearanceGroup.Name = StringTable.GetText1794();
            this.appearanceGroup.ShowCaptionButton = false;
            resources.ApplyResources(this.appearanceGroup, StringTable.GetText1794());
            // 
            // helpPage
            // 
            this.helpPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.helpGroup,
            this.registrationGroup,
            this.loggingGroup,
            this.toolsPageGroup});
            this.helpPage.Name = StringTable.GetText1795();
            resources.ApplyResources(this.helpPage, StringTable.GetText1795());
            // 
            // helpGroup
            // 
            this.helpGroup.ItemLinks.Add(this.helpMenuItem);
            this.helpGroup.ItemLinks.Add(this.connectItem);
            this.helpGroup.ItemLinks.Add(this.aboutMenuItem);
            this.helpGroup.Name = StringTable.GetText1796();
            this.helpGroup.ShowCaptionButton = false;
            resources.ApplyResources(this.helpGroup, StringTable.GetText1796());
            // 
            // registrationGroup
            // 
            this.registrationGroup.ItemLinks.Add(this.registrationItem);
            this.registrationGroup.ItemLinks.Add(this.buyNowItem);
            this.registrationGroup.Name = StringTable.GetText1797();
            this.registrationGroup.ShowCaptionButton = false;
            resources.ApplyResources(this.registrationGroup, StringTable.GetText1797());
            // 
            // loggingGroup
            // 
            this.loggingGroup.ItemLinks.Add(this.loggingCheckItem);
            this.loggingGroup.ItemLinks.Add(this.openLogFileItem);
            this.loggingGroup.Name = StringTable.GetText1798();
            this.loggingGroup.ShowCaptionButton = false;
            resources.ApplyResources(this.loggingGroup, StringTable.GetText1798());
            // 
            // toolsPageGroup
            // 
            this.toolsPageGroup.ItemLinks.Add(this.checkUpdatesItem);
            this.toolsPageGroup.ItemLinks.Add(this.updateSettingsItem);
            this.toolsPageGroup.Name = StringTable.GetText1799();
            this.toolsPageGroup.ShowCaptionButton = false;
            resources.ApplyResources(this.toolsPageGroup, StringTable.GetText1799());
            // 
            // searchButtonEdit
            // 
            resources.ApplyResources(this.searchButtonEdit, StringTable.GetText1800());
            this.searchButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject(StringTable.GetText1801()))), resources.GetString(StringTable.GetText1802()), ((int)(resources.GetObject(StringTable.GetText1803()))), ((bool)(resources.GetObject(StringTable.GetText1804()))), ((bool)(resources.GetObject(StringTable.GetText1805()))), ((bool)(resources.GetObject(StringTable.GetText1806()))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject(StringTable.GetText1807()))), ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1808()))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control), serializableAppearanceObject2, resources.GetString(StringTable.GetText1809()), resources.GetObject(StringTable.GetText1810()), ((DevExpress.Utils.SuperToolTip)(resources.GetObject(StringTable.GetText1811()))), ((bool)(resources.GetObject(StringTable.GetText1812()))))});
            this.searchButtonEdit.Name = StringTable.GetText1800();
            this.searchButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnEmptyButtonPressed);
            this.searchButtonEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SuppressEnterKey);
            // 
            // statusBar
            // 
            this.statusBar.ItemLinks.Add(this.progressStatusItem);
            this.statusBar.ItemLinks.Add(this.zoomInItem, true);
            this.statusBar.ItemLinks.Add(this.zoomOutItem);
            this.statusBar.ItemLinks.Add(this.zoomEditItem, true);
            this.statusBar.ItemLinks.Add(this.pageSetupItem);
            this.statusBar.ItemLinks.Add(this.moreItem);
            this.statusBar.ItemLinks.Add(this.progressEditItem);
            resources.ApplyResources(this.statusBar, StringTable.GetText1813());
            this.statusBar.Name = StringTable.GetText1813();
            this.statusBar.Ribbon = this.ribbonControl;
            // 
            // helpControl
            // 
            resources.ApplyResources(this.helpControl, StringTable.GetText1814());
            this.helpControl.Name = StringTable.GetText1814();
            // 
            // exportControl
            // 
            resources.ApplyResources(this.exportControl, StringTable.GetText1815());
            this.exportControl.Name = StringTable.GetText1815();
            // 
            // indexingProjectsNavGroup
            // 
            resources.ApplyResources(this.indexingProjectsNavGroup, StringTable.GetText1816());
            this.indexingProjectsNavGroup.ControlContainer = this.indexingProjectsNavContainer;
            this.indexingProjectsNavGroup.Expanded = true;
            this.indexingProjectsNavGroup.GroupClientHeight = 394;
            this.indexingProjectsNavGroup.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.indexingProjectsNavGroup.Name = StringTable.GetText1816();
            // 
            // indexingProjectsNavContainer
            // 
            this.indexingProjectsNavContainer.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject(StringTable.GetText1817())));
            this.indexingProjectsNavContainer.Appearance.Options.UseBackColor = true;
            this.indexingProjectsNavContainer.Controls.Add(this.projectsTree);
            this.indexingProjectsNavContainer.Name = StringTable.GetText1818();
            resources.ApplyResources(this.indexingProjectsNavContainer, StringTable.GetText1818());
            // 
            // projectsTree
            // 
            resources.ApplyResources(this.projectsTree, StringTable.GetText1819());
            this.projectsTree.MailFolder = null;
            this.projectsTree.Name = StringTable.GetText1819();
            this.projectsTree.Project = null;
            this.projectsTree.Resource = null;
            this.projectsTree.Settings = null;
            this.projectsTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.projectsTree.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            // 
            // projectsNavContainer
            // 
            this.projectsNavContainer.Name = StringTable.GetText1820();
            resources.ApplyResources(this.projectsNavContainer, StringTable.GetText1820());
            // 
            // queryNavContainer
            // 
            this.queryNavContainer.Controls.Add(this.queryForm);
            this.queryNavContainer.Name = StringTable.GetText1821();
            resources.ApplyResources(this.queryNavContainer, StringTable.GetText1821());
            // 
            // queryForm
            // 
            resources.ApplyResources(this.queryForm, StringTable.GetText1822());
            this.queryForm.Name = StringTable.GetText1822();
            this.queryForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.queryForm.QuerySearch += new System.EventHandler<MailIndexer.UI.QuerySearchEventArgs>(this.QuerySearched);
            // 
            // projectsAndSearch
            // 
            this.projectsAndSearch.IndexingProjectsTreeControl = this.projectsTree;
            this.projectsAndSearch.SearchControl = this.queryForm;
            this.projectsAndSearch.Dock = System.Windows.Forms.DockStyle.Left;
            this.projectsAndSearch.FormHidden += new System.EventHandler(this.ResetSearchOnLeave);
            this.projectsAndSearch.SearchActivated += new System.EventHandler(this.ApplyQueryFormResult);
            // 
            // mailNavGroup
            // 
            resources.ApplyResources(this.mailNavGroup, StringTable.GetText1823());
            this.mailNavGroup.ControlContainer = this.projectsNavContainer;
            this.mailNavGroup.DragDropFlags = DevExpress.XtraNavBar.NavBarDragDrop.None;
            this.mailNavGroup.GroupClientHeight = 80;
            this.mailNavGroup.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.mailNavGroup.Name = StringTable.GetText1823();
            this.mailNavGroup.Visible = false;
            this.mailNavGroup.ItemChanged += new System.EventHandler(this.OnFavoritesHidden);
            // 
            // advancedSearchGroup
            // 
            resources.ApplyResources(this.advancedSearchGroup, StringTable.GetText1824());
            this.advancedSearchGroup.ControlContainer = this.queryNavContainer;
            this.advancedSearchGroup.GroupClientHeight = 400;
            this.advancedSearchGroup.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.advancedSearchGroup.Name = StringTable.GetText1824();
            // 
            // indexingNavGroup
            // 
            resources.ApplyResources(this.indexingNavGroup, StringTable.GetText1825());
            this.indexingNavGroup.Name = StringTable.GetText1825();
            this.indexingNavGroup.Visible = false;
            // 
            // navPanel
            // 
            this.navPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.navPanel.Controls.Add(this.backstageView);
            resources.ApplyResources(this.navPanel, StringTable.GetText1826());
            this.navPanel.Name = StringTable.GetText1826();
            // 
            // indexWorker
            // 
            this.indexWorker.WorkerReportsProgress = true;
            this.indexWorker.WorkerSupportsCancellation = true;
            this.indexWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnJobDoWork);
            this.indexWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.OnJobProgressChanged);
            this.indexWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnJobCompleted);
            // 
            // mailListContextMenu
            // 
            this.mailListContextMenu.ItemLinks.Add(this.firstOptionItem);
            this.mailListContextMenu.ItemLinks.Add(this.groupingToggleItem);
            this.mailListContextMenu.Name = StringTable.GetText1827();
            this.mailListContextMenu.Ribbon = this.ribbonControl;
            this.mailListContextMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.LoadViewOptions);
            // 
            // viewContextMenu
            // 
            this.viewContextMenu.ItemLinks.Add(this.openMailBackstageItem);
            this.viewContextMenu.ItemLinks.Add(this.markReadItem2, true);
            this.viewContextMenu.ItemLinks.Add(this.mailListViewMenu);
            this.viewContextMenu.ItemLinks.Add(this.flagItem, true);
            this.viewContextMenu.ItemLinks.Add(this.closeItem2);
            this.viewContextMenu.ItemLinks.Add(this.deleteMailButton);
            this.viewContextMenu.ItemLinks.Add(this.replyButton);
            this.viewContextMenu.ItemLinks.Add(this.replyAllButton);
            this.viewContextMenu.ItemLinks.Add(this.forwardButton);
            this.viewContextMenu.ItemLinks.Add(this.propertiesItem, true);
            this.viewContextMenu.Name = StringTable.GetText1828();
            this.viewContextMenu.Ribbon = this.ribbonControl;
            // 
            // trayContextMenu
            // 
            this.trayContextMenu.ItemLinks.Add(this.boldItem);
            this.trayContextMenu.ItemLinks.Add(this.italicItem);
            this.trayContextMenu.ItemLinks.Add(this.underlineItem);
            this.trayContextMenu.ItemLinks.Add(this.alignLeftItem);
            this.trayContextMenu.ItemLinks.Add(this.alignCenterItem);
            this.trayContextMenu.ItemLinks.Add(this.alignRightItem, true);
            this.trayContextMenu.Name = StringTable.GetText1829();
            this.trayContextMenu.Ribbon = this.ribbonControl;
            // 
            // indexRebuildItem
            // 
            resources.ApplyResources(this.indexRebuildItem, StringTable.GetText1830());
            this.indexRebuildItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1831())));
            this.indexRebuildItem.Id = 6;
            this.indexRebuildItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control);
            this.indexRebuildItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1832())));
            this.indexRebuildItem.Name = StringTable.GetText1830();
            // 
            // recentFilesItem
            // 
            resources.ApplyResources(this.recentFilesItem, StringTable.GetText1833());
            this.recentFilesItem.Name = StringTable.GetText1833();
            // 
            // dockManager
            // 
            this.dockManager.Images = this.smallImages;
            this.dockManager.TopZIndexControls.AddRange(new string[] {
            StringTable.GetText1834(),
            StringTable.GetText1835(),
            StringTable.GetText1836(),
            StringTable.GetText1837()});
            // 
            // quickStartButtonItem
            // 
            resources.ApplyResources(this.quickStartButtonItem, StringTable.GetText1838());
            this.quickStartButtonItem.ImageIndex = 22;
            this.quickStartButtonItem.Name = StringTable.GetText1838();
            // 
            // mainSplitter
            // 
            this.mainSplitter.Cursor = System.Windows.Forms.Cursors.VSplit;
            resources.ApplyResources(this.mainSplitter, StringTable.GetText1839());
            this.mainSplitter.Name = StringTable.GetText1839();
            this.mainSplitter.TabStop = false;
            // 
            // refreshTimer
            // 
            this.refreshTimer.Enabled = true;
            this.refreshTimer.Interval = 1000;
            // 
            // projectsGroup
            // 
            this.projectsGroup.ItemLinks.Add(this.advancedSearchCheck);
            this.projectsGroup.ItemLinks.Add(this.searchEditItem, false, StringTable.GetText44(), StringTable.GetText44(), true);
            this.projectsGroup.ItemLinks.Add(this.quickSearchRegexItem);
            this.projectsGroup.ItemLinks.Add(this.searchButtonItem);
            this.projectsGroup.Name = StringTable.GetText1840();
            this.projectsGroup.ShowCaptionButton = false;
            resources.ApplyResources(this.projectsGroup, StringTable.GetText1840());
            // 
            // closeTabItem
            // 
            resources.ApplyResources(this.closeTabItem, StringTable.GetText1841());
            this.closeTabItem.Id = 116;
            this.closeTabItem.LargeGlyph = ((System.Drawing.Image)(resources.GetObject(StringTable.GetText1842())));
            this.closeTabItem.Name = StringTable.GetText1841();
            // 
            // printMenuItem
            // 
            this.printMenuItem.Id = -1;
            this.printMenuItem.Name = StringTable.GetText1843();
            // 
            // contentTabs
            // 
            resources.ApplyResources(this.contentTabs, StringTable.GetText1247());
            this.contentTabs.Name = StringTable.GetText1247();
            this.contentTabs.SelectedTabPage = this.mailTab;
            this.contentTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.mailTab,
            this.attachmentsTab});
            this.contentTabs.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.ResultsTabChanging);
            this.contentTabs.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.ResultsTabChanged);
            // 
            // mailTab
            // 
            this.mailTab.Controls.Add(this.navPanel);
            this.mailTab.Name = StringTable.GetText1844();
            resources.ApplyResources(this.mailTab, StringTable.GetText1844());
            // 
            // attachmentsTab
            // 
            this.attachmentsTab.Name = StringTable.GetText1845();
            resources.ApplyResources(this.attachmentsTab, StringTable.GetText1845());
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.statusLabel);
            resources.ApplyResources(this.contentPanel, StringTable.GetText1846());
            this.contentPanel.Name = StringTable.GetText1846();
            // 
            // statusLabel
            // 
            resources.ApplyResources(this.statusLabel, StringTable.GetText1847());
            this.statusLabel.Name = StringTable.GetText1847();
            // 
            // MainForm2
            // 
            resources.ApplyResources(this, StringTable.GetText1848());
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainSplitter);
            this.Controls.Add(this.contentTabs);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.projectsAndSearch);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.ribbonControl);
            this.Name = StringTable.GetText1849();
            this.Ribbon = this.ribbonControl;
            this.StatusBar = this.statusBar;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.OnMainFormLoad);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            this.backstageView.ResumeLayout(false);
            this.backstageClientControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.logoBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.largeImages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.smallImages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.profileComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchButtonEdit)).EndInit();
            this.projectsAndSearch.ResumeLayout(false);
            this.indexingProjectsNavContainer.ResumeLayout(false);
            this.projectsNavContainer.ResumeLayout(false);
            this.queryNavContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.navPanel)).EndInit();
            this.navPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mailListContextMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewContextMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trayContextMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contentTabs)).EndInit();
            this.contentTabs.ResumeLayout(false);
            this.mailTab.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
