using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using Zaltenor.MV.Actions;
using Zaltenor.MV.Jobs;
using Zaltenor.MV;
using AppContext = Zaltenor.MV.AppContext;


using System.IO;
using DevExpress.XtraNavBar;
using System.Drawing.Drawing2D;
using DevExpress.XtraReports.UI;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Data.Filtering;
using DevExpress.XtraBars.ToolbarForm;
using DevExpress.XtraTab;
using Zaltenor.MV.Ribbon;
using App.Localization;

namespace MailViewer
{
    internal partial class MainForm2 : Zaltenor.Forms.RibbonBaseForm, Zaltenor.MV.Interfaces.IViewerStatus, Zaltenor.MV.Interfaces.IViewer, Zaltenor.Mail.IAppModule
    {
        private  void LoadViewOptions(object sender, CancelEventArgs e)
        {
            this.firstOptionItem.Checked = DataHelper.FirstOptionChecked;
            this.groupingToggleItem.Checked = DataHelper.GroupingChecked;
        }

        private  void SaveFirstOption(object sender, ItemClickEventArgs e)
        {
            DataHelper.FirstOptionChecked = this.firstOptionItem.Checked;
        }

        private  void SaveSecondOption(object sender, ItemClickEventArgs e)
        {
            DataHelper.GroupingChecked = this.groupingToggleItem.Checked;
        }

        private  void HandleKeyDown(object sender, KeyEventArgs e)
        {
            bool openReaderManager = e.KeyCode == Keys.D && e.Control;
            if (openReaderManager)
            {
                this.readerManagerDialog.Show(this);
            }
            else
            {
                this.modulesNavigator.CurrentModule.SendKeyDown(e);
            }
        }

        protected object GetNavBarGroupTag(NavBarGroupTagObject tagObject)
        {
            return null;
        }

        private  void OnStateChanged(object sender, EventArgs e)
        {
            this.OnInitialized();
        }

        private  void OnCheckEditClick(object sender, EventArgs e)
        {
            this.modulesNavigator.CurrentModule.ButtonClick(string.Format(StringTable.CachedString604(), ((Control)sender).Tag));
        }

        private  void OnBackstageItemClick(object sender, BackstageViewItemEventArgs e)
        {
            bool noModule = this.modulesNavigator.CurrentModule == null;
            if (!noModule)
            {
                this.modulesNavigator.CurrentModule.ButtonClick(string.Format(StringTable.CachedString604(), e.Item.Tag));
            }
        }

        private void OnInitialized()
        {
        }

        private  void OnPlaceholderClick(object sender, ItemClickEventArgs e)
        {
        }

        private  void OnSecondPlaceholderClick(object sender, ItemClickEventArgs e)
        {
        }

        private  void OnInplaceGalleryShown(object sender, DevExpress.XtraBars.Ribbon.InplaceGalleryEventArgs e)
        {
            e.PopupGallery.GalleryDropDown.ItemLinks.Add(this.fitWidthItem);
            e.PopupGallery.GalleryDropDown.ItemLinks.Add(this.fitPageItem);
            e.PopupGallery.SynchWithInRibbonGallery = true;
        }

        private  void OnGalleryItemClick(object sender, DevExpress.XtraBars.Ribbon.GalleryItemClickEventArgs e)
        {
            this.modulesNavigator.CurrentModule.ButtonClick(string.Format(StringTable.CachedString604(), e.Item.Tag));
        }

        private  void OnBackstageItemPreview(object sender, BackstageViewItemEventArgs e)
        {
        }

        private  void UpdateBackstageEnabled(object sender, EventArgs e)
        {
            this.backstageTab.Enabled = (this.GetCurrentRichEdit() != null || this.GetPrintableComponent() != null);
        }

        /// <summary>
        /// Our currently active Printable Component
        /// </summary>
        public DevExpress.XtraPrinting.IPrintable GetPrintableComponent()
        {
            return this.modulesNavigator.CurrentModule.PrintableComponent;
        }

