/*
 * Draws tree list cells whose text can contain link tags and reports clicks on those links. The
 * repository item hides the text box, removes the default button and enables tag parsing, and its
 * view info finds which laid-out text block lies under a point. The helper hooks the tree list's
 * MouseDown, finds the row and then the cell under the click, and passes that cell's view info to
 * ProcessCellClick. Clicks reach GetLink only for cells that use this editor.
 */
using System;
using System.Linq;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Utils.Text;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Text.Internal;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList.ViewInfo.Internal;

namespace MailIndexer.TreeListLinkHelper
{
    /// <summary>Helper class for <seealso cref="TreeListLinkHelper"></seealso>. Used to process clicks on link areas. Uses <see cref="MyRepositoryItemViewInfo"/> editor to draw hyperlinks in tree list cells</summary>
    public class MyRepositoryItem : RepositoryItemButtonEdit
    {
        /// <summary>Default constructor</summary>
        public MyRepositoryItem()
        {
            // Hides the text editor, so the cell shows only drawn text, in which link tags appear
            // as links.
            this.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
        }

        /// <summary>Overridden. Disables the editor's button</summary>
        public override void CreateDefaultButton()
        {
        }

        /// <summary>Overridden. Let the editor's drawing subsystem recognize tags in the string to draw. Returns true by default.</summary>
        protected override bool GetAllowHtmlDraw()
        {
            // Turns on tag parsing for the display text, so link tags become link blocks that
            // GetLink can find.
            return true;
        }

        /// <summary>Overridden. Returns a View Info Object for this editor</summary>
        public override BaseEditViewInfo CreateViewInfo()
        {
            // Returns the link-aware view info, which is the type ProcessCellClick checks for
            // before looking up a link.
            return new MyRepositoryItemViewInfo(this);
        }
    }

    /// <summary>ViewInfo class for <seealso cref="TreeListLinkHelper"></seealso></summary>
    public class MyRepositoryItemViewInfo : ButtonEditViewInfo
    {
        /// <summary>Constructor</summary>
        /// <param name="item">MyRepositoryItem item</param>
        public MyRepositoryItemViewInfo(RepositoryItem item)
            : base(item)
        {
        }

        /// <summary>Overridden. Hand cursor is returned if the cursor is above a hyperlink</summary>
        /// <param name="point">The cursor position</param>
        public override Cursor GetMouseCursor(Point point)
        {
            // Shows the hand cursor only over a link block; everywhere else the usual button edit
            // cursor is kept.
            bool hasLink = !string.IsNullOrEmpty(GetLink(point));

            return !hasLink ? base.GetMouseCursor(point) : Cursors.Hand;
        }



        /// <summary>Returns a hyperlink, if the specified position is above it</summary>
        /// <param name="location">The specified position</param>
        public string GetLink(Point location)
        {
            // With no laid-out text, or text without any link, no link can be found.
            if (StringInfo != null && StringInfo.HasHyperlink)
            {
                Point location1 = location;
                // BlocksBounds and Blocks share indexes, so the bounds at position i belong to
                // block i.
                for (int index = 0; index < StringInfo.BlocksBounds.Count; ++index)
                {
                    // Returns the first link block whose bounds contain the point; plain text
                    // blocks are skipped, so a click on block 1 of [text, link] returns that
                    // link's text.
                    if (StringInfo.BlocksBounds[index].Contains(location1) && StringInfo.Blocks[index].Type == StringBlockType.Link)
                        return StringInfo.Blocks[index].Text;
                }
            }
            // Null tells callers that no link lies under the point.
            return (string)null;
        }
    }

    /// <summary>Class contains helper methods to process clicks on link areas. Uses <see cref="MyRepositoryItemViewInfo"/> editor to draw hyperlinks in tree list cells</summary>
    public class TreeListLinkHelper : BaseLinkHelper
    {
        /// <summary>A reference to a TreeList object</summary>
        TreeList treeList;

        /// <summary>Constructor</summary>
        /// <param name="tl">The TreeList object</param>
        public TreeListLinkHelper(TreeList tl)
        {
            // Kept so the MouseDown handler can read the tree list's current layout.
            this.treeList = tl;

            // Attached once for each helper, so two helpers on one tree list call ProcessCellClick
            // twice for each click.
            tl.MouseDown += (o, args) =>
            {
                // Hit-tests the rows the tree list has laid out; a click that lies in no row's
                // bounds ends here.
                var row = treeList.ViewInfo.RowsInfo.Rows
                    .OfType<RowInfo>().FirstOrDefault(i => i.Bounds.Contains(args.Location));

                if (row != null)
                {
                    // Picks the cell of that row whose bounds contain the click.
                    var cell = row.Cells.OfType<CellInfo>().FirstOrDefault(i => i.Bounds.Contains(args.Location));

                    if (cell != null)
                    {
                        // Passes Rectangle.Empty as the cell bounds, so the click reaches GetLink
                        // in tree list coordinates, unchanged.
                        ProcessCellClick(o, cell, cell.EditorViewInfo, args.Location, Rectangle.Empty);
                    }
                }
            };
        }
    }
}
