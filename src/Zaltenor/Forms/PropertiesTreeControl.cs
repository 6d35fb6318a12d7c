/*
 * Shows a mail item's properties as a tree, with a read-only value pane beside it and a label
 * beneath. Deploy adds one node per top-level property and keeps the item in _item while the tree
 * is built. During that time PrepareNodeTree appends the properties whose ParentId equals the
 * expanding node's Id. Selecting a node copies its value into the memo and its formatted name into
 * the label.
 */
namespace Zaltenor.Forms
{
    using Zaltenor.Mail;
    using System.Windows.Forms;
    using DevExpress.XtraTreeList.Nodes;
    using System;
    using System.ComponentModel;
    
    /// <summary>
    /// Tree control for browsing mail item properties.
    /// </summary>
    public class PropertiesTreeControl : Zaltenor.Forms.BaseControl
    {
        private IMailItem _item;

        private System.ComponentModel.IContainer components = null;
        private TreeControl treeControl1;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraEditors.MemoEdit memoEdit1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        
        public PropertiesTreeControl()
        {
            this.InitializeComponent();
            // PostBrowsable is turned off after InitializeComponent, which overrides the designer
            // value of true.
            this.treeControl1.PostBrowsable = false;
            this.treeControl1.PrepareNodeTree += new EventHandler<TreeNodeEventArgs>(_treeControl1_PrepareNodeTree);
            this.treeControl1.SelectionChanged += new EventHandler(TreeList_SelectionChanged);

            // The image count is read before adding, so it equals the index the property image
            // receives.
            this._propImageIndex = this.treeControl1.ImageList.Images.Count;
            this.treeControl1.ImageList.AddImage(Properties.Resources.MailProperty);
        }

        void TreeList_SelectionChanged(object sender, EventArgs e)
        {
            // Uses the first selected node; a null Selection yields null and leaves the panes
            // unchanged.
            TreeListNode node = this.treeControl1.TreeList.Selection?[0];
            if (null != node)
            {
                PropNode pn = node.Tag as PropNode;
                if (null != pn)
                {
                    this.memoEdit1.Text = pn.Property.Value;
                    this.labelControl1.Text = pn.Name;
                }
            }
        }

        public void Deploy(IMailItem item)
        {
            // With no properties it returns early, leaving _item and any existing nodes unchanged.
            if (null==item.Properties)
            {
                return;
            }
            
            this._item = item;
            foreach (MailProperty mp in item.Properties)
            {
                // Top-level properties have ParentId 0; those with Id 0 are skipped.
                if (0 == mp.ParentId && 0!=mp.Id)
                {
                    this._AddNode(null, mp);
                }
            }
            this.treeControl1.BestFit();
            // Clearing the item afterwards means PrepareNodeTree adds children only while Deploy
            // is running.
            this._item = null;
        }

        private int _propImageIndex;

        private void _AddNode(TreeListNode parent, MailProperty prop)
        {
            TreeListNode newNode = this.treeControl1.AppendTreeNode(parent, new PropNode(prop));
            newNode.ImageIndex = _propImageIndex;
            newNode.SelectImageIndex = _propImageIndex;
        }

        void _treeControl1_PrepareNodeTree(object sender, TreeNodeEventArgs e)
        {
            if (null == this._item)
            {
                return;
            }
            PropNode node = e.Item as PropNode;
            foreach (MailProperty mp in this._item.Properties)
            {
                // Scans every property on each expansion, adding those whose ParentId equals this
                // node's property Id.
                if (node.Property.Id == mp.ParentId)
                {
                    this._AddNode(e.Node, mp);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.treeControl1 = new TreeControl();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // treeControl1
            // 
            this.treeControl1.Dock = DockStyle.Fill;
            this.treeControl1.Editable = true;
            this.treeControl1.Location = new System.Drawing.Point(0, 0);
            this.treeControl1.Name = "treeControl1";
            this.treeControl1.PostBrowsable = true;
            this.treeControl1.Size = new System.Drawing.Size(264, 446);
            this.treeControl1.TabIndex = 0;
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)
                | AnchorStyles.Right)));
            this.splitContainerControl1.Location = new System.Drawing.Point(3, 3);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.treeControl1);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Controls.Add(this.memoEdit1);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(497, 446);
            this.splitContainerControl1.SplitterPosition = 264;
            this.splitContainerControl1.TabIndex = 1;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // memoEdit1
            // 
            this.memoEdit1.Dock = DockStyle.Fill;
            this.memoEdit1.Location = new System.Drawing.Point(0, 0);
            this.memoEdit1.Name = "memoEdit1";
            this.memoEdit1.Properties.ReadOnly = true;
            this.memoEdit1.Size = new System.Drawing.Size(227, 446);
            this.memoEdit1.TabIndex = 0;
            // 
            // labelControl1
            // 
            this.labelControl1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                | AnchorStyles.Right)));
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.labelControl1.AutoEllipsis = true;
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.labelControl1.Location = new System.Drawing.Point(3, 455);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Padding = new Padding(5, 0, 5, 0);
            this.labelControl1.Size = new System.Drawing.Size(497, 21);
            this.labelControl1.TabIndex = 2;
            // 
            // PropertiesTreeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "PropertiesTreeControl";
            this.Size = new System.Drawing.Size(503, 479);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private class PropNode : ITreeDataItem
        {
            private MailProperty _prop;

            public PropNode(MailProperty prop)
            {
                _prop = prop;
            }

            /// <summary>
            /// Every property node reports itself as a browsable folder, whether or not it has
            /// children.
            /// </summary>
            public bool IsFolder
            {
                get { return true; }
            }

            public bool IsBrowsable
            {
                get { return true; }
            }

            public string Name
            {
                // For example, MAPITag 4660 with Name "Body" gives "[0x1234] Body", and an empty
                // name gives "[0x1234]" with no trailing space.
                get { return string.Format("[0x{0:X4}]{1}{2}", _prop.MAPITag, _prop.Name.Length == 0 ? "" : " ", _prop.Name); }
            }

            public MailProperty Property
            {
                get { return _prop; }
            }
        }
    }
}
