/*
 * Exposes the tree's public edit operations and its three outgoing notifications. TVDeleteItems,
 * TVRefreshItems and TVChangeItems work on SelectedNode or the whole document and report through
 * the write-only DscContentsChanged flag, which lives in the owning child window. When a node is
 * selected, TVInsertItems builds a new context menu on each call. It first renews the shared
 * Delete, Insert and Change items through cTreeViewInitialiseContext. It then fills the Insert
 * drop-down from the selected node's ObjectType, plus the parent's type for PEN and FILL, and
 * fills the Change drop-down with unit conversions. The inserted entries call handlers that add
 * children under SelectedNode, so the selection at click time decides where they go; messages,
 * progress and wait-cursor requests leave the control only through the Fire helpers, which raise
 * the events declared here.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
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
        /// Delete tree item following <code>SelectedNode</code> and set dirty flag <code>DscContentsChanged</code>
        /// </summary>
        /// <returns><code>true</code> or <code>false</code> if non deletable</returns>
        /// 
        public bool TVDeleteItems()
        {
            // Removes the node only if it is deletable and then marks the document as changed. The
            // flag is read before the removal: afterwards Mono may leave no node selected.
            bool bDeletable = ((cTreeNode)SelectedNode).IsDeletable;
            // A node that is not deletable is left in place, the dirty flag is not touched, and
            // the caller gets false.
            if (bDeletable == true)
            {
                // TreeNode.Remove takes the node's whole subtree out with it, so every child
                // element and value goes as well.
                SelectedNode.Remove();
                // The setter writes straight to the child window's flag; nothing in this control
                // keeps its own copy.
                DscContentsChanged = true;
            }
            return bDeletable;
        }

        /// <summary>
        /// Refreshes graphical image from filed dsc contents and set dirty flag <code>DscContentsChanged</code> to false
        /// </summary>
        /// <returns><code>true</code> or <code>false</code> if open error</returns>
        /// 
        public bool TVRefreshItems()
        {
            // Reloads the file from disk through the child window, dropping unsaved edits. The
            // flag is cleared and the drawing repainted.
            m_cMdiChild1.dateiXmlOeffnen(m_cMdiChild1.DscFile);
            // dateiXmlOeffnen already clears the flag after reading; it is set to false here again
            // after the call returns.
            DscContentsChanged = false;
            // Invalidate(true) also invalidates the child window's own controls, so the drawing is
            // rebuilt from the reloaded tree.
            m_cMdiChild1.Invalidate(true);  // refresh graphic area
            return true;
        }

        /// <summary>
        /// Method to create a context menu to insert tree items following <code>SelectedNode</code> and set dirty flag <code>DscContentsChanged</code>
        /// </summary> 
        /// 
        public void TVInsertItems(params TreeNodeMouseClickEventArgs[] e)
        {
            #region Werte : Parameter den Menupunkten zuordnen 
            // Objektvariablen bilden
            cTreeNode ctnNode = (cTreeNode)SelectedNode;
            // Without a selection there is nothing to insert into, so no menu is shown.
            if (ctnNode == null) return;

            // All possible items are created on every call; only those valid for the node's type
            // are added below. The images index the lists in InitializeComponent (imagesTree,
            // imagesElements, imagesLocation).
            ToolStripMenuItem itmInsertComment = new ToolStripMenuItem(cTreeNode.strComment,     imagesTree.Images[1],      new System.EventHandler(this.cTreeView_InsertCommentClick));
            // The File entry opens the image file dialog first; if the dialog is cancelled, no
            // node is inserted.
            ToolStripMenuItem itmInsertFile = new ToolStripMenuItem(cTreeNode.strFile, imagesTree.Images[2], new System.EventHandler(this.cTreeView_InsertFileClick));
            ToolStripMenuItem itmInsertDefault = new ToolStripMenuItem(cTreeNode.strDefault,     imagesTree.Images[3],      new System.EventHandler(this.cTreeView_InsertDefaultClick));
            ToolStripMenuItem itmInsertPrint = new ToolStripMenuItem(cTreeNode.strPrint, imagesTree.Images[4], new System.EventHandler(this.cTreeView_InsertPrintClick));
            // The separator divides the document-level entries (comment, file, default, print)
            // from the drawing elements in the root's Insert list.
            ToolStripSeparator itmSep1 = new System.Windows.Forms.ToolStripSeparator();
            ToolStripMenuItem itmInsertLine = new ToolStripMenuItem(cTreeNode.strLine,      imagesTree.Images[5],       new System.EventHandler(this.cTreeView_InsertLineClick));
            ToolStripMenuItem itmInsertRectangle = new ToolStripMenuItem(cTreeNode.strRectangle, imagesTree.Images[6], new System.EventHandler(this.cTreeView_InsertRectangleClick));
            ToolStripMenuItem itmInsertCircle = new ToolStripMenuItem(cTreeNode.strCircle,    imagesTree.Images[7],     new System.EventHandler(this.cTreeView_InsertCircleClick));
            ToolStripMenuItem itmInsertImage = new ToolStripMenuItem(cTreeNode.strImage,      imagesTree.Images[8],       new System.EventHandler(this.cTreeView_InsertImageClick));
            ToolStripMenuItem itmInsertText = new ToolStripMenuItem(cTreeNode.strText,       imagesTree.Images[9],        new System.EventHandler(this.cTreeView_InsertTextClick));
            
            // Default colour reuses the Text colour handler, which adds a Color node with its
            // default value under SelectedNode.
            ToolStripMenuItem itmInsertDefaultColor = new ToolStripMenuItem(cTreeNode.strColor,  imagesElements.Images[1],  new System.EventHandler(this.cTreeView_InsertTextColorClick));
            ToolStripMenuItem itmInsertDefaultWidth = new ToolStripMenuItem(cTreeNode.strWidth,  imagesElements.Images[0],   new System.EventHandler(this.cTreeView_InsertDefaultWidthClick));
            // Default font likewise reuses the Text font handler, so a Default block gets the same
            // Name, Size and Style children as a text font.
            ToolStripMenuItem itmInsertDefaultFont = new ToolStripMenuItem(cTreeNode.strFont,  imagesElements.Images[5],   new System.EventHandler(this.cTreeView_InsertTextFontClick));
            ToolStripMenuItem itmInsertPrintPreviewBorders = new ToolStripMenuItem(cTreeNode.strPreviewBorders, imagesElements.Images[14], new System.EventHandler(this.cTreeView_InsertPrintPreviewBordersClick));
            ToolStripMenuItem itmInsertPrintZoom = new ToolStripMenuItem(cTreeNode.strZoom, imagesElements.Images[13], new System.EventHandler(this.cTreeView_InsertPrintZoomClick));
            ToolStripMenuItem itmInsertPrintPosition = new ToolStripMenuItem(cTreeNode.strPosition, imagesElements.Images[15], new System.EventHandler(this.cTreeView_InsertPrintPositionClick));
            ToolStripMenuItem itmInsertLineLeft = new ToolStripMenuItem(cTreeNode.strLeft,    imagesLocation.Images[0], new System.EventHandler(this.cTreeView_InsertLineLeftClick));
            ToolStripMenuItem itmInsertLineTop = new ToolStripMenuItem(cTreeNode.strTop,      imagesLocation.Images[1], new System.EventHandler(this.cTreeView_InsertLineTopClick));
            ToolStripMenuItem itmInsertLineRight = new ToolStripMenuItem(cTreeNode.strRight,    imagesLocation.Images[2], new System.EventHandler(this.cTreeView_InsertLineRightClick));
            ToolStripMenuItem itmInsertLineBottom = new ToolStripMenuItem(cTreeNode.strBottom,   imagesLocation.Images[3], new System.EventHandler(this.cTreeView_InsertLineBottomClick));
            ToolStripMenuItem itmInsertLinePen = new ToolStripMenuItem(cTreeNode.strPen,       imagesElements.Images[2],  new System.EventHandler(this.cTreeView_InsertLinePenClick));
            
            // Line, Rectangle and Circle each have their own set of pen handlers, but the shown
            // handlers build the same node shapes with the same defaults.
            ToolStripMenuItem itmInsertLinePenBrush = new ToolStripMenuItem(cTreeNode.strBrush,      imagesElements.Images[1], new System.EventHandler(this.cTreeView_InsertLinePenBrushClick));
            ToolStripMenuItem itmInsertLinePenDashCap = new ToolStripMenuItem(cTreeNode.strDashCap,    imagesElements.Images[7], new System.EventHandler(this.cTreeView_InsertLinePenDashCapClick));
            ToolStripMenuItem itmInsertLinePenDashStyle = new ToolStripMenuItem(cTreeNode.strDashStyle,  imagesElements.Images[8], new System.EventHandler(this.cTreeView_InsertLinePenDashStyleClick));
            ToolStripMenuItem itmInsertLinePenStartLineCap = new ToolStripMenuItem(cTreeNode.strStartLineCap,    imagesElements.Images[9], new System.EventHandler(this.cTreeView_InsertLinePenStartLineCapClick));
            ToolStripMenuItem itmInsertLinePenEndLineCap = new ToolStripMenuItem(cTreeNode.strEndLineCap,    imagesElements.Images[10], new System.EventHandler(this.cTreeView_InsertLinePenEndLineCapClick));
            ToolStripMenuItem itmInsertLinePenLineJoin = new ToolStripMenuItem(cTreeNode.strLineJoin,    imagesElements.Images[11], new System.EventHandler(this.cTreeView_InsertLinePenLineJoinClick));
            ToolStripMenuItem itmInsertLinePenMiterLimit = new ToolStripMenuItem(cTreeNode.strMiterLimit,    imagesElements.Images[12], new System.EventHandler(this.cTreeView_InsertLinePenMiterLimitClick));
            ToolStripMenuItem itmInsertLinePenThickness = new ToolStripMenuItem(cTreeNode.strThickness,   imagesElements.Images[0],  new System.EventHandler(this.cTreeView_InsertLinePenThicknessClick));
            
            ToolStripMenuItem itmInsertRectangleLeft = new ToolStripMenuItem(cTreeNode.strLeft,      imagesLocation.Images[0],  new System.EventHandler(this.cTreeView_InsertRectangleLeftClick));
            ToolStripMenuItem itmInsertRectangleTop = new ToolStripMenuItem(cTreeNode.strTop,      imagesLocation.Images[1],  new System.EventHandler(this.cTreeView_InsertRectangleTopClick));
            ToolStripMenuItem itmInsertRectangleRight = new ToolStripMenuItem(cTreeNode.strRight,    imagesLocation.Images[2], new System.EventHandler(this.cTreeView_InsertRectangleRightClick));
            ToolStripMenuItem itmInsertRectangleBottom = new ToolStripMenuItem(cTreeNode.strBottom,   imagesLocation.Images[3], new System.EventHandler(this.cTreeView_InsertRectangleBottomClick));
            ToolStripMenuItem itmInsertRectanglePen = new ToolStripMenuItem(cTreeNode.strPen,       imagesElements.Images[2], new System.EventHandler(this.cTreeView_InsertRectanglePenClick));
            ToolStripMenuItem itmInsertRectangleFill = new ToolStripMenuItem(cTreeNode.strFill,      imagesElements.Images[3], new System.EventHandler(this.cTreeView_InsertRectangleFillClick));
            
            ToolStripMenuItem itmInsertRectanglePenBrush = new ToolStripMenuItem(cTreeNode.strBrush,      imagesElements.Images[1], new System.EventHandler(this.cTreeView_InsertRectanglePenBrushClick));
            ToolStripMenuItem itmInsertRectanglePenDashCap = new ToolStripMenuItem(cTreeNode.strDashCap,    imagesElements.Images[7], new System.EventHandler(this.cTreeView_InsertRectanglePenDashCapClick));
            ToolStripMenuItem itmInsertRectanglePenDashStyle = new ToolStripMenuItem(cTreeNode.strDashStyle,  imagesElements.Images[8], new System.EventHandler(this.cTreeView_InsertRectanglePenDashStyleClick));
            ToolStripMenuItem itmInsertRectanglePenStartLineCap = new ToolStripMenuItem(cTreeNode.strStartLineCap,    imagesElements.Images[9], new System.EventHandler(this.cTreeView_InsertRectanglePenStartLineCapClick));
            ToolStripMenuItem itmInsertRectanglePenEndLineCap = new ToolStripMenuItem(cTreeNode.strEndLineCap,    imagesElements.Images[10], new System.EventHandler(this.cTreeView_InsertRectanglePenEndLineCapClick));
            ToolStripMenuItem itmInsertRectanglePenLineJoin = new ToolStripMenuItem(cTreeNode.strLineJoin,    imagesElements.Images[11], new System.EventHandler(this.cTreeView_InsertRectanglePenLineJoinClick));
            ToolStripMenuItem itmInsertRectanglePenMiterLimit = new ToolStripMenuItem(cTreeNode.strMiterLimit,    imagesElements.Images[12], new System.EventHandler(this.cTreeView_InsertRectanglePenMiterLimitClick));
            ToolStripMenuItem itmInsertRectanglePenThickness = new ToolStripMenuItem(cTreeNode.strThickness,   imagesElements.Images[0],  new System.EventHandler(this.cTreeView_InsertRectanglePenThicknessClick));
            
            ToolStripMenuItem itmInsertRectangleFillForeground = new ToolStripMenuItem(cTreeNode.strForeGround,   imagesElements.Images[1],  new System.EventHandler(this.cTreeView_InsertRectangleFillForegroundClick));
            ToolStripMenuItem itmInsertRectangleFillBackground = new ToolStripMenuItem(cTreeNode.strBackGround,   imagesElements.Images[1],  new System.EventHandler(this.cTreeView_InsertRectangleFillBackgroundClick)); 
            ToolStripMenuItem itmInsertRectangleFillFillstyle = new ToolStripMenuItem(cTreeNode.strFillStyle,   imagesElements.Images[2],  new System.EventHandler(this.cTreeView_InsertRectangleFillFillstyleClick));
            
            ToolStripMenuItem itmInsertCircleLeft = new ToolStripMenuItem(cTreeNode.strLeft,      imagesLocation.Images[0], new System.EventHandler(this.cTreeView_InsertCircleLeftClick));
            ToolStripMenuItem itmInsertCircleTop = new ToolStripMenuItem(cTreeNode.strTop,      imagesLocation.Images[1], new System.EventHandler(this.cTreeView_InsertCircleTopClick));
            ToolStripMenuItem itmInsertCircleRight = new ToolStripMenuItem(cTreeNode.strRight,    imagesLocation.Images[2], new System.EventHandler(this.cTreeView_InsertCircleRightClick));
            ToolStripMenuItem itmInsertCircleBottom = new ToolStripMenuItem(cTreeNode.strBottom,   imagesLocation.Images[3], new System.EventHandler(this.cTreeView_InsertCircleBottomClick));
            ToolStripMenuItem itmInsertCirclePen = new ToolStripMenuItem(cTreeNode.strPen,       imagesElements.Images[2], new System.EventHandler(this.cTreeView_InsertCirclePenClick));
            ToolStripMenuItem itmInsertCircleFill = new ToolStripMenuItem(cTreeNode.strFill,      imagesElements.Images[3], new System.EventHandler(this.cTreeView_InsertCircleFillClick));
            
            ToolStripMenuItem itmInsertCirclePenBrush = new ToolStripMenuItem(cTreeNode.strBrush,      imagesElements.Images[1], new System.EventHandler(this.cTreeView_InsertCirclePenBrushClick));
            ToolStripMenuItem itmInsertCirclePenDashCap = new ToolStripMenuItem(cTreeNode.strDashCap,    imagesElements.Images[7], new System.EventHandler(this.cTreeView_InsertCirclePenDashCapClick));
            ToolStripMenuItem itmInsertCirclePenDashStyle = new ToolStripMenuItem(cTreeNode.strDashStyle,  imagesElements.Images[8], new System.EventHandler(this.cTreeView_InsertCirclePenDashStyleClick));
            ToolStripMenuItem itmInsertCirclePenStartLineCap = new ToolStripMenuItem(cTreeNode.strStartLineCap,    imagesElements.Images[9], new System.EventHandler(this.cTreeView_InsertCirclePenStartLineCapClick));
            ToolStripMenuItem itmInsertCirclePenEndLineCap = new ToolStripMenuItem(cTreeNode.strEndLineCap,    imagesElements.Images[10], new System.EventHandler(this.cTreeView_InsertCirclePenEndLineCapClick));
            ToolStripMenuItem itmInsertCirclePenLineJoin = new ToolStripMenuItem(cTreeNode.strLineJoin,    imagesElements.Images[11], new System.EventHandler(this.cTreeView_InsertCirclePenLineJoinClick));
            ToolStripMenuItem itmInsertCirclePenMiterLimit = new ToolStripMenuItem(cTreeNode.strMiterLimit,    imagesElements.Images[12], new System.EventHandler(this.cTreeView_InsertCirclePenMiterLimitClick));
            ToolStripMenuItem itmInsertCirclePenThickness = new ToolStripMenuItem(cTreeNode.strThickness,   imagesElements.Images[0],  new System.EventHandler(this.cTreeView_InsertCirclePenThicknessClick));
            
            ToolStripMenuItem itmInsertCircleFillForeground = new ToolStripMenuItem(cTreeNode.strForeGround,   imagesElements.Images[1],  new System.EventHandler(this.cTreeView_InsertCircleFillForegroundClick));
            ToolStripMenuItem itmInsertCircleFillBackground = new ToolStripMenuItem(cTreeNode.strBackGround,   imagesElements.Images[1],  new System.EventHandler(this.cTreeView_InsertCircleFillBackgroundClick));
            ToolStripMenuItem itmInsertCircleFillFillstyle = new ToolStripMenuItem(cTreeNode.strFillStyle,   imagesElements.Images[2],  new System.EventHandler(this.cTreeView_InsertCircleFillFillstyleClick));
            
            ToolStripMenuItem itmInsertImageLeft = new ToolStripMenuItem(cTreeNode.strLeft, imagesLocation.Images[0], new System.EventHandler(this.cTreeView_InsertImageLeftClick));
            ToolStripMenuItem itmInsertImageTop = new ToolStripMenuItem(cTreeNode.strTop, imagesLocation.Images[1], new System.EventHandler(this.cTreeView_InsertImageTopClick));
            ToolStripMenuItem itmInsertImageRight = new ToolStripMenuItem(cTreeNode.strRight, imagesLocation.Images[2], new System.EventHandler(this.cTreeView_InsertImageRightClick));
            ToolStripMenuItem itmInsertImageBottom = new ToolStripMenuItem(cTreeNode.strBottom, imagesLocation.Images[3], new System.EventHandler(this.cTreeView_InsertImageBottomClick));
            // The Picture entry goes through the shared file dialog and stores the chosen path
            // relative to the image file.
            ToolStripMenuItem itmInsertImagePicture = new ToolStripMenuItem(cTreeNode.strPicture,     imagesElements.Images[4],  new System.EventHandler(this.cTreeView_InsertImagePictureClick));
            
            ToolStripMenuItem itmInsertTextLeft = new ToolStripMenuItem(cTreeNode.strLeft, imagesLocation.Images[0], new System.EventHandler(this.cTreeView_InsertTextLeftClick));
            ToolStripMenuItem itmInsertTextTop = new ToolStripMenuItem(cTreeNode.strTop, imagesLocation.Images[1], new System.EventHandler(this.cTreeView_InsertTextTopClick));
            ToolStripMenuItem itmInsertTextRight = new ToolStripMenuItem(cTreeNode.strRight, imagesLocation.Images[2], new System.EventHandler(this.cTreeView_InsertTextRightClick));
            ToolStripMenuItem itmInsertTextBottom = new ToolStripMenuItem(cTreeNode.strBottom, imagesLocation.Images[3], new System.EventHandler(this.cTreeView_InsertTextBottomClick));
            ToolStripMenuItem itmInsertTextColor = new ToolStripMenuItem(cTreeNode.strColor,  imagesElements.Images[1],  new System.EventHandler(this.cTreeView_InsertTextColorClick));
            ToolStripMenuItem itmInsertTextFont = new ToolStripMenuItem(cTreeNode.strFont,  imagesElements.Images[5],       new System.EventHandler(this.cTreeView_InsertTextFontClick));
            ToolStripMenuItem itmInsertTextDescription = new ToolStripMenuItem(cTreeNode.strDescription, imagesElements.Images[6], new System.EventHandler(this.cTreeView_InsertTextDescriptionClick));

            ToolStripMenuItem itmInsertTextFontName = new ToolStripMenuItem(cTreeNode.strFontName,    imagesElements.Images[5], new System.EventHandler(this.cTreeView_InsertTextFontNameClick));
            ToolStripMenuItem itmInsertTextFontSize = new ToolStripMenuItem(cTreeNode.strFontSize,    imagesElements.Images[5], new System.EventHandler(this.cTreeView_InsertTextFontSizeClick));
            ToolStripMenuItem itmInsertTextFontStyle = new ToolStripMenuItem(cTreeNode.strFontStyle,   imagesElements.Images[5], new System.EventHandler(this.cTreeView_InsertTextFontStyleClick));
            
            // These labels are placeholders: before each item is added to the Change menu, its
            // Text is replaced by the node value converted into that unit.
            ToolStripMenuItem itmInsertMUPixel = new ToolStripMenuItem(cTreeNode.strPixel,        imagesLocation.Images[4],  new System.EventHandler(this.cTreeView_ChangeToPixelClick));
            ToolStripMenuItem itmInsertMUCentimetres = new ToolStripMenuItem(cTreeNode.strCentimetres, imagesLocation.Images[5], new System.EventHandler(this.cTreeView_ChangeToCentimetresClick));
            ToolStripMenuItem itmInsertMUInches = new ToolStripMenuItem(cTreeNode.strInches,       imagesLocation.Images[6], new System.EventHandler(this.cTreeView_ChangeToInchesClick));
            
            // Replaces the three top-level items so that the Insert and Change drop-downs start
            // empty for this menu.
            cTreeViewInitialiseContext();
			#endregion

            #region Layout : anzuzeigender Inhaltsmix, je nachdem was eingefügt werden darf 
            // A new strip is made for each call, while its three top items are the instances just
            // renewed by cTreeViewInitialiseContext.
            ContextMenuStrip shortcutMenu = new ContextMenuStrip();
            // Opened by a mouse click (arguments passed): all three items are shown, with Enabled
            // already set by cTreeView_NodeMouseClick. Opened by the Insert key: only Insert is
            // shown, and only for container node types.
            if (e.Length > 0)
            {
                // Order of the mouse menu: Delete, Insert, Change, each with the Enabled state set
                // before this call.
                shortcutMenu.Items.Add(m_mnuTVDelete);
                shortcutMenu.Items.Add(m_mnuTVInsert);
                shortcutMenu.Items.Add(m_mnuTVChange);
            }
            else if (ctnNode.ObjectType == ObjectType.ROOT ||
                      ctnNode.ObjectType == ObjectType.LINE ||
                      ctnNode.ObjectType == ObjectType.PEN ||
                      ctnNode.ObjectType == ObjectType.RECT ||
                      ctnNode.ObjectType == ObjectType.FILL ||
                      ctnNode.ObjectType == ObjectType.CIRC ||
                      ctnNode.ObjectType == ObjectType.IMAGE ||
                      ctnNode.ObjectType == ObjectType.TEXT ||
                      ctnNode.ObjectType == ObjectType.FONT ||
                      ctnNode.ObjectType == ObjectType.DEFAULT ||
                      ctnNode.ObjectType == ObjectType.PRINT ||
                      ctnNode.ObjectType == ObjectType.COMMENT ||
                      ctnNode.ObjectType == ObjectType.FILE)
            {
                // From the keyboard, Insert is enabled for these types without consulting
                // IsInsertable. For any other type no item is added to the strip.
                m_mnuTVInsert.Enabled = true;
                shortcutMenu.Items.Add(m_mnuTVInsert);
            }

            // Every branch below fills the Insert item; when no branch matches the node type, its
            // drop-down stays empty.
            ToolStripMenuItem currentMenu = null;

            // The document element is the only node that offers both the document-level blocks and
            // the five drawing elements.
            if (ctnNode.ObjectType == ObjectType.ROOT)
            {
                currentMenu = m_mnuTVInsert;
                // Comment, File, Default and Print handlers insert at index 0 of the root, ahead
                // of the drawing elements.
                currentMenu.DropDown.Items.Add(itmInsertComment);
                currentMenu.DropDown.Items.Add(itmInsertFile);
                currentMenu.DropDown.Items.Add(itmInsertDefault);
                currentMenu.DropDown.Items.Add(itmInsertPrint);
                currentMenu.DropDown.Items.Add(itmSep1);

                // Drawing elements are appended with Nodes.Add, so they follow existing elements
                // in file order.
                currentMenu.DropDown.Items.Add(itmInsertLine);
                currentMenu.DropDown.Items.Add(itmInsertRectangle);
                currentMenu.DropDown.Items.Add(itmInsertCircle);
                currentMenu.DropDown.Items.Add(itmInsertImage);
                currentMenu.DropDown.Items.Add(itmInsertText);
            }
            // A Default node built by its insert handler already holds Width, Color and Font;
            // these entries add further copies at the end.
            if (ctnNode.ObjectType == ObjectType.DEFAULT)
            {
                currentMenu = m_mnuTVInsert;
                currentMenu.DropDown.Items.Add(itmInsertDefaultColor);
                currentMenu.DropDown.Items.Add(itmInsertDefaultWidth);
                currentMenu.DropDown.Items.Add(itmInsertDefaultFont);
            }
            // Print offers its three settings; InsertPrintClick itself creates only the
            // PreviewBorders child.
            if (ctnNode.ObjectType == ObjectType.PRINT)
            {
                currentMenu = m_mnuTVInsert;
                currentMenu.DropDown.Items.Add(itmInsertPrintPreviewBorders);
                currentMenu.DropDown.Items.Add(itmInsertPrintZoom);
                currentMenu.DropDown.Items.Add(itmInsertPrintPosition);
            }
            // A Line offers the four location values and a Pen but no Fill, unlike Rectangle and
            // Circle.
            if (ctnNode.ObjectType == ObjectType.LINE)
            {
                currentMenu = m_mnuTVInsert;
                currentMenu.DropDown.Items.Add(itmInsertLineLeft);
                currentMenu.DropDown.Items.Add(itmInsertLineTop);
                currentMenu.DropDown.Items.Add(itmInsertLineRight);
                currentMenu.DropDown.Items.Add(itmInsertLineBottom);
                currentMenu.DropDown.Items.Add(itmInsertLinePen);
            }
            // PEN and FILL nodes offer different entries depending on their parent (Line,
            // Rectangle or Circle), so each of those types is checked together with its parent.
            // The parent must exist.
            if (ctnNode.ObjectType == ObjectType.PEN) 
            {
                // The parent's type decides which pen entries appear; a PEN under any other parent
                // gets an empty Insert list.
                if (((cTreeNode)ctnNode.Parent).ObjectType == ObjectType.LINE)
                {
                    currentMenu = m_mnuTVInsert;
                    currentMenu.DropDown.Items.Add(itmInsertLinePenBrush);
                    currentMenu.DropDown.Items.Add(itmInsertLinePenDashCap);
                    currentMenu.DropDown.Items.Add(itmInsertLinePenDashStyle);
                    currentMenu.DropDown.Items.Add(itmInsertLinePenStartLineCap);
                    currentMenu.DropDown.Items.Add(itmInsertLinePenEndLineCap);
                    currentMenu.DropDown.Items.Add(itmInsertLinePenLineJoin);
                    currentMenu.DropDown.Items.Add(itmInsertLinePenMiterLimit);
                    currentMenu.DropDown.Items.Add(itmInsertLinePenThickness);
                }
            }
            // A Rectangle offers location, Pen and Fill. InsertRectangleClick creates only the
            // four location children, so Pen and Fill come from this menu.
            if (ctnNode.ObjectType == ObjectType.RECT)
            {
                currentMenu = m_mnuTVInsert;
                currentMenu.DropDown.Items.Add(itmInsertRectangleLeft);
                currentMenu.DropDown.Items.Add(itmInsertRectangleTop);
                currentMenu.DropDown.Items.Add(itmInsertRectangleRight);
                currentMenu.DropDown.Items.Add(itmInsertRectangleBottom);
                currentMenu.DropDown.Items.Add(itmInsertRectanglePen);
                currentMenu.DropDown.Items.Add(itmInsertRectangleFill);
            }
            if (ctnNode.ObjectType == ObjectType.PEN) 
            {
                // Pen entries for a rectangle's pen; the handlers append under SelectedNode, which
                // is the Pen node.
                if (((cTreeNode)ctnNode.Parent).ObjectType == ObjectType.RECT)
                {
                    currentMenu = m_mnuTVInsert;
                    currentMenu.DropDown.Items.Add(itmInsertRectanglePenBrush);
                    currentMenu.DropDown.Items.Add(itmInsertRectanglePenDashCap);
                    currentMenu.DropDown.Items.Add(itmInsertRectanglePenDashStyle);
                    currentMenu.DropDown.Items.Add(itmInsertRectanglePenStartLineCap);
                    currentMenu.DropDown.Items.Add(itmInsertRectanglePenEndLineCap);
                    currentMenu.DropDown.Items.Add(itmInsertRectanglePenLineJoin);
                    currentMenu.DropDown.Items.Add(itmInsertRectanglePenMiterLimit);
                    currentMenu.DropDown.Items.Add(itmInsertRectanglePenThickness);
                }
            }
            // Fill entries only for a Fill under a Rectangle; a Fill under a Circle is handled
            // further down.
            if (ctnNode.ObjectType == ObjectType.FILL) 
            {
                if (((cTreeNode)ctnNode.Parent).ObjectType == ObjectType.RECT)
                {
                    currentMenu = m_mnuTVInsert;
                    currentMenu.DropDown.Items.Add(itmInsertRectangleFillForeground);
                    currentMenu.DropDown.Items.Add(itmInsertRectangleFillBackground);
                    currentMenu.DropDown.Items.Add(itmInsertRectangleFillFillstyle);
                }
            }
            // A Circle offers the same entries as a Rectangle, with its own handlers.
            if (ctnNode.ObjectType == ObjectType.CIRC)
            {
                currentMenu = m_mnuTVInsert;
                currentMenu.DropDown.Items.Add(itmInsertCircleLeft);
                currentMenu.DropDown.Items.Add(itmInsertCircleTop);
                currentMenu.DropDown.Items.Add(itmInsertCircleRight);
                currentMenu.DropDown.Items.Add(itmInsertCircleBottom);
                currentMenu.DropDown.Items.Add(itmInsertCirclePen);
                currentMenu.DropDown.Items.Add(itmInsertCircleFill);
            }
            if (ctnNode.ObjectType == ObjectType.PEN) 
            {
                if (((cTreeNode)ctnNode.Parent).ObjectType == ObjectType.CIRC)
                {
                    currentMenu = m_mnuTVInsert;
                    currentMenu.DropDown.Items.Add(itmInsertCirclePenBrush);
                    currentMenu.DropDown.Items.Add(itmInsertCirclePenDashCap);
                    currentMenu.DropDown.Items.Add(itmInsertCirclePenDashStyle);
                    currentMenu.DropDown.Items.Add(itmInsertCirclePenStartLineCap);
                    currentMenu.DropDown.Items.Add(itmInsertCirclePenEndLineCap);
                    currentMenu.DropDown.Items.Add(itmInsertCirclePenLineJoin);
                    currentMenu.DropDown.Items.Add(itmInsertCirclePenMiterLimit);
                    currentMenu.DropDown.Items.Add(itmInsertCirclePenThickness);
                }
            }
            if (ctnNode.ObjectType == ObjectType.FILL) 
            {
                if (((cTreeNode)ctnNode.Parent).ObjectType == ObjectType.CIRC)
                {
                    currentMenu = m_mnuTVInsert;
                    currentMenu.DropDown.Items.Add(itmInsertCircleFillForeground);
                    currentMenu.DropDown.Items.Add(itmInsertCircleFillBackground);
                    currentMenu.DropDown.Items.Add(itmInsertCircleFillFillstyle);
                }
            }
            // An Image offers Right and Bottom here, although InsertImageClick creates only Left,
            // Top and Picture, so those two come only from this menu.
            if (ctnNode.ObjectType == ObjectType.IMAGE)
            {
                currentMenu = m_mnuTVInsert; 
                currentMenu.DropDown.Items.Add(itmInsertImageLeft);
                currentMenu.DropDown.Items.Add(itmInsertImageTop);
                currentMenu.DropDown.Items.Add(itmInsertImageRight);
                currentMenu.DropDown.Items.Add(itmInsertImageBottom);
                currentMenu.DropDown.Items.Add(itmInsertImagePicture);
            }
            // InsertTextClick creates Left, Top and Description; Right, Bottom, Color and Font are
            // added only through this menu.
            if (ctnNode.ObjectType == ObjectType.TEXT)
            {
                currentMenu = m_mnuTVInsert;
                currentMenu.DropDown.Items.Add(itmInsertTextLeft);
                currentMenu.DropDown.Items.Add(itmInsertTextTop);
                currentMenu.DropDown.Items.Add(itmInsertTextRight);
                currentMenu.DropDown.Items.Add(itmInsertTextBottom);
                currentMenu.DropDown.Items.Add(itmInsertTextColor);
                currentMenu.DropDown.Items.Add(itmInsertTextFont);
                currentMenu.DropDown.Items.Add(itmInsertTextDescription);
            }
            // FONT nodes appear under Text and under Default, and both get the same Name, Size and
            // Style entries.
            if (ctnNode.ObjectType == ObjectType.FONT)
            {
                currentMenu = m_mnuTVInsert;
                currentMenu.DropDown.Items.Add(itmInsertTextFontName);
                currentMenu.DropDown.Items.Add(itmInsertTextFontSize);
                currentMenu.DropDown.Items.Add(itmInsertTextFontStyle);
            }
            // Stays null unless the selected node is a value under a unit-carrying parent, so the
            // Change drop-down is filled only in that case.
            ToolStripMenuItem mnuChange = null;
            // ELEM nodes are always created under a parent, by the insert handlers or by the
            // reader, so the cast below has a node to work on.
            if (ctnNode.ObjectType == ObjectType.ELEM)
            {
                // The parent's type, not the value's, tells whether the value carries a
                // measurement unit.
                cTreeNode parentNode = (cTreeNode)ctnNode.Parent;
                // For a value with a unit, the Change menu shows that value already converted into
                // each unit, for example "300px", "2.5400cm", "1.00in", so the user sees the
                // result before choosing.
                if (parentNode.ObjectType == ObjectType.UPDOWN)
                {
                    // Measurement Unit handling
                    mnuChange = m_mnuTVChange;
                    // A value that cannot be converted is reported, as the drawing reports it, and
                    // the Change menu offers no converted values.
                    try
                    {
                        // Example at an X resolution of 300 dpi with node text "2.54cm": this item
                        // shows "300px", the next "2.5400cm" and the last "1.00in".
                        itmInsertMUPixel.Text = cTreeView_ChangeMeasurementUnit(SelectedNode.Text, strSplitU[0]);
                        mnuChange.DropDown.Items.Add(itmInsertMUPixel);
                        // Converting into the unit the value already has still reformats it, for
                        // example "2.54cm" to "2.5400cm".
                        itmInsertMUCentimetres.Text = cTreeView_ChangeMeasurementUnit(SelectedNode.Text, strSplitU[1]);
                        mnuChange.DropDown.Items.Add(itmInsertMUCentimetres);
                        // Inches come last, matching index 2 of strSplitU.
                        itmInsertMUInches.Text = cTreeView_ChangeMeasurementUnit(SelectedNode.Text, strSplitU[2]);
                        mnuChange.DropDown.Items.Add(itmInsertMUInches);
                    }
                    catch (Exception ex)
                    {
                        // The error text comes from the failing conversion, typically a number
                        // that does not parse in the current culture.
                        FireMessage(this, ex.Message, true, -1);
                    }
                }
            }
            // Combine the components to make a shortcut menu.
            Point p;
            // Only the mouse path passes arguments; from the keyboard the params array is empty,
            // so e[0] is never read there.
            if (e.Length > 0)
            {
                // With a mouse click, the menu appears 10 px to the right of the click; from the
                // keyboard, it appears just to the right of the node's label.
                p = new Point(e[0].Location.X + 10, e[0].Location.Y);
            }
            else
            {
                // Node Bounds are in the tree's client coordinates, like the mouse location, so
                // both branches need the same conversion below.
                p = new Point(ctnNode.Bounds.X + ctnNode.Bounds.Width + 10, ctnNode.Bounds.Y);
            }

            // ContextMenuStrip.Show(Point) expects screen coordinates, so the client point is
            // converted here.
            p = this.PointToScreen(p);
            // The menu opens without blocking; a chosen entry acts on whatever node is selected
            // when it is clicked.
            shortcutMenu.Show(p);
            #endregion
        }

        /// <summary>
        /// Change tree item following <code>SelectedNode</code> and set dirty flag <code>DscContentsChanged</code>
        /// </summary>
        /// <returns><code>true</code></returns>
        /// 
        public bool TVChangeItems()
        {
            // The value edits themselves are made by the in-place editors; this call only marks
            // the document as changed.
            DscContentsChanged = true;
            return true;
        }

        /// <summary>
        /// The constructor subscribes the three callbacks it is given, so these events normally
        /// have at least one handler.
        /// </summary>
        public event MessageHandler OnMessage;
        /// <summary>
        /// bNonRemovable is a params array; FireMessage passes on whatever it received, empty when
        /// callers give nothing.
        /// </summary>
        public delegate void MessageHandler(object sender, string strMessage, bool bError, int nLabel, params bool[] bNonRemovable);

        /// <summary>
        /// Raises OnMessage only when someone has subscribed; with no subscriber the message is
        /// dropped.
        /// </summary>
        private void FireMessage(object sender, string strMessage, bool bError, int nLabel, params bool[] bNonRemovable)
        {
            // Raising an event with no subscriber would throw a NullReferenceException, which this
            // check avoids.
            if (OnMessage != null)
            {
                OnMessage(sender, strMessage, bError, nLabel, bNonRemovable);
            }
        }

        /// <summary>
        /// Progress reports leave the control only through this event, raised by FireProgress.
        /// </summary>
        public event ProgressBar OnProgress;
        /// <summary>
        /// Inside this class the name ProgressBar refers to this delegate, not to the Windows Forms
        /// control of the same name.
        /// </summary>
        public delegate void ProgressBar(object sender, bool bMarquee, int nPercent);

        /// <summary>
        /// Like FireMessage, this is a no-op when nobody has subscribed.
        /// </summary>
        private void FireProgress(object sender, bool bMarquee, int nPercent)
        {
            if (OnProgress != null)
            {
                OnProgress(sender, bMarquee, nPercent);
            }
        }

        /// <summary>
        /// A true value asks the host to show the wait cursor, false to restore it.
        /// </summary>
        public event WaitCursor OnCursor;
        public delegate void WaitCursor(bool bWait);

        /// <summary>
        /// Forwards the request unchanged; with no subscriber it does nothing.
        /// </summary>
        private void FireWaitCursor(bool bWait)
        {
            if (OnCursor != null)
            {
                OnCursor(bWait);
            }
        }
   }
}
