/*
 * Shows a modal dialog for editing application settings. Controls are filled from
 * AppContext.Settings and written back on OK or Apply. One static instance is reused: Show calls
 * Init to reload every control from the stored settings before each display. SaveSettings turns
 * control values back into settings, applies the font and language, raises the settings-changed
 * notice and may show a restart message. The notifyParent field carries that restart decision from
 * SaveSettings to NotifyUser. Cancel closes without saving, because the designer gives it
 * DialogResult.Cancel and makes it the form's CancelButton.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using App.Localization;

using DevExpress.XtraEditors;

using Zaltenor.Forms;

using Zaltenor.Toys;
using Context = Zaltenor.Toys.Context;

namespace Zaltenor.MV.Forms
{
    /// <summary>
    /// The form is normally reached through the static Show rather than constructed directly, so
    /// that a single instance serves every call.
    /// </summary>
    public class SettingsForm : BaseForm
    {
        #region Static Members
        /// <summary>
        /// Created on the first Show and never set back to null in this class, so later calls get
        /// the same form and the same control objects.
        /// </summary>
        private static SettingsForm form;
        #endregion //Static Members

        #region private members
        /// <summary>
        /// Set by SaveSettings when the explorer-tree option or the application font changes, and
        /// read by NotifyUser. SaveSettings recomputes it on every save.
        /// </summary>
        private bool notifyParent;

        /// <summary>
        /// InitializeComponent never assigns this field, and Dispose only disposes it when it is
        /// not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl picture;
        private DevExpress.XtraEditors.LabelControl labelTitle;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonOK;
        private DevExpress.XtraEditors.LabelControl labelAppFont;
        private DevExpress.XtraEditors.FontEdit fontEdit;
        private DevExpress.XtraEditors.SimpleButton buttonApply;
        private DevExpress.XtraEditors.LabelControl timeoutValueLabel;
        /// <summary>
        /// The designer range is 100..2000, and UpdateTimeoutValueLabel shows the value with the
        /// localized millisecond unit.
        /// </summary>
        private DevExpress.XtraEditors.TrackBarControl explorerTimeoutTrackBar;
        private DevExpress.XtraEditors.CheckEdit useTimeoutCheckBox;
        private DevExpress.XtraEditors.PanelControl panel;
        private DevExpress.XtraEditors.PanelControl panelUpper;
        private DevExpress.XtraEditors.CheckEdit autoPSTExploureCheckBox;
        private DevExpress.XtraEditors.CheckEdit autoGroupAttachmentCheckBox;
        private DevExpress.XtraEditors.ComboBoxEdit languagesComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit dateFormatDateComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ComboBoxEdit dateFormatTimeComboBoxEdit;
        private DevExpress.XtraEditors.CheckEdit addSignatureCheckBox;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        /// <summary>
        /// The designer range is 1..9999, with 900 as the value before Init runs.
        /// </summary>
        private NumericUpDown exportTimeout;
        private GroupBox groupBox1;
        /// <summary>
        /// SaveSettings maps these three radio buttons to the thread counts 1, 15 and 40, and Init
        /// maps those counts back.
        /// </summary>
        private RadioButton ltHigh;
        private RadioButton ltNormal;
        private RadioButton ltLow;
        private CheckEdit autoOpenEmailsCheckBox;
        /// <summary>
        /// The range is 10..10000, and SaveSettings stores the value as DisplayResultsLimit.
        /// </summary>
        private TrackBarControl maxVisibleEmailTrackBar;
        private LabelControl labelControl5;
        /// <summary>
        /// Shows the current value of maxVisibleEmailTrackBar as text.
        /// </summary>
        private LabelControl labelControl6;
        private CheckEdit allowRemoteContentCheckBox;
        #endregion //private members

        #region Constructor
        /// <summary>
        /// Only builds the controls. The values are loaded later by Init, which Show calls before
        /// each display.
        /// </summary>
        public SettingsForm()
        {
            InitializeComponent();
        }
        #endregion //Constructor

        #region Public Methods
        /// <summary>
        /// One instance is kept and reused for every call. Init reloads the controls from the
        /// settings each time, so unsaved edits from a cancelled session are dropped.
        /// </summary>
        public static DialogResult Show()
        {
            // The form is created on first use. Later calls reuse it, together with its language
            // list and last selections.
            if (form == null)
                form = new SettingsForm();

            // Init reads AppContext.Settings, so it is skipped when DesignMode is set.
            if (!form.DesignMode)
            {
                form.Init();
            }

            // The dialog is shown modally and owned by the application's main form.
            return form.ShowDialog(Context.MainForm);
        }
        #endregion //Public Methods

        #region Private Methods
        /// <summary>
        /// Rebuilds the language list with one entry per source returned by LocalizerContext, then
        /// selects the stored language.
        /// </summary>
        private void UpdateLanguages()
        {
            // Init runs on every Show of the reused form, so the list is cleared to avoid adding
            // the same languages again.
            languagesComboBoxEdit.Properties.Items.Clear();

            foreach (string filePath in LocalizerContext.GetSourceList())
            {
                // A source path such as "lang\fr.xml" gives the item name "fr".
                string name = Path.GetFileNameWithoutExtension(filePath);
                languagesComboBoxEdit.Properties.Items.Add(new LanguageItem(name));
            }

            // The combo entry whose FileName matches the stored language is selected. If none
            // matches, the selection is left as the combo box left it.
            for (int i = 0; i < languagesComboBoxEdit.Properties.Items.Count; ++i)
            {
                if (((LanguageItem)languagesComboBoxEdit.Properties.Items[i]).FileName == AppContext.Settings.Language)
                {
                    languagesComboBoxEdit.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Called from SaveSettings after every other value has been written.
        /// </summary>
        private void ApplyLanguage()
        {
            // With nothing selected there is no language to apply, so the current one stays.
            if (languagesComboBoxEdit.SelectedIndex < 0)
                return;

            // The cast holds because UpdateLanguages adds only LanguageItem objects to this list.
            LanguageItem item = (LanguageItem)languagesComboBoxEdit.Properties.Items[languagesComboBoxEdit.SelectedIndex];

            // The language setting is stored only when LoadLanguage succeeds, so a failed load
            // keeps the old language.
            if (LocalizerContext.LoadLanguage(item.FileName))
                AppContext.Settings.Language = item.FileName;
        }

        /// <summary>
        /// Copies each stored setting into its control. Show runs it before ShowDialog, so the
        /// dialog always opens on the saved state.
        /// </summary>
        private void Init()
        {
            // A positive timeout means the option is on. For example, 500 checks the box and 0
            // clears it.
            useTimeoutCheckBox.Checked = AppContext.Settings.WaitBeforeExploreTimeout > 0;
            // The designer limits this track bar to 100..2000. A stored 0, which means the timeout
            // is switched off, falls below that range, and the check box above records the off
            // state.
            explorerTimeoutTrackBar.Value = AppContext.Settings.WaitBeforeExploreTimeout;
            autoPSTExploureCheckBox.Checked = AppContext.Settings.OpenPSTWithExplorerTree;
            autoOpenEmailsCheckBox.Checked = AppContext.Settings.DisplayPSTOSTMessages;
            allowRemoteContentCheckBox.Checked = AppContext.Settings.DisplayRemoteImages;
            autoGroupAttachmentCheckBox.Checked = AppContext.Settings.LoadPSTAtStartUp;
            addSignatureCheckBox.Checked = AppContext.Settings.AddSignature;
            

            // The stored DateFormat is split in two. The part before the first separator fills the
            // date box, and the part after it decides which time box entry is shown.
            int i = AppContext.Settings.DateFormat.IndexOf(StringTable.GetText51());
            dateFormatDateComboBoxEdit.Text = AppContext.Settings.DateFormat.Substring(0, i);
            // Init assumes the stored format holds the separator returned by
            // StringTable.GetText51(). With no separator, IndexOf returns -1 and Substring(0, -1)
            // throws. The rest after the separator is only compared with
            // StringTable.TimeDelimeter(), and any other value selects TimeFormat2 in the time
            // box.
            if (AppContext.Settings.DateFormat.Substring(i + 1, AppContext.Settings.DateFormat.Length - i - 1) == StringTable.TimeDelimeter())
                dateFormatTimeComboBoxEdit.Text = StringTable.TimeFormat1();
            else
                dateFormatTimeComboBoxEdit.Text = StringTable.TimeFormat2();

            // The name comes from the current DevExpress default font. SaveSettings replaces that
            // font, so a newly chosen family is selected when the dialog reopens.
            string fontName = DevExpress.Utils.AppearanceObject.DefaultFont.FontFamily.Name;
            // If the current default font family is not in the list, IndexOf returns -1 and the
            // font box shows no selection.
            int index = fontEdit.Properties.Items.IndexOf(fontName);
            fontEdit.SelectedIndex = index;

            // With a stored value of 0 the box shows 1, and with 500 it shows 500.
            int exportTimeoutValue = AppContext.Settings.ExportTimeout;
            // The stored timeout is raised to the control's minimum of 1. Values above the maximum
            // of 9999 are not capped here, and NumericUpDown throws when given one.
            if (exportTimeoutValue < exportTimeout.Minimum)
                exportTimeout.Value = exportTimeout.Minimum;
            else
                exportTimeout.Value = exportTimeoutValue;

            int threadsCount = AppContext.Settings.ExportThreadsCount;

            // Only the stored thread counts 1, 15 and 40 map to a speed button. Any other count
            // leaves the buttons as they were, and SaveSettings then writes 40 when neither Low
            // nor Medium is checked.
            switch (threadsCount)
            {
                case 1:
                    ltLow.Checked = true;
                    break;

                case 15:
                    ltNormal.Checked = true;
                    break;

                case 40:
                    ltHigh.Checked = true;
                    break;
            }

            // The track bar accepts 10..10000. The label is set straight from the stored value, so
            // it can differ from what the bar shows.
            maxVisibleEmailTrackBar.Value = AppContext.Settings.DisplayResultsLimit;
            // For example, a stored 5 puts the bar at its minimum of 10 while the label reads "5".
            labelControl6.Text = AppContext.Settings.DisplayResultsLimit.ToString();

            // The timeout controls are refreshed after the values are loaded, so their enabled
            // state and label follow the loaded settings.
            UpdateLanguages();
            UpdateTimeoutCheckBox();
            UpdateTimeoutValueLabel();
        }

        /// <summary>
        /// Shared by OK and Apply. It writes every control back to AppContext.Settings, applies the
        /// font and language, raises the change notice and then shows the restart message if
        /// needed.
        /// </summary>
        private void SaveSettings()
        {
            // When the check box is off, 0 is saved whatever the track bar shows. Init reads 0
            // back as unchecked.
            if (!useTimeoutCheckBox.Checked)
                AppContext.Settings.WaitBeforeExploreTimeout = 0;
            else
                AppContext.Settings.WaitBeforeExploreTimeout = explorerTimeoutTrackBar.Value;

            string timeFormat = StringTable.GetText44();

            // The time box is compared with TimeFormat2 here, while Init selects TimeFormat1 or
            // TimeFormat2. Any other text, including an empty box, saves the Hmmss variant.
            if (dateFormatTimeComboBoxEdit.Text == StringTable.TimeFormat2())
                timeFormat = StringTable.TimeFormatHHmmss();
            else
                timeFormat = StringTable.TimeFormatHmmss();

            // The saved format is the date box text followed directly by the chosen time suffix,
            // so the separator that Init looks for has to come from the StringTable time strings.
            // If the suffix loses it, Init cannot split the value back.
            AppContext.Settings.DateFormat = dateFormatDateComboBoxEdit.Text + timeFormat;

            // The new format is also copied to Context.DateFormat as soon as it is saved.
            Context.DateFormat = AppContext.Settings.DateFormat;

            // The flag is worked out before the new value is written, so it sees the stored value
            // against the checkbox. It is set again on every save, which means a later Apply
            // without changes clears it.
            notifyParent = AppContext.Settings.OpenPSTWithExplorerTree != autoPSTExploureCheckBox.Checked;

            AppContext.Settings.OpenPSTWithExplorerTree = autoPSTExploureCheckBox.Checked;
            AppContext.Settings.DisplayRemoteImages = allowRemoteContentCheckBox.Checked;
            AppContext.Settings.DisplayPSTOSTMessages = autoOpenEmailsCheckBox.Checked;
            AppContext.Settings.LoadPSTAtStartUp = autoGroupAttachmentCheckBox.Checked;
            AppContext.Settings.AddSignature = addSignatureCheckBox.Checked;

            // EditValue is read without a null check, so the font box must hold a value whenever
            // settings are saved.
            string fontName = ((DevExpress.XtraEditors.FontEdit)this.fontEdit).EditValue.ToString();
            // The font changes only when the chosen name is non-empty and differs from the current
            // default family. Choosing the current font leaves notifyParent as the explorer-tree
            // check set it.
            if (!string.IsNullOrEmpty(fontName))
                if (!fontName.Equals(DevExpress.Utils.AppearanceObject.DefaultFont.FontFamily.Name))
                {
                    AppContext.Settings.FontFamilyName = fontName;
                    // Only the family changes here, and the new font keeps the size of the current
                    // default font.
                    DevExpress.Utils.AppearanceObject.DefaultFont = new Font(fontName, DevExpress.Utils.AppearanceObject.DefaultFont.Size);
                    // A new application font is only fully shown after a restart. The flag makes
                    // NotifyUser show the restart message.
                    notifyParent = true;
                }

            // The box stays within 1..9999, so the conversion from decimal to int keeps the exact
            // value.
            AppContext.Settings.ExportTimeout = (int)exportTimeout.Value;

            // These counts must match the cases in Init, or a saved speed will not show up again
            // when the dialog reopens.
            if (ltLow.Checked)
            {
                // Low is checked first, then Medium, and High is the fallback. When no button is
                // checked, 40 is stored.
                AppContext.Settings.ExportThreadsCount = 1;
            }
            else if (ltNormal.Checked)
            {
                AppContext.Settings.ExportThreadsCount = 15;
            }
            else
            {
                AppContext.Settings.ExportThreadsCount = 40;
            }

            // The bar's own range keeps the stored limit between 10 and 10000.
            AppContext.Settings.DisplayResultsLimit = maxVisibleEmailTrackBar.Value;

            // The language is applied last, before the change notice, so listeners see every other
            // value already saved.
            ApplyLanguage();
            // Raised after every setting above, including the language, has been written.
            AppContext.SettingsChangedNotify();

            // Runs last, so the restart message appears only after all values are saved and
            // applied.
            NotifyUser();
        }

        /// <summary>
        /// Shows the restart notice when the last SaveSettings call set notifyParent. Both OK and
        /// Apply can trigger it.
        /// </summary>
        private void NotifyUser()
        {
            if (notifyParent)
            {
                NotifyBox.ShowInfo(Localizer.Form_Settings_NeedToRestart);
            }
        }

        /// <summary>
        /// The bar and its label are disabled rather than reset, so their value is kept if the box
        /// is checked again.
        /// </summary>
        private void UpdateTimeoutCheckBox()
        {
            explorerTimeoutTrackBar.Enabled = useTimeoutCheckBox.Checked;
            timeoutValueLabel.Enabled = useTimeoutCheckBox.Checked;
        }

        /// <summary>
        /// With the bar at 500, the label reads "500 " followed by the localized short millisecond
        /// unit.
        /// </summary>
        private void UpdateTimeoutValueLabel()
        {
            timeoutValueLabel.Text = explorerTimeoutTrackBar.Value.ToString() + " " + Zaltenor.Toys.Localizer.ShortMilliseconds;
        }

        /// <summary>
        /// Saves without closing. Init is not rerun, so the controls keep the user's current
        /// choices.
        /// </summary>
        private void ApplyOnClick(object sender, EventArgs e)
        {
            SaveSettings();
        }

        /// <summary>
        /// Saving comes before the result is set and the form closes, so ShowDialog returns OK only
        /// after a completed save.
        /// </summary>
        private void OnOK(object sender, EventArgs e)
        {
            // The OK button also has DialogResult.OK in the designer. The explicit Close keeps the
            // result after saving either way.
            SaveSettings();

            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void OnUseTimeoutCheckBoxChanged(object sender, EventArgs e)
        {
            // Wired to CheckedChanged in the designer, so the enabled state follows each click as
            // well as Init.
            UpdateTimeoutCheckBox();
        }

        private void OnTrackBarValueChanged(object sender, EventArgs e)
        {
            // Wired to EditValueChanged, so the label follows the bar while it is dragged as well
            // as when Init sets it.
            UpdateTimeoutValueLabel();
        }

        private void OnMaxVisibleEmailTrackBarValueChanged(object sender, EventArgs e)
        {
            // Keeps the numeric label in step with the bar after Init has set the first value.
            labelControl6.Text = maxVisibleEmailTrackBar.Value.ToString();
        }
        #endregion //Private Methods

        #region Form Designer Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only when disposing is true and the container
            // exists, then lets the base form dispose the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.picture = new DevExpress.XtraEditors.LabelControl();
            this.labelTitle = new DevExpress.XtraEditors.LabelControl();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.labelAppFont = new DevExpress.XtraEditors.LabelControl();
            this.fontEdit = new DevExpress.XtraEditors.FontEdit();
            this.buttonApply = new DevExpress.XtraEditors.SimpleButton();
            this.timeoutValueLabel = new DevExpress.XtraEditors.LabelControl();
            this.explorerTimeoutTrackBar = new DevExpress.XtraEditors.TrackBarControl();
            this.useTimeoutCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.panel = new DevExpress.XtraEditors.PanelControl();
            this.panelUpper = new DevExpress.XtraEditors.PanelControl();
            this.autoPSTExploureCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.languagesComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.autoGroupAttachmentCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.dateFormatDateComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.dateFormatTimeComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.addSignatureCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.exportTimeout = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ltHigh = new System.Windows.Forms.RadioButton();
            this.ltNormal = new System.Windows.Forms.RadioButton();
            this.ltLow = new System.Windows.Forms.RadioButton();
            this.autoOpenEmailsCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.maxVisibleEmailTrackBar = new DevExpress.XtraEditors.TrackBarControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.allowRemoteContentCheckBox = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.fontEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerTimeoutTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerTimeoutTrackBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.useTimeoutCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel)).BeginInit();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelUpper)).BeginInit();
            this.panelUpper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoPSTExploureCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.languagesComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoGroupAttachmentCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateFormatDateComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateFormatTimeComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addSignatureCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.exportTimeout)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoOpenEmailsCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxVisibleEmailTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxVisibleEmailTrackBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.allowRemoteContentCheckBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // picture
            // 
            this.picture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.picture.Appearance.Image = global::Licensing.LocalizedResources.Image37();
            this.picture.Appearance.Options.UseImage = true;
            this.picture.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.picture.Location = new System.Drawing.Point(9, 3);
            this.picture.Name = "picture";
            this.picture.Size = new System.Drawing.Size(56, 40);
            this.picture.TabIndex = 0;
            // 
            // labelTitle
            // 
            this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelTitle.Location = new System.Drawing.Point(71, 20);
            this.labelTitle.Name = "label1";
            this.labelTitle.Size = new System.Drawing.Size(94, 13);
            this.labelTitle.TabIndex = 1;
            this.labelTitle.Text = "Automated E-Mail Archiving";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(311, 14);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(89, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "&Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(121, 14);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(89, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "&OK";
            this.buttonOK.Click += new System.EventHandler(this.OnOK);
            // 
            // labelAppFont
            // 
            this.labelAppFont.Location = new System.Drawing.Point(14, 77);
            this.labelAppFont.Name = "labelAppFont";
            this.labelAppFont.Size = new System.Drawing.Size(85, 13);
            this.labelAppFont.TabIndex = 6;
            this.labelAppFont.Text = "Application font:";
            // 
            // fontEdit
            // 
            this.fontEdit.Location = new System.Drawing.Point(14, 96);
            this.fontEdit.Name = "fontEdit";
            this.fontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.fontEdit.Size = new System.Drawing.Size(383, 20);
            this.fontEdit.TabIndex = 7;
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApply.Location = new System.Drawing.Point(216, 14);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(89, 23);
            this.buttonApply.TabIndex = 8;
            this.buttonApply.Text = "&Apply";
            this.buttonApply.Click += new System.EventHandler(this.ApplyOnClick);
            // 
            // timeoutValueLabel
            // 
            this.timeoutValueLabel.AutoEllipsis = true;
            this.timeoutValueLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.timeoutValueLabel.Location = new System.Drawing.Point(258, 155);
            this.timeoutValueLabel.Name = "timeoutValueLabel";
            this.timeoutValueLabel.Size = new System.Drawing.Size(139, 19);
            this.timeoutValueLabel.TabIndex = 14;
            this.timeoutValueLabel.Text = StringTable.TimeoutValueText();
            // 
            // explorerTimeoutTrackBar
            // 
            this.explorerTimeoutTrackBar.EditValue = 100;
            this.explorerTimeoutTrackBar.Location = new System.Drawing.Point(29, 158);
            this.explorerTimeoutTrackBar.Name = "explorerTimeoutTrackBar";
            this.explorerTimeoutTrackBar.Properties.AutoSize = false;
            this.explorerTimeoutTrackBar.Properties.Maximum = 2000;
            this.explorerTimeoutTrackBar.Properties.Minimum = 100;
            this.explorerTimeoutTrackBar.Properties.TickStyle = System.Windows.Forms.TickStyle.None;
            this.explorerTimeoutTrackBar.Size = new System.Drawing.Size(223, 23);
            this.explorerTimeoutTrackBar.TabIndex = 13;
            this.explorerTimeoutTrackBar.Value = 100;
            this.explorerTimeoutTrackBar.EditValueChanged += new System.EventHandler(this.OnTrackBarValueChanged);
            // 
            // useTimeoutCheckBox
            // 
            this.useTimeoutCheckBox.Location = new System.Drawing.Point(12, 130);
            this.useTimeoutCheckBox.Name = "useTimeoutCheckBox";
            this.useTimeoutCheckBox.Properties.Caption = "Use Explorer timeout";
            this.useTimeoutCheckBox.Size = new System.Drawing.Size(385, 20);
            this.useTimeoutCheckBox.TabIndex = 12;
            this.useTimeoutCheckBox.CheckedChanged += new System.EventHandler(this.OnUseTimeoutCheckBoxChanged);
            // 
            // panel
            // 
            this.panel.Controls.Add(this.buttonApply);
            this.panel.Controls.Add(this.buttonCancel);
            this.panel.Controls.Add(this.buttonOK);
            this.panel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel.Location = new System.Drawing.Point(0, 502);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(412, 50);
            this.panel.TabIndex = 15;
            // 
            // panelUpper
            // 
            this.panelUpper.Controls.Add(this.labelTitle);
            this.panelUpper.Controls.Add(this.picture);
            this.panelUpper.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelUpper.Location = new System.Drawing.Point(0, 0);
            this.panelUpper.Name = "panelUpper";
            this.panelUpper.Size = new System.Drawing.Size(412, 53);
            this.panelUpper.TabIndex = 16;
            // 
            // autoPSTExploureCheckBox
            // 
            this.autoPSTExploureCheckBox.Enabled = false;
            this.autoPSTExploureCheckBox.Location = new System.Drawing.Point(119, 71);
            this.autoPSTExploureCheckBox.Name = "autoPSTExploureCheckBox";
            this.autoPSTExploureCheckBox.Properties.Caption = "Expand PSTs automatically";
            this.autoPSTExploureCheckBox.Size = new System.Drawing.Size(257, 20);
            this.autoPSTExploureCheckBox.TabIndex = 17;
            this.autoPSTExploureCheckBox.Visible = false;
            // 
            // languagesComboBoxEdit
            // 
            this.languagesComboBoxEdit.Location = new System.Drawing.Point(14, 316);
            this.languagesComboBoxEdit.Name = "languagesComboBoxEdit";
            this.languagesComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.languagesComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.languagesComboBoxEdit.Size = new System.Drawing.Size(383, 20);
            this.languagesComboBoxEdit.TabIndex = 17;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(14, 297);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(57, 13);
            this.labelControl1.TabIndex = 18;
            this.labelControl1.Text = "Language:";
            // 
            // autoGroupAttachmentCheckBox
            // 
            this.autoGroupAttachmentCheckBox.Location = new System.Drawing.Point(227, 193);
            this.autoGroupAttachmentCheckBox.Name = "autoGroupAttachmentCheckBox";
            this.autoGroupAttachmentCheckBox.Properties.Caption = "Group attachments";
            this.autoGroupAttachmentCheckBox.Size = new System.Drawing.Size(170, 20);
            this.autoGroupAttachmentCheckBox.TabIndex = 18;
            // 
            // dateFormatDateComboBoxEdit
            // 
            this.dateFormatDateComboBoxEdit.Location = new System.Drawing.Point(160, 349);
            this.dateFormatDateComboBoxEdit.Name = "dateFormatDateComboBoxEdit";
            this.dateFormatDateComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateFormatDateComboBoxEdit.Properties.Items.AddRange(new object[] {
            "MM/dd/yyyy",
            "dd/MM/yyyy",
            "yyyy-MM-dd"});
            this.dateFormatDateComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.dateFormatDateComboBoxEdit.Size = new System.Drawing.Size(148, 20);
            this.dateFormatDateComboBoxEdit.TabIndex = 19;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(13, 352);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(68, 13);
            this.labelControl2.TabIndex = 20;
            this.labelControl2.Text = "Date format:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(13, 378);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(67, 13);
            this.labelControl3.TabIndex = 22;
            this.labelControl3.Text = "Time format:";
            // 
            // dateFormatTimeComboBoxEdit
            // 
            this.dateFormatTimeComboBoxEdit.Location = new System.Drawing.Point(160, 375);
            this.dateFormatTimeComboBoxEdit.Name = "dateFormatTimeComboBoxEdit";
            this.dateFormatTimeComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateFormatTimeComboBoxEdit.Properties.Items.AddRange(new object[] {
            "hh:mm tt",
            "HH:mm"});
            this.dateFormatTimeComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.dateFormatTimeComboBoxEdit.Size = new System.Drawing.Size(148, 20);
            this.dateFormatTimeComboBoxEdit.TabIndex = 21;
            // 
            // addSignatureCheckBox
            // 
            this.addSignatureCheckBox.Location = new System.Drawing.Point(12, 405);
            this.addSignatureCheckBox.Name = "addSignatureCheckBox";
            this.addSignatureCheckBox.Properties.Caption = "Add signature to messages";
            this.addSignatureCheckBox.Size = new System.Drawing.Size(385, 20);
            this.addSignatureCheckBox.TabIndex = 23;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(12, 430);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(133, 13);
            this.labelControl4.TabIndex = 24;
            this.labelControl4.Text = "Export timeout per message:";
            // 
            // exportTimeout
            // 
            this.exportTimeout.Location = new System.Drawing.Point(332, 428);
            this.exportTimeout.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.exportTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.exportTimeout.Name = "exportTimeout";
            this.exportTimeout.Size = new System.Drawing.Size(68, 21);
            this.exportTimeout.TabIndex = 25;
            this.exportTimeout.Value = new decimal(new int[] {
            900,
            0,
            0,
            0});
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ltHigh);
            this.groupBox1.Controls.Add(this.ltNormal);
            this.groupBox1.Controls.Add(this.ltLow);
            this.groupBox1.Location = new System.Drawing.Point(14, 455);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(386, 41);
            this.groupBox1.TabIndex = 29;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Export Speed";
            // 
            // ltHigh
            // 
            this.ltHigh.AutoSize = true;
            this.ltHigh.Location = new System.Drawing.Point(244, 17);
            this.ltHigh.Name = "ltHigh";
            this.ltHigh.Size = new System.Drawing.Size(52, 17);
            this.ltHigh.TabIndex = 31;
            this.ltHigh.TabStop = true;
            this.ltHigh.Text = "High";
            this.ltHigh.UseVisualStyleBackColor = true;
            // 
            // ltNormal
            // 
            this.ltNormal.AutoSize = true;
            this.ltNormal.Location = new System.Drawing.Point(116, 17);
            this.ltNormal.Name = "ltNormal";
            this.ltNormal.Size = new System.Drawing.Size(67, 17);
            this.ltNormal.TabIndex = 30;
            this.ltNormal.TabStop = true;
            this.ltNormal.Text = "Medium";
            this.ltNormal.UseVisualStyleBackColor = true;
            // 
            // ltLow
            // 
            this.ltLow.AutoSize = true;
            this.ltLow.Location = new System.Drawing.Point(9, 17);
            this.ltLow.Name = "ltLow";
            this.ltLow.Size = new System.Drawing.Size(50, 17);
            this.ltLow.TabIndex = 29;
            this.ltLow.TabStop = true;
            this.ltLow.Text = "Low";
            this.ltLow.UseVisualStyleBackColor = true;
            // 
            // autoOpenEmailsCheckBox
            // 
            this.autoOpenEmailsCheckBox.Location = new System.Drawing.Point(12, 191);
            this.autoOpenEmailsCheckBox.Name = "autoOpenEmailsCheckBox";
            this.autoOpenEmailsCheckBox.Properties.Caption = "Automatically open new emails on arrival (not implemented yet)";
            this.autoOpenEmailsCheckBox.Size = new System.Drawing.Size(170, 20);
            this.autoOpenEmailsCheckBox.TabIndex = 30;
            // 
            // maxVisibleEmailTrackBar
            // 
            this.maxVisibleEmailTrackBar.EditValue = 10;
            this.maxVisibleEmailTrackBar.Location = new System.Drawing.Point(12, 273);
            this.maxVisibleEmailTrackBar.Name = "maxVisibleEmailTrackBar";
            this.maxVisibleEmailTrackBar.Properties.AutoSize = false;
            this.maxVisibleEmailTrackBar.Properties.Maximum = 10000;
            this.maxVisibleEmailTrackBar.Properties.Minimum = 10;
            this.maxVisibleEmailTrackBar.Properties.ShowValueToolTip = true;
            this.maxVisibleEmailTrackBar.Properties.TickStyle = System.Windows.Forms.TickStyle.None;
            this.maxVisibleEmailTrackBar.Size = new System.Drawing.Size(334, 23);
            this.maxVisibleEmailTrackBar.TabIndex = 31;
            this.maxVisibleEmailTrackBar.Value = 10;
            this.maxVisibleEmailTrackBar.EditValueChanged += new System.EventHandler(this.OnMaxVisibleEmailTrackBarValueChanged);
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(14, 248);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(380, 13);
            this.labelControl5.TabIndex = 32;
            this.labelControl5.Text = "Maximum number of e-mails to display (use arrow keys for fine adjustment):";
            // 
            // labelControl6
            // 
            this.labelControl6.AutoEllipsis = true;
            this.labelControl6.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl6.Location = new System.Drawing.Point(352, 260);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(82, 19);
            this.labelControl6.TabIndex = 33;
            // 
            // allowRemoteContentCheckBox
            // 
            this.allowRemoteContentCheckBox.Location = new System.Drawing.Point(12, 217);
            this.allowRemoteContentCheckBox.Name = "allowRemoteContentCheckBox";
            this.allowRemoteContentCheckBox.Properties.Caption = "Display e-mail remote images";
            this.allowRemoteContentCheckBox.Size = new System.Drawing.Size(170, 20);
            this.allowRemoteContentCheckBox.TabIndex = 34;
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(412, 552);
            this.Controls.Add(this.allowRemoteContentCheckBox);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.maxVisibleEmailTrackBar);
            this.Controls.Add(this.autoOpenEmailsCheckBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.exportTimeout);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.addSignatureCheckBox);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.dateFormatTimeComboBoxEdit);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.dateFormatDateComboBoxEdit);
            this.Controls.Add(this.autoGroupAttachmentCheckBox);
            this.Controls.Add(this.autoPSTExploureCheckBox);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.languagesComboBoxEdit);
            this.Controls.Add(this.panelUpper);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.timeoutValueLabel);
            this.Controls.Add(this.explorerTimeoutTrackBar);
            this.Controls.Add(this.useTimeoutCheckBox);
            this.Controls.Add(this.fontEdit);
            this.Controls.Add(this.labelAppFont);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            ((System.ComponentModel.ISupportInitialize)(this.fontEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerTimeoutTrackBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerTimeoutTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.useTimeoutCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel)).EndInit();
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelUpper)).EndInit();
            this.panelUpper.ResumeLayout(false);
            this.panelUpper.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoPSTExploureCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.languagesComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoGroupAttachmentCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateFormatDateComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateFormatTimeComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addSignatureCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.exportTimeout)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoOpenEmailsCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxVisibleEmailTrackBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxVisibleEmailTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.allowRemoteContentCheckBox.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion //Form Designer Methods

        /// <summary>
        /// Replaces the English designer captions with strings from the Localizer, including the
        /// button texts taken from Zaltenor.Toys.Localizer.
        /// </summary>
        protected override void _UpdateLocalization()
        {
            Text = Localizer.Form_Settings_Caption;
            labelTitle.Text = Localizer.Form_Settings_Title;
            labelAppFont.Text = Localizer.Form_Settings_AppFont;
            labelControl1.Text = Localizer.Form_Settings_Language;
            labelControl2.Text = Localizer.Form_Settings_DateFormat;
            labelControl3.Text = Localizer.Form_Settings_TimeFormat;
            labelControl4.Text = Localizer.Form_Settings_ExportTimeout;
            useTimeoutCheckBox.Text = Localizer.Form_Settings_WaitBeforeShow;
            autoPSTExploureCheckBox.Text = Localizer.Form_Settings_OpenPSTWithExplorerTree;
            autoGroupAttachmentCheckBox.Text = Localizer.Form_Settings_LoadPSTAtStartup;
            autoOpenEmailsCheckBox.Text = Localizer.Form_Settings_DisplayPSTOSTMessages;
            allowRemoteContentCheckBox.Text = Localizer.Form_Settings_DisplayRemoteImages; 
            addSignatureCheckBox.Text = Localizer.Form_Settings_AddSignature;
            buttonOK.Text = Zaltenor.Toys.Localizer.Ok;
            buttonApply.Text = Zaltenor.Toys.Localizer.Apply;
            buttonCancel.Text = Zaltenor.Toys.Localizer.Cancel;
            groupBox1.Text = Localizer.Form_Settings_ExportSpeed;
            ltLow.Text = Localizer.Form_Settings_ExportSpeedLow;
            ltNormal.Text = Localizer.Form_Settings_ExportSpeedMedium;
            ltHigh.Text = Localizer.Form_Settings_ExportSpeedHigh;
            labelControl5.Text = Localizer.SettingsForm__UpdateLocalization_Maximum_number_of_messages_to_display__use_arrow_keys_for_fine_adjustment_;
            // The timeout label joins a number with a localized unit, so it is rebuilt whenever
            // the language changes.
            UpdateTimeoutValueLabel();
        }

    } //public class SettingsForm
}
