/*
 * Turns a click on a tree list cell into an ErrorLinkClicked event. The caller passes the cell,
 * its editor view info, the click point and the cell bounds; the link-aware view info finds the
 * link under that point. When a link is found, the tree list's Tag is set to true and the event is
 * raised with the FileResource stored in the clicked node's Tag.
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
    /// <summary>Base class for <seealso cref="TreeListLinkHelper"></seealso>. Processes click operations
    /// and raises a corresponding <see cref="ErrorLinkClicked"/> event.</summary>
    public class BaseLinkHelper
    {
        /// <summary>An event generated when a hyperlink in a cell is clicked.</summary>
        public event EventHandler<Indexing.Resources.FileResource> ErrorLinkClicked;

        /// <summary>Called from the mouse down event of the TreeList</summary>
        /// <param name="sender">The TreeList that was clicked</param>
        /// <param name="cell">The specified cell</param>
        /// <param name="viewInfo">ViewInfo object, which is used to process hyperlink click operation</param>
        /// <param name="location">The click location of the cell</param>
        /// <param name="cellBounds">The cell bounds</param>
        protected internal void ProcessCellClick(Object sender, CellInfo cell, BaseEditViewInfo viewInfo, Point location, Rectangle cellBounds)
        {
            // Only cells drawn by the link editor's view info can hold links; clicks on any other
            // cell are ignored.
            if (viewInfo is MyRepositoryItemViewInfo)
            {
                // Subtracts the cell origin from the click; with the Rectangle.Empty that
                // TreeListLinkHelper passes, a click at (120, 40) stays (120, 40).
                Point pt = new Point(location.X - cellBounds.X, location.Y - cellBounds.Y);
                string link = ((MyRepositoryItemViewInfo)viewInfo).GetLink(pt);

                if (!string.IsNullOrEmpty(link))
                {
                    TreeList tl = (sender as TreeList);
                    // Replaces any earlier Tag value on the tree list with true before the event
                    // is raised.
                    tl.Tag = true;
                    // The node's Tag is cast with as, so a node tagged with any other type sends
                    // null as the resource.
                    HyperlinkClick(link, (cell.RowInfo.Node.Tag as Indexing.Resources.FileResource));
                }
            }
        }

        /// <summary>Raised from <seealso cref="ProcessCellClick(object, CellInfo, BaseEditViewInfo, Point, Rectangle)"> method</seealso></summary>
        /// <param name="linkText">The link text, whose hyperlink part was clicked</param>
        /// <param name="res">The resource of the node whose hyperlink was clicked</param>
        protected internal void HyperlinkClick(string linkText, Indexing.Resources.FileResource res)
        {
            // Only the resource reaches handlers; linkText is not passed on. At least one handler
            // must be attached before a link is clicked, because the event is invoked without a
            // null check.
            this.ErrorLinkClicked(this, res);
        }
    }
}