        /// <summary>
        /// Current ExportComponent if the current module has one
        /// </summary>
        public DevExpress.XtraPrinting.IPrintable GetExportComponent()
        {
            return this.modulesNavigator.CurrentModule.ExportComponent;
        }

        /// <summary>
        /// Current RichEditControl of the currently active module
        /// </summary>
        public DevExpress.XtraRichEdit.RichEditControl GetCurrentRichEdit()
        {
            return this.modulesNavigator.CurrentModule.CurrentRichEdit;
        }

        /// <summary>
        /// Returns the Current Title of the currently active module
        /// </summary>
        public string GetModuleName()
        {
            return this.modulesNavigator.CurrentModule.ModuleName;
        }

        private  void OnCustomizationMenuPopup(object sender, DevExpress.XtraBars.Ribbon.RibbonCustomizationMenuEventArgs e)
        {
            e.CustomizationMenu.InitializeMenu();
            bool removeFirstLink = e.Link == null || !this.barItemList.Contains(e.Link.Item);
            if (removeFirstLink)
            {
                e.CustomizationMenu.RemoveLink(e.CustomizationMenu.ItemLinks[0]);
            }
        }

        private  void OnMainFormLoad(object sender, EventArgs e)
        {
            Zaltenor.Toys.Context.MainForm = this;
            bool wasMinimized = AppContext.Settings.MainFormState == FormWindowState.Minimized;
            if (wasMinimized)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            else
            {
                this.WindowState = AppContext.Settings.MainFormState;
            }
            bool notMaximized = this.WindowState != FormWindowState.Maximized;
            if (notMaximized)
            {
                base.Location = AppContext.Settings.MainFormLocation;
                base.Size = AppContext.Settings.MainFormSize;
            }
            this.mailNavGroup.NavigationPaneVisible = AppContext.Settings.nbgMailVisible;
            this.advancedSearchGroup.NavigationPaneVisible = AppContext.Settings.nbgAdvancedSearchVisible;
            DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveLookAndFeel.SkinName = AppContext.Settings.Skin;
            this.downButtonItem.Down = AppContext.Settings.UsePlainTextBody;
            bool isRunProfile = string.Compare(AppContext.CommandLine.CommRunProfile, StringTable.RunProfileKeyword()) == 0;
            bool startForProfile = isRunProfile;
            if (startForProfile)
            {
                this.ApplyStartupVisibility(true);
            }
            else
            {
                this.ApplyStartupVisibility(false);
            }
            this.mailListSearchVisibleItem.Checked = this.GetMailRibbon().GridView.OptionsView.ShowAutoFilterRow;
            this.mailListGroupingItem.Checked = this.GetMailRibbon().GridView.OptionsView.ShowGroupPanel;
            bool notDesignMode = !base.DesignMode;
            if (notDesignMode)
            {
                MailIndexer.Indexing.IndexingManager.Instance.Start();
            }
            this.LoadWelcomeEmail();
        }

