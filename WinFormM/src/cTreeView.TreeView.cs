using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinFormM
{
    /// <summary>
    /// Generates a user-drawn image in a TreeView control based on a formates measure file
    /// </summary>
    /// 
    public partial class cTreeView : TreeView
    {
        /// <summary>
        /// Windows scroll message codes that WndProc handles.
        /// </summary>
        private const int WM_HSCROLL = 0x0114;
        private const int WM_VSCROLL = 0x0115;
        private System.Windows.Forms.TreeNode dragNode = null;
        private System.Windows.Forms.TreeNode tempDropNode = null;

        /// <summary>
        /// Starts a node drag. The node is drawn into a bitmap (state image, image, text at the
        /// indent), and that bitmap is shown through the ImageList drag functions while DoDragDrop
        /// runs. DoDragDrop blocks until the drop ends.
        /// </summary>
        private void treeView1_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {
            dragNode = (System.Windows.Forms.TreeNode)e.Item;
            SelectedNode = dragNode;

            // Create the image for drag-drop; an image list takes at most 256 pixels a side, so the
            // image of a wider node is cut off there.
            imageListDrag.Images.Clear();
            imageListDrag.ImageSize = new Size(Math.Min(dragNode.Bounds.Size.Width + Indent, 256), dragNode.Bounds.Height);

            // Draw the node in imageList
            Bitmap bmp;
            Graphics gfx;
            System.Drawing.Point p;
            int dx;
            int dy;
            {
                bmp = new Bitmap(imageListDrag.ImageSize.Width, dragNode.Bounds.Height);
                gfx = Graphics.FromImage(bmp);
                if (dragNode.StateImageIndex > -1)
                {
                    gfx.DrawImage(this.StateImageList.Images[dragNode.StateImageIndex], 0, 0);
                }
                if (dragNode.ImageIndex > -1)
                {
                    gfx.DrawImage(this.ImageList.Images[dragNode.ImageIndex], 0, 0);
                }
                using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(this.ForeColor))
                {
                    gfx.DrawString(dragNode.Text, this.Font, brush, (float)Indent, 1.0f);
                }
                gfx.Dispose();
                imageListDrag.Images.Add(bmp);

                // Get the cursor position, relative to the treeview
                p = this.PointToClient(System.Windows.Forms.Control.MousePosition);
                // Point to be used as hotspot
                dx = (p.X + Indent) - dragNode.Bounds.Left;
                dy = p.Y - dragNode.Bounds.Top;
                if (DragHelper.ImageList_BeginDrag(imageListDrag.Handle, 0, dx, dy))
                {
                    // Start dragging
                    this.DoDragDrop(bmp, DragDropEffects.Move);
                    // End dragging
                    DragHelper.ImageList_EndDrag();
                }
                bmp.Dispose();
            }
        }

        private void treeView1_DragOver(object sender, DragEventArgs e)
        {
            // Compute drag position and move image
            System.Drawing.Point formP = this.PointToClient(new System.Drawing.Point(e.X, e.Y));
            // The drag image is positioned relative to this tree's window, which DragEnter locked.
            DragHelper.ImageList_DragMove(formP.X, formP.Y);

            // Get actual drop node
            System.Windows.Forms.TreeNode dropNode = this.GetNodeAt(this.PointToClient(new System.Drawing.Point(e.X, e.Y)));

            if (dropNode == null)
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                e.Effect = DragDropEffects.Move;
                // KeyState bit 4 is Shift, which asks for a move; bit 8 is Ctrl, which asks for a
                // copy, if the source allows it. Otherwise the effect is Move. The drop handler
                // always moves the node, so a node drag allows Move alone and Ctrl shows no copy.
                if ((e.KeyState & 4) == 4 && (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                {
                    e.Effect = DragDropEffects.Move;
                }
                else if ((e.KeyState & 8) == 8 && (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                {
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }

                // Select the node under the cursor and restart the expand timer
                if (this.tempDropNode != dropNode)
                {
                    // The drag image is hidden while the selection changes so that the repaint
                    // does not leave image remains behind.
                    DragHelper.ImageList_DragShowNolock(false);
                    this.SelectedNode = dropNode;
                    DragHelper.ImageList_DragShowNolock(true);

                    this.tempDropNode = dropNode;
                    timerDrop.Stop();
                    timerDrop.Start();
                }

                // Avoid that drop node is child of drag node 
                for (System.Windows.Forms.TreeNode dn = dropNode; dn.Parent != null; dn = dn.Parent)
                {
                    if (dn.Parent == dragNode)
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
            }
        }

        private void treeView1_DragDrop(object sender, DragEventArgs e)
        {
            // Unlock updates
            DragHelper.ImageList_DragLeave(this.Handle);

            // Get drop node 
            System.Windows.Forms.TreeNode dropNode = this.GetNodeAt(this.PointToClient(new System.Drawing.Point(e.X, e.Y)));

            // The dragged node is detached and put back next to the target. On a top-level target
            // it becomes that target's first child; otherwise it is inserted right after the
            // target among the target's siblings. A drop that no node drag of this tree started
            // (data from another program) has no dragged node and changes nothing.
            if (dragNode != null && dragNode != dropNode)
            {
                if (dragNode.Parent == null)
                {
                    this.Nodes.Remove(dragNode);
                }
                else
                {
                    dragNode.Parent.Nodes.Remove(dragNode);
                }

                // This assumes a drop target under the cursor; DragOver refuses drops where there
                // is none.
                if (dropNode.Parent == null)
                {
                    dropNode.Nodes.Insert(0, dragNode);
                }
                else
                {
                    dropNode.Parent.Nodes.Insert(dropNode.Index + 1, dragNode);
                }
                DscContentsChanged = true;

                dragNode = null;
                timer.Enabled = false; // Stop expanding 
            }
        }

        private void treeView1_DragEnter(object sender, DragEventArgs e)
        {
            // Shows the drag image locked to this window and starts the edge-scroll timer.
            System.Drawing.Point formP = this.PointToClient(new System.Drawing.Point(e.X, e.Y));
            DragHelper.ImageList_DragEnter(this.Handle, formP.X, formP.Y);
            timer.Enabled = true;
        }

        private void treeView1_DragLeave(object sender, EventArgs e)
        {
            DragHelper.ImageList_DragLeave(this.Handle);
            timer.Enabled = false; // Stop expanding 
        }

        private void treeView1_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (e.Effect == DragDropEffects.Move)
            {
                // During a move the arrow cursor is used, because the drag image already shows
                // what is being moved.
                e.UseDefaultCursors = false;
                this.Cursor = Cursors.Default;
            }
            else
            {
                e.UseDefaultCursors = true;
            }
        }

        /// <summary>
        /// Edge scrolling: within 30 px of the top or bottom, the previous or next visible node is
        /// brought into view. Nothing happens when the cursor is not over a node.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            System.Drawing.Point pt = this.PointToClient(System.Windows.Forms.Control.MousePosition);
            System.Windows.Forms.TreeNode hoverNode = this.GetNodeAt(pt);

            if (hoverNode == null)
            {
                return;
            }
            // Scroll when the cursor is near the top or bottom edge
            if (pt.Y < 30)
            {
                if (hoverNode.PrevVisibleNode != null)
                {
                    hoverNode = hoverNode.PrevVisibleNode;
                    // The drag image is hidden while scrolling so that the repaint does not smear
                    // it.
                    DragHelper.ImageList_DragShowNolock(false);
                    hoverNode.EnsureVisible();
                    this.Refresh();
                    DragHelper.ImageList_DragShowNolock(true);
                    return;
                }
            }
            else if (pt.Y > this.Size.Height - 30)
            {
                if (hoverNode.NextVisibleNode != null)
                {
                    hoverNode = hoverNode.NextVisibleNode;
                    DragHelper.ImageList_DragShowNolock(false);
                    hoverNode.EnsureVisible();
                    this.Refresh();
                    DragHelper.ImageList_DragShowNolock(true);
                }
            }
        }

        /// <summary>
        /// The cursor has stayed on one node for a full timer interval, so that node is opened to
        /// allow a drop into it.
        /// </summary>
        private void timerDrop_Tick(object sender, System.EventArgs e)
        { // The mouse has been held in place. 
            if (this.tempDropNode != null)
            {
                // Expand target treenode
                this.tempDropNode.Expand();
            }
            timerDrop.Stop();
        }
    }
}
