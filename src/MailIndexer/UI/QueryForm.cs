/*
 * Lets the user build a search query as a tree of groups and clauses in a DevExpress TreeList
 * whose rows mirror a Group/Clause model: each row's Tag holds its ExpressionEntry, and
 * CellValueChanged pushes cell edits into that object through SaveCell. Find commits any open
 * editor, checks the model recursively and raises QuerySearch with the live root group. Saved
 * queries sit in m_queries, read from an XML file in the projects directory at construction and
 * rewritten whole after every save or delete. The load combo is refilled from that list so its
 * indexes match it. Picking a saved query rebuilds the tree from a deep copy, so edits reach the
 * stored query only when Save copies the tree back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Zaltenor.Forms;
using Zaltenor.Toys;
using log4net;
using MailIndexer.Indexing;
using MailIndexer.ProjectManagement;

namespace MailIndexer.UI
{
  public class QueryForm : XtraUserControl
  {
    private static readonly ILog logger = LogManager.GetLogger(typeof(QueryForm));

    /// <summary>
    /// The queries file shares the projects directory; QUERIES_FILE_NAME is combined with this path
    /// on both read and write.
    /// </summary>
    public static string QueriesFileStorePath
    {
      get
      {
        return Projects.ProjectsDirectoryPath;
      }
    }

    /// <summary>
    /// Order matters: entries 6 and 7 (delivery and submit time) are matched by position in
    /// m_treeList_ShowingEditor to switch to date operators. BuildRecursive puts these same
    /// NameLabel objects into field cells, so reference comparison against them works.
    /// </summary>
    private List<NameLabel> m_fields = new List<NameLabel>()
    {
      new NameLabel() { Name = MessageIndexingFields.SUBJECT, Label = Localizer.Subject },
      new NameLabel() { Name = MessageIndexingFields.BODY, Label = Localizer.Body },
      new NameLabel() { Name = MessageIndexingFields.SENDER, Label = Localizer.Sender },
      new NameLabel() { Name = MessageIndexingFields.RECIPIENTS, Label = Localizer.Recipients },
      new NameLabel() { Name = MessageIndexingFields.CCRECIPIENTS, Label = Localizer.CCRecipients },
      new NameLabel() { Name = MessageIndexingFields.BCCRECIPIENTS, Label = Localizer.BCCRecipients },
      new NameLabel() { Name = MessageIndexingFields.DELIVERYTIME, Label = Localizer.DeliveryTime },
      new NameLabel() { Name = MessageIndexingFields.SUBMITTIME, Label = Localizer.SubmitTime },
      new NameLabel() { Name = AttachmentIndexingFields.FILE_NAME, Label = Localizer.AttachmentFileName },
      new NameLabel() { Name = AttachmentIndexingFields.CONTENT, Label = Localizer.AttachmentContent }
    };

    /// <summary>
    /// Saved queries, index-aligned with the items of the load combo because SelectInQueryComboBox
    /// always refills the combo from this list.
    /// </summary>
    private List<Group> m_queries;
    /// <summary>
    /// Raised only by Find, and only after the tree passes IsValidRecursive.
    /// </summary>
    public event EventHandler<QuerySearchEventArgs> QuerySearch;

    /// <summary>
    /// Tree row of the root group; its Tag is the live model that Find, Save and Display read.
    /// </summary>
    private TreeListNode m_rootNode;

    private IContainer components;
    private TreeList m_treeList;
    private TreeListColumn m_treeListColumnField;
    private TreeListColumn m_treeListColumnComparison;
    private TreeListColumn m_treeListColumnValue;
    private TreeListColumn m_treeListColumnLogic;
    private RepositoryItemComboBox m_repositoryComboField;
    private RepositoryItemTextEdit m_repositoryTextValue;
    private RepositoryItemButtonEdit m_repositoryButtonEdit1;
    private RepositoryItemButtonEdit m_repositoryButtonEdit2;
    private RepositoryItemTextEdit m_repositoryTextReadOnly;
    private RepositoryItemComboBox m_repositoryComboLogical;
    private Button m_displayButton;
    private TextBox m_luceneQuery;
    private RepositoryItemComboBox m_repositoryComboComparison;
    private TextBox m_lucyTextBox;
    private Panel m_treePanel;
    private Panel m_queryTextPanel;
    private BarManager m_barManager;
    private Bar m_toolsBar;
    private Bar m_mainMenuBar;
    private BarLargeButtonItem m_addTermMenuItem;
    private BarLargeButtonItem m_addGroupMenuItem;
    private BarLargeButtonItem m_removeAction;
    private BarLargeButtonItem m_findButton;
    private BarLargeButtonItem m_saveMenuItem;
    private BarLargeButtonItem m_saveNewMenuItem;
    private BarLargeButtonItem m_deleteQueryMenuItem;
    private Bar m_statusBar;
    private BarDockControl barDockControlTop;
    private BarDockControl barDockControlBottom;
    private BarDockControl barDockControlLeft;
    private BarDockControl barDockControlRight;
    private BarEditItem m_loadQueryComboBox;
    private RepositoryItemComboBox m_repositoryLoadQueryCombo;

    public static readonly string QUERIES_FILE_NAME = "QueriesAdvanced.dat";

    /// <summary>
    /// The setter may be called off the UI thread; BeginInvoke queues the write, so a read straight
    /// after can still return the old text.
    /// </summary>
    public string LuceneQuery
    {
      get
      {
        return m_lucyTextBox.Text;
      }
      set
      {
        if (this.InvokeRequired == true)
        {
          this.BeginInvoke((MethodInvoker)delegate()
          {
            m_lucyTextBox.Text = value;
          });
        }
        else
        {
          m_lucyTextBox.Text = value;
        }
      }
    }

    public Group RootGroup
    {
      get
      {
        // Null before Build has run or when the root row's Tag is not a Group.
        return m_rootNode?.Tag as Group;
      }
    }

    public QueryForm()
    {
      InitializeComponent();

      if (DesignMode == false)
      {
        LocalizerContext.EventUpdate += new EventHandler(local_LocalizerUpdate);
      }

      // An empty root group is built first, so the tree always has a root even when no saved query
      // is later loaded.
      Build();

      // Indexes follow the order of Columns.AddRange in InitializeComponent: field, comparison,
      // value, logic.
      m_treeList.Columns[0].ColumnEdit = m_repositoryComboField;
      m_treeList.Columns[1].ColumnEdit = m_repositoryComboComparison;
      m_treeList.Columns[2].ColumnEdit = m_repositoryTextValue;
      m_treeList.Columns[3].ColumnEdit = m_repositoryComboLogical;

      Init();
      m_treeList.OptionsView.ShowIndicator = false;
      m_treeList.OptionsView.ShowColumns = false;
      m_treeList.OptionsView.ShowHorzLines = false;
      m_treeList.OptionsView.ShowVertLines = false;
      m_treeList.TreeLineStyle = LineStyle.Percent50;

      // The four shares add up to 100%; with the designer width of 720 the widths are 274, 72, 266
      // and 108.
      m_treeListColumnField.Width = Convert.ToInt32(Math.Round(m_treeList.Width * 0.38));
      m_treeListColumnComparison.Width = Convert.ToInt32(Math.Round(m_treeList.Width * 0.1));
      m_treeListColumnValue.Width = Convert.ToInt32(Math.Round(m_treeList.Width * 0.37));
      m_treeListColumnLogic.Width = Convert.ToInt32(Math.Round(m_treeList.Width * 0.15));

      LoadSavedQueries();
    }

    void Build()
    {
      bool init = true;
      BuildRecursive(new Group(), ref init, null);
    }

    void Init()
    {
      // The comparison combo's Tag records which operator array it holds, starting with the string
      // operators; m_treeList_ShowingEditor swaps it by comparing this reference.
      m_repositoryComboField.Items.AddRange(m_fields);
      m_repositoryComboLogical.Items.AddRange(new object[] { Localizer.AND, Localizer.OR, Localizer.AND_NOT });
      m_repositoryComboComparison.Items.AddRange(ExpressionEntry.StringComparisonOperators);
      m_repositoryComboComparison.Tag = ExpressionEntry.StringComparisonOperators;
    }

    /// <summary>
    /// When a clause row is selected, the new clause goes into that clause's parent group. It is
    /// added to the model and to the tree, with Sender, "IS" and AND as its first row values.
    /// </summary>
    void m_addTermMenuItem_Click(object sender, EventArgs e)
    {
      TreeListNode focusedNode = m_treeList.Selection[0];
      if (focusedNode != null)
      {
        Group node = null;
        TreeListNode treeNode = null;
        if (focusedNode.Tag.GetType() == typeof(Group))
        {
          node = focusedNode.Tag as Group;
          treeNode = focusedNode;
        }
        else
        {
          node = focusedNode.ParentNode.Tag as Group;
          treeNode = focusedNode.ParentNode;
        }

        Clause newClause = new Clause(node)
        {
          LogicalOperator = LogicalOperator.AND,
          Field = MessageIndexingFields.SENDER
        };

        node.AddClause(newClause);
        m_treeList.AppendNode(new object[] { Localizer.Sender, "IS", "", Localizer.AND }, treeNode, newClause);
        m_treeList.ExpandAll();
      }
    }

    /// <summary>
    /// Group rows may only edit the logic column; other cells are cancelled here as well as made
    /// read-only by m_treeList_CustomNodeCellEdit. For clause rows the comparison list is rebuilt
    /// only when switching between date and string fields.
    /// </summary>
    private void m_treeList_ShowingEditor(object sender, CancelEventArgs e)
    {
      if (m_treeList.FocusedNode.Tag?.GetType() == typeof(Group))
      {
        if (m_treeList.FocusedColumn != m_treeListColumnLogic)
        {
          e.Cancel = true;
          (sender as TreeList).CloseEditor();
        }
      }
      else
      {
        if (m_treeList.Selection[0][0] == m_fields[6] || m_treeList.Selection[0][0] == m_fields[7])
        {
          if (m_repositoryComboComparison.Tag != ExpressionEntry.DateComparisonOperators)
          {
            m_repositoryComboComparison.Items.Clear();
            m_repositoryComboComparison.Items.AddRange(ExpressionEntry.DateComparisonOperators);
            m_repositoryComboComparison.Tag = ExpressionEntry.DateComparisonOperators;
          }
        }
        else if (m_repositoryComboComparison.Tag != ExpressionEntry.StringComparisonOperators)
        {
          m_repositoryComboComparison.Items.Clear();
          m_repositoryComboComparison.Items.AddRange(ExpressionEntry.StringComparisonOperators);
          m_repositoryComboComparison.Tag = ExpressionEntry.StringComparisonOperators;
        }
      }
    }

    /// <summary>
    /// Columns are matched by Name, so every column of a group row except Logic gets the read-only
    /// text editor.
    /// </summary>
    private void m_treeList_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
    {
      object o = e.Node.Tag;
      if (o != null && o.GetType() == typeof(Group) && e.Column.Name != m_treeListColumnLogic.Name)
      {
        e.RepositoryItem = m_repositoryTextReadOnly;
      }
    }

    private void m_treeList_ShownEditor(object sender, EventArgs e)
    {
      // Hm, not currently used...
    }

    private void m_treeList_CellValueChanged(object sender, CellValueChangedEventArgs e)
    {
      SaveCell(e.Node, e.Column, e.Value);
    }

    /// <summary>
    /// Receives the new cell value from CellValueChanged and writes it to the row's Group or
    /// Clause; for groups only the logic column is stored. Any '&amp;' is removed before the
    /// case-insensitive enum parse. If parsing fails, the out value is the enum's default, and that
    /// default is what gets stored.
    /// </summary>
    void SaveCell(TreeListNode node, TreeListColumn column, object oldValue)
    {
      if (node.Tag.GetType() == typeof(Group))
      {
        Group group = node.Tag as Group;
        if (column.Name == m_treeListColumnLogic.Name)
        {
          LogicalOperator logicalOperator;
          Enum.TryParse<LogicalOperator>(oldValue.ToString().Replace("&", ""), true, out logicalOperator);
          group.LogicalOperator = logicalOperator;
        }
      }
      else if (node.Tag.GetType() == typeof(Clause))
      {
        Clause clause = node.Tag as Clause;
        if (column.Name == m_treeListColumnField.Name)
        {
          // Field cells hold NameLabel objects, and the model keeps only their Name.
          clause.Field = (oldValue as NameLabel).Name;
        }
        else if (column.Name == m_treeListColumnValue.Name)
        {
          clause.Value = oldValue.ToString();
        }
        else if (column.Name == m_treeListColumnLogic.Name)
        {
          LogicalOperator logicalOperator;
          Enum.TryParse<LogicalOperator>(oldValue.ToString().Replace("&", ""), true, out logicalOperator);
          clause.LogicalOperator = logicalOperator;
        }
        else if (column.Name == m_treeListColumnComparison.Name)
        {
          clause.ComparisonOperator = ExpressionEntry.ComparisonOperatorFromString(oldValue.ToString());
        }
      }
    }

    private void m_displayButton_Click(object sender, EventArgs e)
    {
      // HACK
      m_luceneQuery.Text = (m_rootNode.Tag as ExpressionEntry).ToString(true);
    }

    /// <summary>
    /// Appends to the caller's list and returns the same result Find uses to decide whether to
    /// search.
    /// </summary>
    public bool Validate(ref List<string> messages)
    {
      return IsValidRecursive(m_rootNode.Tag as Group, ref messages);
    }

    protected override bool ProcessDialogKey(Keys keyData)
    {
      // Enter starts a search through the Find item, and the key still goes on to base handling.
      if (keyData == Keys.Return)
      {
        m_findButton.PerformClick();
      }

      return base.ProcessDialogKey(keyData);
    }

    void m_findButton_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Closing the editor first commits the value being typed, so CellValueChanged has updated
      // the model before it is validated.
      m_treeList.CloseEditor();
      m_treeList.EndCurrentEdit();

      List<string> messages = new List<string>();

      // With no subscriber, neither validation nor the error box happens.
      if (QuerySearch != null)
      {
        if (IsValidRecursive(m_rootNode.Tag as Group, ref messages) == true)
        {
          // Passes the live root group, not a copy, so later edits in the tree change the object
          // the handler holds.
          QuerySearch(this, new QuerySearchEventArgs(m_rootNode.Tag as Group));
        }
        else
        {
          StringBuilder msg = new StringBuilder();
          messages.ForEach(delegate(string m) {msg.AppendLine(m);});
          XtraMessageBox.Show(this, msg.ToString(), Localizer.Error,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    }

    /// <summary>
    /// Keeps checking after a failure so every problem is reported at once. For example, a clause
    /// with null Value plus a date clause whose value is "abc" yields two messages and false. A
    /// group whose list is empty but not null passes, and an empty string Value passes except on
    /// date fields, where TryParse rejects it.
    /// </summary>
    bool IsValidRecursive(Group root, ref List<string> messages)
    {
      bool isValid = true;

      if (root == null || root.GroupsAndClauses == null)
      {
        isValid = false;
        messages.Add(Localizer.Expression_contains_an_empty_group_);
        return isValid;
      }

      foreach (ExpressionEntry node in root.GroupsAndClauses)
      {
        if (node is Group)
        {
          isValid &= IsValidRecursive(node as Group, ref messages);
        }
        else
        {
          Clause clause = node as Clause;
          if (clause.Value == null)
          {
            messages.Add(string.Format(Localizer.Empty_value_for_the__0__is_not_valid_, clause.Field));
            isValid = false;
          }
          else
          {
            if (clause.Field == MailIndexer.Indexing.MessageIndexingFields.SUBMITTIME || clause.Field == MailIndexer.Indexing.MessageIndexingFields.DELIVERYTIME)
            {
              DateTime res;
              // Dates are parsed with the current culture, and values without a zone are taken as
              // local time.
              bool b = DateTime.TryParse(clause.Value, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out res);
              if (!b)
              {
                messages.Add(string.Format(Localizer._0__is_not_recognized_as_valid_date___time_string_, clause.Value));
              }
              isValid &= b;
            }
          }
        }
      }

      return isValid;
    }

    /// <summary>
    /// The root row cannot be removed. The entry leaves its parent's list first, which relies on
    /// Parent being set, then the row leaves the tree.
    /// </summary>
    void m_removeAction_Click(object sender, EventArgs e)
    {
      if (m_treeList.Selection[0]?.Tag != null)
      {
        if (m_treeList.Selection[0] == m_rootNode)
        {
          return;
        }

        (m_treeList.Selection[0].Tag as ExpressionEntry).Parent.GroupsAndClauses.Remove(m_treeList.Selection[0].Tag as ExpressionEntry);
        m_treeList.DeleteNode(m_treeList.Selection[0]);
      }
    }

    /// <summary>
    /// A missing file or XML the serializer cannot read gives an empty list; other I/O errors are
    /// not caught here. The first saved query, if there is one, is then selected in the combo.
    /// </summary>
    void LoadSavedQueries()
    {
      try
      {
        XmlSerializer serializer = new XmlSerializer(typeof(List<Group>));
        using (FileStream fileStream = new FileStream(Path.Combine(QueriesFileStorePath, QUERIES_FILE_NAME),
          FileMode.Open, FileAccess.Read, FileShare.Read))
        {
          m_queries = serializer.Deserialize(fileStream) as List<Group>;
        }
      }
      catch (FileNotFoundException)
      {
        m_queries = new List<Group>();
      }
      catch (InvalidOperationException)
      {
        m_queries = new List<Group>();
      }

      SelectInQueryComboBox(m_queries.Count > 0 ? 0 : -1);
    }

    /// <summary>
    /// isRoot is passed by ref and cleared after the first row, so only the outermost call makes a
    /// root row, labelled Search and with no logic operator. Single throws when a clause's Field is
    /// not exactly one of the m_fields names.
    /// </summary>
    void BuildRecursive(Group root, ref bool isRoot, TreeListNode parentNode)
    {
      TreeListNode thisNode = null;

      thisNode = m_treeList.AppendNode(new object[]
      {
        isRoot ? Localizer.Search : "",
        null,
        null,
        isRoot ? string.Empty : ExpressionEntry.LogicalOperatorToString(root.LogicalOperator)
      },
        isRoot ? null : parentNode,
        root
      );

      if (isRoot)
      {
        m_rootNode = thisNode;
      }

      isRoot = false;

      if (root.GroupsAndClauses == null)
      {
        return;
      }

      foreach (ExpressionEntry node in root.GroupsAndClauses)
      {
        // Deserialized or deep-copied entries get their back-link here, which m_removeAction_Click
        // later uses to detach them from their parent.
        node.Parent = root;

        if (node is Group)
        {
          BuildRecursive(node as Group, ref isRoot, thisNode);
        }
        else
        {
          Clause clause = node as Clause;
          m_treeList.AppendNode(new object[] {
            m_fields.Single(f => f.Name == clause.Field),
            ExpressionEntry.ComparisonOperatorToString(clause.ComparisonOperator),
            clause.Value,
            ExpressionEntry.LogicalOperatorToString(clause.LogicalOperator)
          },
            thisNode,
            node as Clause
          );
        }
      }
    }

    /// <summary>
    /// Same choice of target group as m_addTermMenuItem_Click; the new group row shows only its AND
    /// operator.
    /// </summary>
    void m_addGroupMenuItem_Click(object sender, EventArgs e)
    {
      TreeListNode focusedNode = m_treeList.Selection[0];
      if (focusedNode != null)
      {
        Group node = null;
        TreeListNode treeNode = null;
        if (focusedNode.Tag.GetType() == typeof(Group))
        {
          node = focusedNode.Tag as Group;
          treeNode = focusedNode;
        }
        else
        {
          node = focusedNode.ParentNode.Tag as Group;
          treeNode = focusedNode.ParentNode;
        }

        Group newNode = new Group(node)
        {
          LogicalOperator = LogicalOperator.AND
        };

        node.AddGroup(newNode);
        m_treeList.AppendNode(new object[] { "", null, null, Localizer.AND }, treeNode, newNode);
        m_treeList.ExpandAll();
      }
    }

    /// <summary>
    /// Does nothing when the list is empty or nothing is selected. After removal the first
    /// remaining query is selected; with none left the tree is reset to an empty root and the combo
    /// selection cleared. The shortened list is then written to disk.
    /// </summary>
    void m_deleteQueryMenuItem_Click(object sender, EventArgs e)
    {
      if (m_queries.Count == 0)
      {
        return;
      }

      if (m_loadQueryComboBox != null && BarEditItemHelper.GetSelectedIndex(m_loadQueryComboBox) == -1)
      {
        return;
      }
	  
      m_queries.RemoveAt(BarEditItemHelper.GetSelectedIndex(m_loadQueryComboBox));

      if (m_queries.Count > 0)
      {
        SelectInQueryComboBox(0);
      }
      else
      {
        m_treeList.Nodes.Clear();
        Build();
        SelectInQueryComboBox(-1);
      }

      ListChanged();
    }

    /// <summary>
    /// Works on a deep copy, so edits in the tree leave m_queries untouched until Save or Save As
    /// New.
    /// </summary>
    void ReloadTree()
    {
      int index = BarEditItemHelper.GetSelectedIndex(m_loadQueryComboBox);
      if (index < 0)
      {
        return;
      }
      logger.Debug("Reloading tree to reset queryString.");
      Group query = m_queries[index];
      m_treeList.Nodes.Clear();
      Group newRoot = Utils.DeepCopy<Group>(query);
      bool init = true;
      BuildRecursive(newRoot, ref init, null);
      m_treeList.ExpandAll();
    }

    /// <summary>
    /// Refilling from m_queries before selecting keeps combo index i pointing at m_queries[i].
    /// </summary>
    void SelectInQueryComboBox(int index)
    {
      (m_loadQueryComboBox.Edit as RepositoryItemComboBox).Items.Clear();
      m_queries.ForEach(q => AddQuery(q));
      BarEditItemHelper.SetSelectedIndex(m_loadQueryComboBox, index);
    }

    void m_loadQueryComboBox_EditValueChanged(object sender, EventArgs e)
    {
      ReloadTree();
    }

    void m_saveNewMenuItem_Click(object sender, EventArgs e)
    {
      SaveAsNew();
    }

    /// <summary>
    /// The copy goes to index 0, is written to disk, and then becomes the selected entry, so the
    /// newest saved query is always first.
    /// </summary>
    void SaveAsNew()
    {
      Group newRoot = Utils.DeepCopy<Group>(m_rootNode.Tag as Group);
      m_queries.Insert(0, newRoot);
      ListChanged();
      SelectInQueryComboBox(0);
    }

    /// <summary>
    /// FileMode.Create truncates the file, so every call writes the complete list, and
    /// FileShare.None blocks other access while it writes.
    /// </summary>
    void ListChanged()
    {
      XmlSerializer serializer = new XmlSerializer(typeof(List<Group>));
      using (FileStream fileStream = new FileStream(Path.Combine(QueriesFileStorePath, QUERIES_FILE_NAME),
        FileMode.Create, FileAccess.Write, FileShare.None))
      {
        serializer.Serialize(fileStream, m_queries);
      }
    }

    /// <summary>
    /// With no saved query, or none selected, this behaves as Save As New. Otherwise a copy of the tree replaces the
    /// selected entry, the combo is refilled with the same index still selected, and the list is
    /// written.
    /// </summary>
    void m_saveMenuItem_Click(object sender, EventArgs e)
    {
      if (m_queries == null || m_queries.Count <= 0 || BarEditItemHelper.GetSelectedIndex(m_loadQueryComboBox) < 0)
      {
        SaveAsNew();
        return;
      }

      m_queries[BarEditItemHelper.GetSelectedIndex(m_loadQueryComboBox)] = Utils.DeepCopy<Group>(m_rootNode.Tag as Group);
      SelectInQueryComboBox(BarEditItemHelper.GetSelectedIndex(m_loadQueryComboBox));
      ListChanged();
    }

    /// <summary>
    /// Subscribed in the constructor outside design mode; resets every caption from Localizer when
    /// the language changes.
    /// </summary>
    void local_LocalizerUpdate(object sender, EventArgs e)
    {
      m_displayButton.Text = Localizer.Display_as_string;
      m_addTermMenuItem.Caption = Localizer.Add_Clause;
      m_addGroupMenuItem.Caption = Localizer.Add_Group;
      m_removeAction.Caption = Localizer.Remove;
      m_findButton.Caption = Localizer.Find;
      m_saveMenuItem.Caption = Localizer.Save;
      m_saveNewMenuItem.Caption = Localizer.Save_As_New;
      m_deleteQueryMenuItem.Caption = Localizer.Delete;
      this.Text = Localizer.Advanced_Search;
    }

    void AddQuery(Group query)
    {
      (m_loadQueryComboBox.Edit as RepositoryItemComboBox).Items.Add(query);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        LocalizerContext.EventUpdate -= new EventHandler(local_LocalizerUpdate);
      }
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the tree fills the panel, and the bottom panel with the display button and
    /// both text boxes is created hidden. The main menu links add clause, add group, remove, find,
    /// save, save as new, delete and the load combo, in that order.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      this.m_treeList = new TreeList();
      this.m_treeListColumnField = new TreeListColumn();
      this.m_treeListColumnComparison = new TreeListColumn();
      this.m_treeListColumnValue = new TreeListColumn();
      this.m_treeListColumnLogic = new TreeListColumn();
      this.m_repositoryComboField = new RepositoryItemComboBox();
      this.m_repositoryTextValue = new RepositoryItemTextEdit();
      this.m_repositoryButtonEdit1 = new RepositoryItemButtonEdit();
      this.m_repositoryButtonEdit2 = new RepositoryItemButtonEdit();
      this.m_repositoryTextReadOnly = new RepositoryItemTextEdit();
      this.m_repositoryComboLogical = new RepositoryItemComboBox();
      this.m_repositoryComboComparison = new RepositoryItemComboBox();
      this.m_displayButton = new Button();
      this.m_luceneQuery = new TextBox();
      this.m_lucyTextBox = new TextBox();
      this.m_treePanel = new Panel();
      this.m_queryTextPanel = new Panel();
      this.m_barManager = new BarManager(this.components);
      this.m_toolsBar = new Bar();
      this.m_mainMenuBar = new Bar();
      this.m_addTermMenuItem = new BarLargeButtonItem();
      this.m_addGroupMenuItem = new BarLargeButtonItem();
      this.m_removeAction = new BarLargeButtonItem();
      this.m_findButton = new BarLargeButtonItem();
      this.m_saveMenuItem = new BarLargeButtonItem();
      this.m_saveNewMenuItem = new BarLargeButtonItem();
      this.m_deleteQueryMenuItem = new BarLargeButtonItem();
      this.m_loadQueryComboBox = new BarEditItem();
      this.m_repositoryLoadQueryCombo = new RepositoryItemComboBox();
      this.m_statusBar = new Bar();
      this.barDockControlTop = new BarDockControl();
      this.barDockControlBottom = new BarDockControl();
      this.barDockControlLeft = new BarDockControl();
      this.barDockControlRight = new BarDockControl();
      ((ISupportInitialize)(this.m_treeList)).BeginInit();
      ((ISupportInitialize)(this.m_repositoryComboField)).BeginInit();
      ((ISupportInitialize)(this.m_repositoryTextValue)).BeginInit();
      ((ISupportInitialize)(this.m_repositoryButtonEdit1)).BeginInit();
      ((ISupportInitialize)(this.m_repositoryButtonEdit2)).BeginInit();
      ((ISupportInitialize)(this.m_repositoryTextReadOnly)).BeginInit();
      ((ISupportInitialize)(this.m_repositoryComboLogical)).BeginInit();
      ((ISupportInitialize)(this.m_repositoryComboComparison)).BeginInit();
      this.m_treePanel.SuspendLayout();
      this.m_queryTextPanel.SuspendLayout();
      ((ISupportInitialize)(this.m_barManager)).BeginInit();
      ((ISupportInitialize)(this.m_repositoryLoadQueryCombo)).BeginInit();
      this.SuspendLayout();
      // 
      // m_treeList
      // 
      this.m_treeList.Columns.AddRange(new TreeListColumn[] {
        this.m_treeListColumnField,
        this.m_treeListColumnComparison,
        this.m_treeListColumnValue,
        this.m_treeListColumnLogic});
      this.m_treeList.Dock = DockStyle.Fill;
      this.m_treeList.Location = new Point(0, 0);
      this.m_treeList.Name = "m_treeList";
      this.m_treeList.OptionsView.ShowButtons = false;
      this.m_treeList.RepositoryItems.AddRange(new RepositoryItem[] {
        this.m_repositoryComboField,
        this.m_repositoryTextValue,
        this.m_repositoryButtonEdit1,
        this.m_repositoryButtonEdit2,
        this.m_repositoryTextReadOnly,
        this.m_repositoryComboLogical,
        this.m_repositoryComboComparison});
      this.m_treeList.Size = new Size(720, 252);
      this.m_treeList.TabIndex = 0;
      this.m_treeList.CustomNodeCellEdit += new GetCustomNodeCellEditEventHandler(this.m_treeList_CustomNodeCellEdit);
      this.m_treeList.ShownEditor += new EventHandler(this.m_treeList_ShownEditor);
      this.m_treeList.CellValueChanged += new CellValueChangedEventHandler(this.m_treeList_CellValueChanged);
      this.m_treeList.ShowingEditor += new CancelEventHandler(this.m_treeList_ShowingEditor);
      // 
      // m_treeListColumnField
      // 
      this.m_treeListColumnField.Caption = "Field";
      this.m_treeListColumnField.FieldName = "Field";
      this.m_treeListColumnField.Name = "m_treeListColumnField";
      this.m_treeListColumnField.Visible = true;
      this.m_treeListColumnField.VisibleIndex = 0;
      // 
      // m_treeListColumnComparison
      // 
      this.m_treeListColumnComparison.Caption = "Comparison";
      this.m_treeListColumnComparison.FieldName = "Comparison";
      this.m_treeListColumnComparison.Name = "m_treeListColumnComparison";
      this.m_treeListColumnComparison.Visible = true;
      this.m_treeListColumnComparison.VisibleIndex = 1;
      // 
      // m_treeListColumnValue
      // 
      this.m_treeListColumnValue.Caption = "Value";
      this.m_treeListColumnValue.FieldName = "Value";
      this.m_treeListColumnValue.Name = "m_treeListColumnValue";
      this.m_treeListColumnValue.Visible = true;
      this.m_treeListColumnValue.VisibleIndex = 2;
      // 
      // m_treeListColumnLogic
      // 
      this.m_treeListColumnLogic.Caption = "Logic";
      this.m_treeListColumnLogic.FieldName = "Logic";
      this.m_treeListColumnLogic.Name = "m_treeListColumnLogic";
      this.m_treeListColumnLogic.Visible = true;
      this.m_treeListColumnLogic.VisibleIndex = 3;
      // 
      // m_repositoryComboField
      // 
      this.m_repositoryComboField.AutoHeight = false;
      this.m_repositoryComboField.Buttons.AddRange(new EditorButton[] {
        new EditorButton(ButtonPredefines.Combo)});
      this.m_repositoryComboField.Name = "m_repositoryComboField";
      this.m_repositoryComboField.TextEditStyle = TextEditStyles.HideTextEditor;
      // 
      // m_repositoryTextValue
      // 
      this.m_repositoryTextValue.AutoHeight = false;
      this.m_repositoryTextValue.Name = "m_repositoryTextValue";
      // 
      // m_repositoryButtonEdit1
      // 
      this.m_repositoryButtonEdit1.AutoHeight = false;
      this.m_repositoryButtonEdit1.Buttons.AddRange(new EditorButton[] {
        new EditorButton()});
      this.m_repositoryButtonEdit1.Name = "m_repositoryButtonEdit1";
      // 
      // m_repositoryButtonEdit2
      // 
      this.m_repositoryButtonEdit2.AutoHeight = false;
      this.m_repositoryButtonEdit2.Buttons.AddRange(new EditorButton[] {
        new EditorButton()});
      this.m_repositoryButtonEdit2.Name = "m_repositoryButtonEdit2";
      // 
      // m_repositoryTextReadOnly
      // 
      this.m_repositoryTextReadOnly.AutoHeight = false;
      this.m_repositoryTextReadOnly.Name = "m_repositoryTextReadOnly";
      this.m_repositoryTextReadOnly.ReadOnly = true;
      // 
      // m_repositoryComboLogical
      // 
      this.m_repositoryComboLogical.AutoHeight = false;
      this.m_repositoryComboLogical.Buttons.AddRange(new EditorButton[] {
        new EditorButton(ButtonPredefines.Combo)});
      this.m_repositoryComboLogical.Name = "m_repositoryComboLogical";
      this.m_repositoryComboLogical.TextEditStyle = TextEditStyles.HideTextEditor;
      // 
      // m_repositoryComboComparison
      // 
      this.m_repositoryComboComparison.AutoHeight = false;
      this.m_repositoryComboComparison.Buttons.AddRange(new EditorButton[] {
        new EditorButton(ButtonPredefines.Combo)});
      this.m_repositoryComboComparison.Name = "m_repositoryComboComparison";
      this.m_repositoryComboComparison.TextEditStyle = TextEditStyles.HideTextEditor;
      // 
      // m_displayButton
      // 
      this.m_displayButton.Location = new Point(4, 5);
      this.m_displayButton.Name = "m_displayButton";
      this.m_displayButton.Size = new Size(96, 23);
      this.m_displayButton.TabIndex = 3;
      this.m_displayButton.Text = "Display as string";
      this.m_displayButton.UseVisualStyleBackColor = true;
      this.m_displayButton.Click += new EventHandler(this.m_displayButton_Click);
      // 
      // m_luceneQuery
      // 
      this.m_luceneQuery.Location = new Point(4, 34);
      this.m_luceneQuery.Multiline = true;
      this.m_luceneQuery.Name = "m_luceneQuery";
      this.m_luceneQuery.ScrollBars = ScrollBars.Vertical;
      this.m_luceneQuery.Size = new Size(494, 47);
      this.m_luceneQuery.TabIndex = 4;
      this.m_luceneQuery.WordWrap = false;
      // 
      // m_lucyTextBox
      // 
      this.m_lucyTextBox.Location = new Point(4, 87);
      this.m_lucyTextBox.Multiline = true;
      this.m_lucyTextBox.Name = "m_lucyTextBox";
      this.m_lucyTextBox.ScrollBars = ScrollBars.Vertical;
      this.m_lucyTextBox.Size = new Size(494, 45);
      this.m_lucyTextBox.TabIndex = 7;
      this.m_lucyTextBox.WordWrap = false;
      // 
      // m_treePanel
      // 
      this.m_treePanel.Controls.Add(this.m_treeList);
      this.m_treePanel.Controls.Add(this.m_queryTextPanel);
      this.m_treePanel.Dock = DockStyle.Fill;
      this.m_treePanel.Location = new Point(0, 131);
      this.m_treePanel.Name = "m_treePanel";
      this.m_treePanel.Size = new Size(720, 388);
      this.m_treePanel.TabIndex = 12;
      // 
      // m_queryTextPanel
      // 
      this.m_queryTextPanel.Controls.Add(this.m_displayButton);
      this.m_queryTextPanel.Controls.Add(this.m_lucyTextBox);
      this.m_queryTextPanel.Controls.Add(this.m_luceneQuery);
      this.m_queryTextPanel.Dock = DockStyle.Bottom;
      this.m_queryTextPanel.Location = new Point(0, 252);
      this.m_queryTextPanel.Name = "m_queryTextPanel";
      this.m_queryTextPanel.Size = new Size(720, 136);
      this.m_queryTextPanel.TabIndex = 11;
      this.m_queryTextPanel.Visible = false;
      // 
      // m_barManager
      // 
      this.m_barManager.Bars.AddRange(new Bar[] {
        this.m_toolsBar,
        this.m_mainMenuBar,
        this.m_statusBar});
      this.m_barManager.DockControls.Add(this.barDockControlTop);
      this.m_barManager.DockControls.Add(this.barDockControlBottom);
      this.m_barManager.DockControls.Add(this.barDockControlLeft);
      this.m_barManager.DockControls.Add(this.barDockControlRight);
      this.m_barManager.Form = this;
      this.m_barManager.Items.AddRange(new BarItem[] {
        this.m_addTermMenuItem,
        this.m_addGroupMenuItem,
        this.m_removeAction,
        this.m_findButton,
        this.m_saveMenuItem,
        this.m_saveNewMenuItem,
        this.m_deleteQueryMenuItem,
        this.m_loadQueryComboBox});
      this.m_barManager.MainMenu = this.m_mainMenuBar;
      this.m_barManager.MaxItemId = 8;
      this.m_barManager.RepositoryItems.AddRange(new RepositoryItem[] {
        this.m_repositoryLoadQueryCombo});
      this.m_barManager.StatusBar = this.m_statusBar;
      // 
      // m_toolsBar
      // 
      this.m_toolsBar.BarName = "Tools";
      this.m_toolsBar.DockCol = 0;
      this.m_toolsBar.DockRow = 1;
      this.m_toolsBar.DockStyle = BarDockStyle.Top;
      this.m_toolsBar.Text = "Tools";
      // 
      // m_mainMenuBar
      // 
      this.m_mainMenuBar.BarName = "Main menu";
      this.m_mainMenuBar.DockCol = 0;
      this.m_mainMenuBar.DockRow = 0;
      this.m_mainMenuBar.DockStyle = BarDockStyle.Top;
      this.m_mainMenuBar.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
        new LinkPersistInfo(this.m_addTermMenuItem),
        new LinkPersistInfo(this.m_addGroupMenuItem),
        new LinkPersistInfo(this.m_removeAction),
        new LinkPersistInfo(this.m_findButton, true),
        new LinkPersistInfo(this.m_saveMenuItem, true),
        new LinkPersistInfo(this.m_saveNewMenuItem),
        new LinkPersistInfo(this.m_deleteQueryMenuItem),
        new LinkPersistInfo(this.m_loadQueryComboBox)});
      this.m_mainMenuBar.OptionsBar.MultiLine = true;
      this.m_mainMenuBar.OptionsBar.UseWholeRow = true;
      this.m_mainMenuBar.Text = "Main menu";
      // 
      // m_addTermMenuItem
      // 
      this.m_addTermMenuItem.Caption = "Add Clause";
      this.m_addTermMenuItem.Id = 0;
      this.m_addTermMenuItem.ImageOptions.LargeImage = Properties.Resources.AddClause;
      this.m_addTermMenuItem.Name = "m_addTermMenuItem";
      this.m_addTermMenuItem.ItemClick += new ItemClickEventHandler(this.m_addTermMenuItem_Click);
      this.m_addTermMenuItem.Hint = "Add Clause";
      // 
      // m_addGroupMenuItem
      // 
      this.m_addGroupMenuItem.Caption = "Add Group";
      this.m_addGroupMenuItem.Id = 1;
      this.m_addGroupMenuItem.ImageOptions.LargeImage = Properties.Resources.AddGroup;
      this.m_addGroupMenuItem.Name = "m_addGroupMenuItem";
      this.m_addGroupMenuItem.ItemClick += new ItemClickEventHandler(this.m_addGroupMenuItem_Click);
      this.m_addGroupMenuItem.Hint = "Add Group";
      // 
      // m_removeAction
      // 
      this.m_removeAction.Caption = "Remove";
      this.m_removeAction.Id = 2;
      this.m_removeAction.ImageOptions.LargeImage = Properties.Resources.Remove;
      this.m_removeAction.Name = "m_removeAction";
      this.m_removeAction.ItemClick += new ItemClickEventHandler(this.m_removeAction_Click);
      this.m_removeAction.Hint = "Remove";
      // 
      // m_findButton
      // 
      this.m_findButton.Caption = "Find";
      this.m_findButton.Id = 3;
      this.m_findButton.ImageOptions.LargeImage = Properties.Resources.Find;
      this.m_findButton.Name = "m_findButton";
      this.m_findButton.ItemClick += new ItemClickEventHandler(this.m_findButton_ItemClick);
      this.m_findButton.Hint = "Find";
      // 
      // m_saveMenuItem
      // 
      this.m_saveMenuItem.Caption = "Save";
      this.m_saveMenuItem.Id = 4;
      this.m_saveMenuItem.ImageOptions.LargeImage = Properties.Resources.Save;
      this.m_saveMenuItem.Name = "m_saveMenuItem";
      this.m_saveMenuItem.ItemClick += new ItemClickEventHandler(this.m_saveMenuItem_Click);
      this.m_saveMenuItem.Hint = "Save";
      // 
      // m_saveNewMenuItem
      // 
      this.m_saveNewMenuItem.Caption = "Save As New";
      this.m_saveNewMenuItem.Id = 5;
      this.m_saveNewMenuItem.ImageOptions.LargeImage = Properties.Resources.SaveAsNew;
      this.m_saveNewMenuItem.Name = "m_saveNewMenuItem";
      this.m_saveNewMenuItem.ItemClick += new ItemClickEventHandler(this.m_saveNewMenuItem_Click);
      this.m_saveNewMenuItem.Hint = "Save As New";
      // 
      // m_deleteQueryMenuItem
      // 
      this.m_deleteQueryMenuItem.Caption = "Delete";
      this.m_deleteQueryMenuItem.Id = 6;
      this.m_deleteQueryMenuItem.ImageOptions.LargeImage = Properties.Resources.Delete;
      this.m_deleteQueryMenuItem.Name = "m_deleteQueryMenuItem";
      this.m_deleteQueryMenuItem.ItemClick += new ItemClickEventHandler(this.m_deleteQueryMenuItem_Click);
      this.m_deleteQueryMenuItem.Hint = "Delete";
      // 
      // m_loadQueryComboBox
      // 
      this.m_loadQueryComboBox.Caption = "Load query";
      this.m_loadQueryComboBox.Edit = this.m_repositoryLoadQueryCombo;
      this.m_loadQueryComboBox.Id = 7;
      this.m_loadQueryComboBox.Name = "m_loadQueryComboBox";
      this.m_loadQueryComboBox.EditValueChanged += new EventHandler(this.m_loadQueryComboBox_EditValueChanged);
      this.m_loadQueryComboBox.Hint = "Load query";
      // 
      // m_repositoryLoadQueryCombo
      // 
      this.m_repositoryLoadQueryCombo.AutoHeight = false;
      this.m_repositoryLoadQueryCombo.Buttons.AddRange(new EditorButton[] {
        new EditorButton(ButtonPredefines.Combo)});
      this.m_repositoryLoadQueryCombo.Name = "m_repositoryLoadQueryCombo";
      // 
      // m_statusBar
      // 
      this.m_statusBar.BarName = "Status bar";
      this.m_statusBar.CanDockStyle = BarCanDockStyle.Bottom;
      this.m_statusBar.DockCol = 0;
      this.m_statusBar.DockRow = 0;
      this.m_statusBar.DockStyle = BarDockStyle.Bottom;
      this.m_statusBar.OptionsBar.AllowQuickCustomization = false;
      this.m_statusBar.OptionsBar.DrawDragBorder = false;
      this.m_statusBar.OptionsBar.UseWholeRow = true;
      this.m_statusBar.Text = "Status bar";
      // 
      // barDockControlTop
      // 
      this.barDockControlTop.CausesValidation = false;
      this.barDockControlTop.Dock = DockStyle.Top;
      this.barDockControlTop.Location = new Point(0, 0);
      this.barDockControlTop.Manager = this.m_barManager;
      this.barDockControlTop.Size = new Size(720, 77);
      // 
      // barDockControlBottom
      // 
      this.barDockControlBottom.CausesValidation = false;
      this.barDockControlBottom.Dock = DockStyle.Bottom;
      this.barDockControlBottom.Location = new Point(0, 519);
      this.barDockControlBottom.Manager = this.m_barManager;
      this.barDockControlBottom.Size = new Size(720, 20);
      // 
      // barDockControlLeft
      // 
      this.barDockControlLeft.CausesValidation = false;
      this.barDockControlLeft.Dock = DockStyle.Left;
      this.barDockControlLeft.Location = new Point(0, 77);
      this.barDockControlLeft.Manager = this.m_barManager;
      this.barDockControlLeft.Size = new Size(0, 442);
      // 
      // barDockControlRight
      // 
      this.barDockControlRight.CausesValidation = false;
      this.barDockControlRight.Dock = DockStyle.Right;
      this.barDockControlRight.Location = new Point(720, 77);
      this.barDockControlRight.Manager = this.m_barManager;
      this.barDockControlRight.Size = new Size(0, 442);
      // 
      // QueryForm
      // 
      this.Controls.Add(this.m_treePanel);
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.Name = "QueryForm";
      this.Size = new Size(720, 539);
      ((ISupportInitialize)(this.m_treeList)).EndInit();
      ((ISupportInitialize)(this.m_repositoryComboField)).EndInit();
      ((ISupportInitialize)(this.m_repositoryTextValue)).EndInit();
      ((ISupportInitialize)(this.m_repositoryButtonEdit1)).EndInit();
      ((ISupportInitialize)(this.m_repositoryButtonEdit2)).EndInit();
      ((ISupportInitialize)(this.m_repositoryTextReadOnly)).EndInit();
      ((ISupportInitialize)(this.m_repositoryComboLogical)).EndInit();
      ((ISupportInitialize)(this.m_repositoryComboComparison)).EndInit();
      this.m_treePanel.ResumeLayout(false);
      this.m_queryTextPanel.ResumeLayout(false);
      this.m_queryTextPanel.PerformLayout();
      ((ISupportInitialize)(this.m_barManager)).EndInit();
      ((ISupportInitialize)(this.m_repositoryLoadQueryCombo)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