        private  void ApplyStartupVisibility(bool runProfile)
        {
            IList<string> guiOptions = AppContext.CommandLine.CommGuiVisible;
            bool noOptionsGiven = guiOptions == null;
            if (noOptionsGiven)
            {
                try
                {
                    string registryValue = null;
                    string keyName = StringTable.GetText172() + Path.Combine(Application.CompanyName, Application.ProductName);
                    Microsoft.Win32.RegistryKey registryKey = null;
                    Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
                    try
                    {
                        registryKey = baseKey.OpenSubKey(keyName, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.ReadPermissions | System.Security.AccessControl.RegistryRights.QueryValues);
                    }
                    catch
                    {
                    }
                    bool notInMachineHive = registryKey == null;
                    if (notInMachineHive)
                    {
                        baseKey.Close();
                        baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.CurrentUser, Microsoft.Win32.RegistryView.Registry32);
                        registryKey = baseKey.OpenSubKey(keyName, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.ReadPermissions | System.Security.AccessControl.RegistryRights.QueryValues);
                    }
                    bool keyFound = registryKey != null;
                    if (keyFound)
                    {
                        registryValue = (registryKey.GetValue(StringTable.GuiVisibleValueName()) ?? string.Empty).ToString();
                        registryKey.Close();
                    }
                    baseKey.Close();
                    bool hasValue = !string.IsNullOrEmpty(registryValue);
                    if (hasValue)
                    {
                        guiOptions = new List<string>(registryValue.Split(new char[]
                        {
                            ','
                        }));
                    }
                }
                catch
                {
                }
            }
            AppContext.Settings.CopyPasteEmails = true;
            AppContext.Settings.DragAndDropEmails = true;
            AppContext.Settings.ReplyEnabled = true;
            AppContext.Settings.ForwardEnabled = true;
            AppContext.Settings.DeleteMailEnabled = true;
            bool hasOptions = guiOptions != null;
            if (hasOptions)
            {
                bool hideLayoutItem = guiOptions.Contains(StringTable.GuiHideLayoutItem());
                if (hideLayoutItem)
                {
                    this.GetMailRibbon().LayoutControl.Items[1].Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                }
                bool hideRibbonPages = guiOptions.Contains(StringTable.GuiHideRibbonPages());
                if (hideRibbonPages)
                {
                    foreach (object obj in this.ribbonControl.Pages)
                    {
                        DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage = (DevExpress.XtraBars.Ribbon.RibbonPage)obj;
                        ribbonPage.Visible = false;
                    }
                }
                bool hideApplicationButton = guiOptions.Contains(StringTable.GuiHideApplicationButton());
                if (hideApplicationButton)
                {
                    this.ribbonControl.ShowApplicationButton = DefaultBoolean.False;
                }
                bool hideSearchGroup = guiOptions.Contains(StringTable.GuiHideSearchGroup());
                if (hideSearchGroup)
                {
                    this.searchGroup.Visible = false;
                }
                bool disableCustomization = guiOptions.Contains(StringTable.GuiDisableCustomization());
                if (disableCustomization)
                {
                    this.ribbonControl.AllowCustomization = false;
                }
                bool hideToolsGroup = guiOptions.Contains(StringTable.GuiHideToolsGroup());
                if (hideToolsGroup)
                {
                    this.toolsPageGroup.Visible = false;
                }
                bool disableReply = guiOptions.Contains(StringTable.GuiDisableReply());
                if (disableReply)
                {
                    AppContext.Settings.ReplyEnabled = false;
                    this.replyButton.Visibility = BarItemVisibility.Never;
                    this.replyAllButton.Visibility = BarItemVisibility.Never;
                }
                else
                {
                    AppContext.Settings.ReplyEnabled = true;
                }
                bool disableForward = guiOptions.Contains(StringTable.GuiDisableForward());
                if (disableForward)
                {
                    AppContext.Settings.ForwardEnabled = false;
                    this.forwardButton.Visibility = BarItemVisibility.Never;
                    this.forwardSecondaryButton.Visibility = BarItemVisibility.Never;
                }
                else
                {
                    AppContext.Settings.ForwardEnabled = true;
                }
                bool hideMailGroup = guiOptions.Contains(StringTable.GuiDisableReply()) && guiOptions.Contains(StringTable.GuiDisableForward());
                if (hideMailGroup)
                {
                    this.mailPageGroup.Visible = false;
                }
                bool hideBackstageButtons = guiOptions.Contains(StringTable.GuiHideBackstageButtons());
                if (hideBackstageButtons)
                {
                    this.backstageButtonOne.Visible = false;
                    this.backstageButtonTwo.Visible = false;
                }
                bool hideExport = guiOptions.Contains(StringTable.GuiHideExport());
                if (hideExport)
                {
                    this.exportPage.Visible = false;
                    this.deleteMailButton.Visibility = BarItemVisibility.Never;
                }
                bool hideMailActions = guiOptions.Contains(StringTable.GuiHideMailActions());
                if (hideMailActions)
                {
                    this.saveItem.Visibility = BarItemVisibility.Never;
                    this.moveItem.Visibility = BarItemVisibility.Never;
                    this.flagItem.Visibility = BarItemVisibility.Never;
                    this.closeItem2.Visibility = BarItemVisibility.Never;
                }
                bool disableDelete = guiOptions.Contains(StringTable.GuiDisableDelete());
                if (disableDelete)
                {
                    AppContext.Settings.DeleteMailEnabled = false;
                    this.containerSensitiveItem.Visibility = BarItemVisibility.Never;
                }
                else
                {
                    AppContext.Settings.DeleteMailEnabled = true;
                }
                bool hideMarkRead = guiOptions.Contains(StringTable.GuiHideMarkRead());
                if (hideMarkRead)
                {
                    this.markReadItem2.Visibility = BarItemVisibility.Never;
                }
                bool hideConnect = guiOptions.Contains(StringTable.GuiHideConnect());
                if (hideConnect)
                {
                    this.connectItem.Visibility = BarItemVisibility.Never;
                }
                bool disableCopyPaste = guiOptions.Contains(StringTable.GuiDisableCopyPaste());
                if (disableCopyPaste)
                {
                    AppContext.Settings.CopyPasteEmails = false;
                }
                bool disableDragAndDrop = guiOptions.Contains(StringTable.GuiDisableDragAndDrop());
                if (disableDragAndDrop)
                {
                    AppContext.Settings.DragAndDropEmails = false;
                }
            }
        }

        private  void SelectExportProfile(Zaltenor.Export.ExportProfile profile)
        {
            this.SetExportProfile(profile);
            int index = this.GetProfileComboBox().Items.IndexOf(profile.Name);
            bool notFound = index == -1;
            if (notFound)
            {
                index = 0;
            }
            this.SelectProfileIndex(index);
        }

        private  void LoadExportProfiles()
        {
            this.GetProfileComboBox().Items.Clear();
            string[] profiles = Zaltenor.Export.ExportManager.Profiles;
            string[] array = profiles;
            foreach (string text in array)
            {
                this.GetProfileComboBox().Items.Add(text);
            }
            bool hasProfiles = profiles.Length != 0;
            if (hasProfiles)
            {
                string exportMailFormLastUsedProfile = AppContext.Settings.ExportMailFormLastUsedProfile;
                this.SetExportProfile(Zaltenor.Export.ExportManager.GetProfile(exportMailFormLastUsedProfile));
                bool noProfile = this.GetExportProfile() == null;
                if (noProfile)
                {
                    this.SetExportProfile(Zaltenor.Export.ExportManager.GetProfile(profiles[0]));
                }
                this.SelectExportProfile(this.GetExportProfile());
            }
        }

        private RepositoryItemComboBox GetProfileComboBox()
        {
            return (RepositoryItemComboBox)this.exportProfileEdit.Edit;
        }

        private int GetSelectedProfileIndex()
        {
            RepositoryItemComboBox repositoryItemComboBox = this.exportProfileEdit.Edit as RepositoryItemComboBox;
            bool noComboBox = repositoryItemComboBox == null;
            int result;
            if (noComboBox)
            {
                result = -1;
            }
            else
            {
                result = repositoryItemComboBox.Items.IndexOf(this.exportProfileEdit.EditValue);
            }
            return result;
        }

        private void SelectProfileIndex(int index)
        {
            bool inRange = index < this.GetProfileComboBox().Items.Count;
            if (inRange)
            {
                this.exportProfileEdit.EditValue = this.GetProfileComboBox().Items[index];
            }
        }

        private string GetSelectedProfileName()
        {
            return this.exportProfileEdit.EditValue.ToString();
        }

        private  void OnDragDrop(object sender, DragEventArgs e)
        {
            DataObject dataObject = e.Data as DataObject;
            Zaltenor.Toys.Action action = null;
            bool hasHeaders = e.Data.GetDataPresent(Zaltenor.Mail.DragAndDrop.HeaderDropFormat);
            if (hasHeaders)
            {
                action = new Zaltenor.MV.Actions.ActionEnumMails(Zaltenor.Mail.DragAndDrop.ParseHeaders(e.Data, AppContext.Settings.DateFormat), this.MailList);
            }
            else
            {
                bool hasLinks = dataObject.GetDataPresent(Zaltenor.Mail.DragAndDrop.LinkDropFormat);
                if (hasLinks)
                {
                    Zaltenor.Mail.MailLink[] links = Zaltenor.Mail.DragAndDrop.ParseLinks(e.Data, AppContext.Settings.DateFormat);
                    ((ICollection<Zaltenor.Mail.MailHeader>)AppContext.Viewer.MailList).Clear();
                    this.ScheduleJob(new App.FolderJobs.CollectedPathJob(links));
                }
                else
                {
                    bool hasFiles = dataObject.ContainsFileDropList();
                    if (hasFiles)
                    {
                        string[] files = Zaltenor.Mail.DragAndDrop.ParseFiles(dataObject);
                        ((ICollection<Zaltenor.Mail.MailHeader>)AppContext.Viewer.MailList).Clear();
                        this.ScheduleJob(new Zaltenor.MV.Jobs.FileListProcessor(files));
                    }
                }
            }
            bool hasAction = action != null;
            if (hasAction)
            {
                action.Run();
            }
        }

        private  void OnDragEnter(object sender, DragEventArgs e)
        {
            DataObject dataObject = e.Data as DataObject;
            DragDropEffects effect = DragDropEffects.None;
            string[] formats = e.Data.GetFormats();
            bool hasHeaders = Array.IndexOf<string>(formats, Zaltenor.Mail.DragAndDrop.HeaderDropFormat) >= 0;
            if (hasHeaders)
            {
                effect = DragDropEffects.Link;
            }
            else
            {
                bool hasLinks = Array.IndexOf<string>(formats, Zaltenor.Mail.DragAndDrop.LinkDropFormat) >= 0;
                if (hasLinks)
                {
                    effect = DragDropEffects.Link;
                }
                else
                {
                    bool hasFiles = dataObject.ContainsFileDropList() && Zaltenor.Mail.DragAndDrop.ParseFiles(dataObject).Length > 0;
                    if (hasFiles)
                    {
                        effect = DragDropEffects.Link;
                    }
                }
            }
            e.Effect = effect;
        }

        private  void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            bool cancel = false;
            bool indexingRunning = Enumerable.Any<MailIndexer.ProjectManagement.Project>(MailIndexer.ProjectManagement.ProjectManager.Instance.Projects, ProjectFilters.ProjectInProgressFilter1 ?? (ProjectFilters.ProjectInProgressFilter1 = new Func<MailIndexer.ProjectManagement.Project, bool>(ProjectFilters.Instance.IsIndexingInProgress)));
            this.ConfirmExit(indexingRunning, ref cancel);
            e.Cancel = cancel;
        }

        private  void OnExportProfileChanged(object sender, EventArgs e)
        {
            string text = this.GetSelectedProfileName();
            this.SelectProfileByName(text);
            AppContext.Settings.ExportMailFormLastUsedProfile = text;
        }

        private void SelectProfileByName(string name)
        {
            Zaltenor.Export.ExportProfile profile = Zaltenor.Export.ExportManager.GetProfile(name);
            bool found = profile != null;
            if (found)
            {
                this.SetExportProfile(profile);
                this.SelectExportProfile(this.GetExportProfile());
            }
        }

        private  void RotateLayoutClick(object sender, ItemClickEventArgs e)
        {
            this.GetMailRibbon().RotateLayout();
        }

        private  void FlipLayoutClick(object sender, ItemClickEventArgs e)
        {
            this.GetMailRibbon().FlipLayout();
        }

        private  void ToggleIndicator(object sender, ItemClickEventArgs e)
        {
            this.GetMailRibbon().GridView.OptionsView.ShowIndicator = this.showIndicatorItem.Checked;
        }

        private  void OnFavoritesHidden(object sender, EventArgs e)
        {
            AppContext.Settings.nbgFavoritesVisible = false;
        }

        private  void OnNoOpItemClick(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            bool hasReaderHost = this.readerHost != null;
            if (hasReaderHost)
            {
                this.mailSearcher.Dispose();
                this.readerHost.Dispose();
            }
            bool disposeComponents = disposing && this.components != null;
            if (disposeComponents)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
