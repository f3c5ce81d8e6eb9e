using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;

namespace WinFormM
{
    /// <summary>
    /// Generates a user-drawn image in a TreeView control based on a formates measure file
    /// </summary>
    /// 
    public partial class cTreeView : TreeView
    {
        /// <summary>
        /// Owning child window; edits set its dirty flag and trigger its repaint, and it supplies
        /// the image file, the current bitmap and the last file-dialog filter index.
        /// </summary>
        internal MdiChild1 m_cMdiChild1;
        /// <summary>
        /// Used during drag: when enabled, its tick scrolls the tree while the cursor is near the
        /// top or bottom edge.
        /// </summary>
        private Timer timer = new Timer();
        /// <summary>
        /// Restarted each time the cursor moves onto another node during drag; when it ticks, the
        /// node under the cursor is expanded.
        /// </summary>
        private Timer timerDrop = new Timer();

        #region Filter declarations
        /// <summary>
        /// Unit suffixes in fixed order: index 0 is pixels, 1 centimetres, 2 inches. The unit menu,
        /// the +/- key cycling and the formatting all index this array, so the order must not
        /// change.
        /// </summary>
        internal static string[] strSplitU = new string[] { "px", "cm", "in" };
        /// <summary>
        /// Every character that can appear in a number. Splitting a value such as "12.5cm" on these
        /// leaves only the unit part ("cm").
        /// </summary>
        static private string[] strSplitN = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", ",", ".", "+", "-" };
        #endregion

        /// <summary>
        /// Transformation factor: 
        /// inch in cm
        /// </summary>
        internal static double dInchInCm = 2.54;
        /// <summary>
        /// Size of an A4 page in centimetres.
        /// </summary>
        static internal double dWidthOfA4inCm = 21;
        static internal double dHeightOfA4inCm = 29.70;

        #region Variablen
        /// <summary>
        /// Image resolution in dots per inch, used to convert pixels to and from cm or inches. -1
        /// means no file or bitmap has set it yet; conversions need a positive value.
        /// </summary>
        int m_nImgXRes = -1;
        int m_nImgYRes = -1;
        #endregion

        #region DscFile
        /// <summary>
        /// True once a DOCTYPE has been seen while reading; the second read pass then validates
        /// against the DTD.
        /// </summary>
        private bool m_oDscDocumentType;
        private string m_oDscName;
        private bool m_oDscProhibitDtd;
        /// <summary>
        /// Encoding taken from the XML declaration at load time and reused when saving, so the file
        /// keeps its original encoding.
        /// </summary>
        private System.Text.Encoding m_oDscEncoding;
        #endregion

        #region Edit Controls
        private TextBox m_TextBox = new TextBox();
        private NumericUpDown m_NumericUpDown = new NumericUpDown();
        private DomainUpDown m_DomainUpDown = new DomainUpDown();
        private DateTimePicker m_DateTimePicker = new DateTimePicker();
        private ListBox m_ListBoxSingle = new ListBox();
        private ListBox m_ListBoxMultiple = new ListBox();
        /// <summary>
        /// Each editor keeps the node text it started with. Escape restores this value, and a value
        /// that differs from it marks the document as changed.
        /// </summary>
        private string m_TextBeforeEdit_TextBox = "";
        private string m_TextBeforeEdit_NumericUpDown = "";
        private string m_TextBeforeEdit_DomainUpDown = "";
        internal ColorEditorDialog m_ColorEditorDialog;
        /// <summary>
        /// Step for one up/down click in the unit editor: 1 for pixels, 0.01 for cm and inches. It
        /// is multiplied by the power below.
        /// </summary>
        private double m_TextBeforeEdit_DomainUpDownIncrement;
        /// <summary>
        /// Power of ten chosen by where the user clicked in the value, so a click on a higher digit
        /// steps that digit.
        /// </summary>
        private double m_TextBeforeEdit_DomainUpDownIncrementPower = 1.0;
        private string m_TextBeforeEdit_DateTimePicker = "";
        private string m_TextBeforeEdit_Color = "";
        private string m_TextBeforeEdit_ListBoxSingle = "";
        private string m_TextBeforeEdit_ListBoxMultiple = "";
        #endregion

        /// <summary>
        /// cTreeView Creator
        /// </summary>
        /// 
        public cTreeView(MdiChild1 mdiChild1,
            MessageHandler OnMessage,
            ProgressBar OnProgress,
            WaitCursor OnCursor)
        {
            // Designer setup must run first: it creates the image lists that the context menu
            // items use in cTreeViewInitialise.
            InitializeComponent();
            m_cMdiChild1 = mdiChild1;
            // The three callbacks are wrapped in new delegates and added to this control's own
            // events; FireMessage, FireProgress and FireWaitCursor raise them.
            this.OnMessage += new MessageHandler(OnMessage);
            this.OnProgress += new ProgressBar(OnProgress);
            this.OnCursor += new WaitCursor(OnCursor);
            // The editors and handlers are skipped in the designer.
            if (this.DesignMode == false)
            {
                cTreeViewInitialise();
            }
        }

        /// <summary>
        /// cTreeView Initialiser
        /// </summary>
        /// 
        private void cTreeViewInitialise()
        {
            // Deklariert das Steuerelement automatisch für die Verwaltung von verdeckten Oberflächen.
            this.DoubleBuffered = true;
            //
            HideSelection = false; // Verhindert, daß selektierter Knoten nach Focusverlust unselektiert wird
            ShowNodeToolTips = true; // Zeigt Hinweistext bei Knoten 
            // Needed so the drag and drop handlers below receive events.
            this.AllowDrop = true;

            #region Drag and Drop eventhandlers
            DragOver += new DragEventHandler(this.treeView1_DragOver);
            DragEnter += new DragEventHandler(this.treeView1_DragEnter);
            ItemDrag += new ItemDragEventHandler(this.treeView1_ItemDrag);
            DragLeave += new EventHandler(this.treeView1_DragLeave);
            DragDrop += new DragEventHandler(this.treeView1_DragDrop);
            GiveFeedback += new GiveFeedbackEventHandler(this.treeView1_GiveFeedback);
            #endregion

            #region Expand and Collapse eventhandlers
            // These handlers record each node's expanded state in its Tag so that it can be
            // written to the file as an expand attribute.
            AfterCollapse += new TreeViewEventHandler(this.cTreeView_AfterCollapse);
            AfterExpand += new TreeViewEventHandler(this.cTreeView_AfterExpand);
            #endregion
            KeyDown += new KeyEventHandler(this.cTreeView_KeyDown);
            NodeMouseClick += new TreeNodeMouseClickEventHandler(this.cTreeView_NodeMouseClick);
            NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.cTreeView_NodeMouseDoubleClick);

            #region Edit controls
            // TextBox
            Controls.Add(m_TextBox);
            m_TextBox.Visible = false;
            m_TextBox.TextChanged += new EventHandler(this.m_TextBox_TextChanged);
            m_TextBox.Leave += new EventHandler(this.m_TextBox_Leave);
            m_TextBox.KeyPress += new KeyPressEventHandler(this.m_TextBox_KeyPress);

            // NumericUpDown
            Controls.Add(m_NumericUpDown);
            m_NumericUpDown.AutoSize = true;
            m_NumericUpDown.Visible = false;
            m_NumericUpDown.ValueChanged += new EventHandler(this.m_NumericUpDown_ValueChanged);
            m_NumericUpDown.Leave += new EventHandler(this.m_NumericUpDown_Leave);
            m_NumericUpDown.KeyPress += new KeyPressEventHandler(this.m_NumericUpDown_KeyPress);

            // DomainUpDown
            Controls.Add(m_DomainUpDown);
            m_DomainUpDown.AutoSize = true;
            m_DomainUpDown.Visible = false;
            m_DomainUpDown.InterceptArrowKeys = true;
            // Sorted sorts items added one at a time; the three values are added with AddRange,
            // which does not sort, so they keep the order [value + step, value, value - step].
            m_DomainUpDown.Sorted = true;
            m_DomainUpDown.Leave += new EventHandler(this.m_DomainUpDown_Leave);
            m_DomainUpDown.KeyPress += new KeyPressEventHandler(this.m_DomainUpDown_KeyPress);
            m_DomainUpDown.MouseClick += new MouseEventHandler(this.m_DomainUpDown_MouseClick);

            // DateTimePicker 
            Controls.Add(m_DateTimePicker);
            m_DateTimePicker.Visible = false;
            m_DateTimePicker.ValueChanged += new EventHandler(this.m_DateTimePicker_ValueChanged);
            m_DateTimePicker.Leave += new EventHandler(this.m_DateTimePicker_Leave);
            m_DateTimePicker.KeyPress += new KeyPressEventHandler(this.m_DateTimePicker_KeyPress);

            // ListBox Single
            Controls.Add(m_ListBoxSingle);
            m_ListBoxSingle.Visible = false;
            m_ListBoxSingle.MouseClick += new MouseEventHandler(this.m_ListBoxSingle_MouseClick);
            m_ListBoxSingle.MouseDoubleClick += new MouseEventHandler(this.m_ListBoxSingle_MouseDoubleClick);
            m_ListBoxSingle.SelectedValueChanged += new EventHandler(this.m_ListBoxSingle_SelectedValueChanged);
            m_ListBoxSingle.Leave += new EventHandler(this.m_ListBoxSingle_Leave);
            m_ListBoxSingle.KeyPress += new KeyPressEventHandler(this.m_ListBoxSingle_KeyPress);

            // ListBox Multiple
            Controls.Add(m_ListBoxMultiple);
            m_ListBoxMultiple.Visible = false;
            m_ListBoxMultiple.MouseClick += new MouseEventHandler(this.m_ListBoxMultiple_MouseClick);
            m_ListBoxMultiple.MouseDoubleClick += new MouseEventHandler(this.m_ListBoxMultiple_MouseDoubleClick);
            m_ListBoxMultiple.SelectedValueChanged += new EventHandler(this.m_ListBoxMultiple_SelectedValueChanged);
            m_ListBoxMultiple.Leave += new EventHandler(this.m_ListBoxMultiple_Leave);
            m_ListBoxMultiple.KeyPress += new KeyPressEventHandler(this.m_ListBoxMultiple_KeyPress);
            #endregion

            // Builds the Delete, Insert and Change menu items that the context menu reuses.
            cTreeViewInitialiseContext();
        }

        #region cTreeView TreeView KeyEvent
        /// <summary>
        /// TreeView Event Method
        /// Reagiert auf das Drücken der Entf Taste, was auch immer auf dem Knoten einzufügen bzw. zu löschen ist
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if ((cTreeNode)SelectedNode != null)
            {
                if (e.KeyCode == Keys.Delete)
                {
                    // Only nodes flagged as deletable can be removed; for the others the user gets
                    // a message instead.
                    if (((cTreeNode)SelectedNode).IsDeletable == false)
                    {
                        FireMessage(this, "Item \"" + SelectedNode.Text + "\" is not deletable", true, 0);
                    }
                    else
                    {
                        TVDeleteItems();
                    }
                }
                else if (e.KeyCode == Keys.Insert)
                {
                    TVInsertItems();
                }
                else if (e.KeyCode == Keys.F5)
                {
                    TVRefreshItems();
                }
                else if ((cTreeNode)SelectedNode.Parent != null && ((cTreeNode)SelectedNode.Parent).ObjectType == ObjectType.UPDOWN)
                {
                    // Keys.Add cycles px -> cm -> in -> px and Keys.Subtract cycles the other way;
                    // cTreeView_ChangeMeasurementUnit picks the target unit from the key. A value
                    // that cannot be converted is reported, as the drawing reports it, and stays as it is.
                    try
                    {
                        if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Subtract)
                        {
                            SelectedNode.Text = cTreeView_ChangeMeasurementUnit(SelectedNode.Text, null, e.KeyCode);
                            DscContentsChanged = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        FireMessage(this, ex.Message, true, -1);
                    }
                }
            }
            // The drawing in the child window is repainted after every key, whether or not
            // anything changed.
            m_cMdiChild1.Invalidate(true);
        }
        #endregion cTreeView TreeView KeyEvent

        #region cTreeView TreeView MouseClick Event
        /// <summary>
        /// TreeView Event Method
        /// Reagiert auf die rechte Maustaste, es erscheint an dieser Mausposition ein Kontext-Menu mit den einzufügenden Objekten
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Selects the clicked node first. A right click does not move the selection by itself,
            // and all the insert handlers work on SelectedNode.
            SelectedNode = (cTreeNode)e.Node;

            // Menu wird nur bei Rechter Maustaste angezeigt
            if (e.Button == MouseButtons.Right)
            {
                // Ist das Insert im Menu enabled oder nicht?
                if (((cTreeNode)SelectedNode).IsInsertable == true)
                {
                    m_mnuTVInsert.Enabled = true;
                }
                else
                {
                    m_mnuTVInsert.Enabled = false;
                }

                // Ist das Delete im Menu enabled oder nicht?
                if (((cTreeNode)SelectedNode).IsDeletable == true)
                {
                    m_mnuTVDelete.Enabled = true;
                }
                else
                {
                    m_mnuTVDelete.Enabled = false;
                }

                // Ist das Change im Menu enabled oder nicht?
                if (((cTreeNode)SelectedNode).IsChangable == true)
                {
                    m_mnuTVChange.Enabled = true;
                }
                else
                {
                    m_mnuTVChange.Enabled = false;
                }
                // The click arguments are passed on so that TVInsertItems shows the full
                // Delete/Insert/Change menu at the mouse position.
                TVInsertItems(e);
            }
        }

        #region TreeView Menu Insert Comment Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Comment</code> inklusive seinem Element hinzu
        /// Menu Insert - Comment
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCommentClick(object sender, EventArgs e)
        {
            // oberster Knoten = Comment
            cTreeNode tnComment = new cTreeNode(cTreeNode.strComment);
            // Comments go at index 0, so they are written before the elements that follow them in
            // the file.
            SelectedNode.Nodes.Insert(0, tnComment);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnCommentElem = new cTreeNode(cTreeNode.strComment, ObjectType.ELEM);
            tnComment.Nodes.Add(tnCommentElem);
            tnComment.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert File Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>File</code> inklusive seinem Element hinzu
        /// Menu Insert - File
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertFileClick(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            DialogResult drRes = this.cTreeView_SelectImagePicture(ofd);

			// If the dialog is cancelled, nothing is inserted and the document is not marked as
			// changed.
			if (drRes == DialogResult.OK) // Test result.
			{
                // The chosen filter is remembered so the next file dialog opens on the same file
                // type.
                m_cMdiChild1.ReadFilterIndex = ofd.FilterIndex;
                // oberster Knoten = File
                cTreeNode tnFile = new cTreeNode(cTreeNode.strFile);
                // File nodes are also inserted at index 0, ahead of the drawing elements.
                SelectedNode.Nodes.Insert(0, tnFile);
                SelectedNode.Expand();

                // The path is stored relative to the image file, for example "..\pics\a.png", so
                // that the description and its pictures can be moved together.
                string strRelative = ReduceToRelativeFilename(m_cMdiChild1.ImgFile, ofd.FileName);

                // unter dem folgenden Knoten ist sein Parameter
                cTreeNode tnFileElem = new cTreeNode(strRelative, ObjectType.ELEM);
                tnFile.Nodes.Add(tnFileElem);
                tnFile.Expand();

                DscContentsChanged = true;
			}
        }
        #endregion

        #region TreeView Menu Insert Default Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Default</code> inklusive seinem Subknoten <code>Color</code> hinzu
        /// Menu Insert - Default - Color
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertDefaultClick(object sender, EventArgs e)
        {
            // oberster Knoten = Default
            cTreeNode tnDefault = new cTreeNode(cTreeNode.strDefault);
            SelectedNode.Nodes.Insert(0, tnDefault);
            SelectedNode.Expand();

            // nachfolgender Default-Knoten <code>Width</code> inklusive seinem Subknoten
            SelectedNode = tnDefault;
            // These calls are made directly with the original sender and arguments; none of them
            // uses the arguments.
            cTreeView_InsertDefaultWidthClick(sender, e);

            // nachfolgender Default-Knoten <code>Color</code> inklusive seinem Subknoten
            cTreeView_InsertTextColorClick(sender, e);

            // nachfolgender Default-Knoten <code>Font</code> inklusive seinem Subknoten
            cTreeView_InsertTextFontClick(sender, e);

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Width</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Default - Width
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertDefaultWidthClick(object sender, EventArgs e)
        {
            // oberster Knoten = Width
            cTreeNode tnWidth = new cTreeNode(cTreeNode.strWidth);
            SelectedNode.Nodes.Add(tnWidth);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnWidthElem = new cTreeNode(cTreeNode.strWidthDefault, ObjectType.ELEM);
            tnWidth.Nodes.Add(tnWidthElem);
            tnWidth.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Print Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Print</code> mit einem nachfolgender Subknoten hinzu
        /// Menu Insert - Print 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertPrintClick(object sender, EventArgs e)
        {
            // oberster Knoten = Print
            cTreeNode tnPrint = new cTreeNode(cTreeNode.strPrint);
            SelectedNode.Nodes.Insert(0, tnPrint);
            SelectedNode.Expand();

            // nachfolgender Print-Knoten <code>PreviewBorders</code> inklusive seinem Subknoten
            SelectedNode = tnPrint;
            cTreeView_InsertPrintPreviewBordersClick(sender, e);

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Print Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Zoom</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Print - Zoom
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertPrintZoomClick(object sender, EventArgs e)
        {
            // oberster Knoten = Zoom
            cTreeNode tnZoom = new cTreeNode(cTreeNode.strZoom);
            SelectedNode.Nodes.Add(tnZoom);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnZoomElem = new cTreeNode(cTreeNode.strZoomDefault, ObjectType.ELEM);
            tnZoom.Nodes.Add(tnZoomElem);
            tnZoom.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Print Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>PreviewBorders</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Print - PreviewBorders
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertPrintPreviewBordersClick(object sender, EventArgs e)
        {
            // oberster Knoten = PreviewBorders
            cTreeNode tnPreview = new cTreeNode(cTreeNode.strPreviewBorders);
            SelectedNode.Nodes.Add(tnPreview);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnPreviewElem = new cTreeNode(cTreeNode.strPreviewBordersDefault, ObjectType.ELEM);
            tnPreview.Nodes.Add(tnPreviewElem);
            tnPreview.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Position</code> mit einen Subknoten hinzu
        /// Menu Insert - Print - Position
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertPrintPositionClick(object sender, EventArgs e)
        {
            // oberster Knoten = Position
            cTreeNode tnPosition = new cTreeNode(cTreeNode.strPosition);
            SelectedNode.Nodes.Add(tnPosition);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnPositionElem = new cTreeNode(cTreeNode.strPositionDefault, ObjectType.ELEM);
            tnPosition.Nodes.Add(tnPositionElem);
            tnPosition.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Line Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Line</code> mit einem nachfolgender Subknoten hinzu
        /// Menu Insert - Line
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertLineClick(object sender, EventArgs e)
        {
            // oberster Knoten = Line
            cTreeNode tnLine = new cTreeNode(cTreeNode.strLine);
            SelectedNode.Nodes.Add(tnLine);
            SelectedNode.Expand();

            // nachfolgender Line-Knoten <code>Left</code> mit seinem Subknoten
            SelectedNode = tnLine;
            cTreeView_InsertLineLeftClick(sender, e);

            // nachfolgender Line-Knoten <code>Top</code> mit seinem Subknoten
            cTreeView_InsertLineTopClick(sender, e);

            // nachfolgender Line-Knoten <code>Right</code> mit seinem Subknoten
            cTreeView_InsertLineRightClick(sender, e);

            // nachfolgender Line-Knoten <code>Bottom</code> mit seinem Subknoten
            cTreeView_InsertLineBottomClick(sender, e);

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Line Location Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Left</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Line - Left
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertLineLeftClick(object sender, EventArgs e)
        {
            // oberster Knoten = Left
            cTreeNode tnLeft = new cTreeNode(cTreeNode.strLeft);
            SelectedNode.Nodes.Add(tnLeft);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnLeftElem = new cTreeNode(cTreeNode.strLeftDefault, ObjectType.ELEM);
            tnLeft.Nodes.Add(tnLeftElem);
            tnLeft.Expand();
 
            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Top</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Line - Top
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertLineTopClick(object sender, EventArgs e)
        {
            // oberster Knoten = Top
            cTreeNode tnTop = new cTreeNode(cTreeNode.strTop);
            SelectedNode.Nodes.Add(tnTop);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnTopElem = new cTreeNode(cTreeNode.strTopDefault, ObjectType.ELEM);
            tnTop.Nodes.Add(tnTopElem);
            tnTop.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Right</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Line - Right
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertLineRightClick(object sender, EventArgs e)
        {
            // oberster Knoten = Right
            cTreeNode tnRight = new cTreeNode(cTreeNode.strRight);
            SelectedNode.Nodes.Add(tnRight);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnRightElem = new cTreeNode(cTreeNode.strRightDefault, ObjectType.ELEM);
            tnRight.Nodes.Add(tnRightElem);
            tnRight.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Bottom</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Line - Bottom
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertLineBottomClick(object sender, EventArgs e)
        {
            // oberster Knoten = Bottom
            cTreeNode tnBottom = new cTreeNode(cTreeNode.strBottom);
            SelectedNode.Nodes.Add(tnBottom);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnBottomElem = new cTreeNode(cTreeNode.strBottomDefault, ObjectType.ELEM);
            tnBottom.Nodes.Add(tnBottomElem);
            tnBottom.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Line Pen Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Pen</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Line - Pen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertLinePenClick(object sender, EventArgs e)
        {
            // oberster Knoten = Pen
            cTreeNode tnPen = new cTreeNode(cTreeNode.strPen);
            SelectedNode.Nodes.Add(tnPen);
            SelectedNode.Expand();

            // nachfolgender Pen-Knoten <code>PenBrush</code> inklusive seinem Subknoten
            SelectedNode = tnPen;
            cTreeView_InsertLinePenBrushClick(sender, e);

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Line Pen Modifier Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Brush</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Line - Pen - Brush
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertLinePenBrushClick(object sender, EventArgs e)
        {
            // oberster Knoten = Brush
            cTreeNode tnBrush = new cTreeNode(cTreeNode.strBrush);
            SelectedNode.Nodes.Add(tnBrush);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnBrushElem = new cTreeNode(cTreeNode.strBrushDefault, ObjectType.ELEM);
            tnBrush.Nodes.Add(tnBrushElem);
            tnBrush.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>DashCap</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Line - Pen - DashCap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertLinePenDashCapClick(object sender, EventArgs e)
        {
            // oberster Knoten = DashCap
            cTreeNode tnDashCap = new cTreeNode(cTreeNode.strDashCap);
            SelectedNode.Nodes.Add(tnDashCap);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnDashCapElem = new cTreeNode(cTreeNode.strDashCapDefault, ObjectType.ELEM);
            tnDashCap.Nodes.Add(tnDashCapElem);
            tnDashCap.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>DashStyle</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Line - Pen - DashStyle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertLinePenDashStyleClick(object sender, EventArgs e)
        {
            // oberster Knoten = DashStyle
            cTreeNode tnDashStyle = new cTreeNode(cTreeNode.strDashStyle);
            SelectedNode.Nodes.Add(tnDashStyle);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnDashStyleElem = new cTreeNode(cTreeNode.strDashStyleDefault, ObjectType.ELEM);
            tnDashStyle.Nodes.Add(tnDashStyleElem);
            tnDashStyle.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>StartLineCap</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Line - Pen - StartLineCap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertLinePenStartLineCapClick(object sender, EventArgs e)
        {
            // oberster Knoten: StartLineCap
            cTreeNode tnStartLineCap = new cTreeNode(cTreeNode.strStartLineCap);
            SelectedNode.Nodes.Add(tnStartLineCap);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnStartLineCapElem = new cTreeNode(cTreeNode.strStartLineCapDefault, ObjectType.ELEM);
            tnStartLineCap.Nodes.Add(tnStartLineCapElem);
            tnStartLineCap.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>EndLineCap</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Line - Pen - EndLineCap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertLinePenEndLineCapClick(object sender, EventArgs e)
        {
            // oberster Knoten = EndLineCap
            cTreeNode tnEndLineCap = new cTreeNode(cTreeNode.strEndLineCap);
            SelectedNode.Nodes.Add(tnEndLineCap);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnEndLineCapElem = new cTreeNode(cTreeNode.strEndLineCapDefault, ObjectType.ELEM);
            tnEndLineCap.Nodes.Add(tnEndLineCapElem);
            tnEndLineCap.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>LineJoin</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Line - Pen - LineJoin
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertLinePenLineJoinClick(object sender, EventArgs e)
        {
            // oberster Knoten = LineJoin
            cTreeNode tnLineJoin = new cTreeNode(cTreeNode.strLineJoin);
            SelectedNode.Nodes.Add(tnLineJoin);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnLineJoinElem = new cTreeNode(cTreeNode.strLineJoinDefault, ObjectType.ELEM);
            tnLineJoin.Nodes.Add(tnLineJoinElem);
            tnLineJoin.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>MiterLimit</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Line - Pen - MiterLimit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertLinePenMiterLimitClick(object sender, EventArgs e)
        {
            // oberster Knoten = MiterLimit
            cTreeNode tnMiterLimit = new cTreeNode(cTreeNode.strMiterLimit);
            SelectedNode.Nodes.Add(tnMiterLimit);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnMiterLimitElem = new cTreeNode(cTreeNode.strMiterLimitDefault, ObjectType.ELEM);
            tnMiterLimit.Nodes.Add(tnMiterLimitElem);
            tnMiterLimit.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Thickness</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Line - Pen - Thickness
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertLinePenThicknessClick(object sender, EventArgs e)
        {
            // oberster Knoten = Thickness
            cTreeNode tnThickness = new cTreeNode(cTreeNode.strThickness);
            SelectedNode.Nodes.Add(tnThickness);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnThicknessElem = new cTreeNode(cTreeNode.strThicknessDefault, ObjectType.ELEM);
            tnThickness.Nodes.Add(tnThicknessElem);
            tnThickness.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Rectangle Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Rectangle</code> mit einem nachfolgender Subknoten hinzu
        /// Menu Insert - Rectangle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectangleClick(object sender, EventArgs e)
        {
            // oberster Knoten = Rectangle
            cTreeNode tnRectangle = new cTreeNode(cTreeNode.strRectangle);
            SelectedNode.Nodes.Add(tnRectangle);
            SelectedNode.Expand();

            // nachfolgender Rectangle-Knoten <code>Left</code> inklusive Subknoten
            SelectedNode = tnRectangle;
            cTreeView_InsertRectangleLeftClick(sender, e);

            // nachfolgender Rectangle-Knoten <code>Top</code> inklusive Subknoten
            cTreeView_InsertRectangleTopClick(sender, e);

            // nachfolgender Rectangle-Knoten <code>Right</code> inklusive Subknoten
            cTreeView_InsertRectangleRightClick(sender, e);

            // nachfolgender Rectangle-Knoten <code>Bottom</code> inklusive Subknoten
            cTreeView_InsertRectangleBottomClick(sender, e);

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Rectangle Location Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Left</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Rectangle - Left
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectangleLeftClick(object sender, EventArgs e)
        {
            // oberster Knoten = Left
            cTreeNode tnLeft = new cTreeNode(cTreeNode.strLeft);
            SelectedNode.Nodes.Add(tnLeft);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnLeftElem = new cTreeNode(cTreeNode.strLeftDefault, ObjectType.ELEM);
            tnLeft.Nodes.Add(tnLeftElem);
            tnLeft.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Top</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Rectangle - Top
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectangleTopClick(object sender, EventArgs e)
        {
            // oberster Knoten = Top
            cTreeNode tnTop = new cTreeNode(cTreeNode.strTop);
            SelectedNode.Nodes.Add(tnTop);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnTopElem = new cTreeNode(cTreeNode.strTopDefault, ObjectType.ELEM);
            tnTop.Nodes.Add(tnTopElem);
            tnTop.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Right</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Rectangle - Right
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectangleRightClick(object sender, EventArgs e)
        {
            // oberster Knoten = Right
            cTreeNode tnRight = new cTreeNode(cTreeNode.strRight);
            SelectedNode.Nodes.Add(tnRight);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnRightElem = new cTreeNode(cTreeNode.strRightDefault, ObjectType.ELEM);
            tnRight.Nodes.Add(tnRightElem);
            tnRight.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Bottom</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Rectangle - Bottom
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectangleBottomClick(object sender, EventArgs e)
        {
            // oberster Knoten = Bottom
            cTreeNode tnBottom = new cTreeNode(cTreeNode.strBottom);
            SelectedNode.Nodes.Add(tnBottom);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnBottomElem = new cTreeNode(cTreeNode.strBottomDefault, ObjectType.ELEM);
            tnBottom.Nodes.Add(tnBottomElem);
            tnBottom.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Rectangle Pen Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Pen</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Rectangle - Pen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectanglePenClick(object sender, EventArgs e)
        {
            // oberster Knoten = Pen
            cTreeNode tnPen = new cTreeNode(cTreeNode.strPen);
            SelectedNode.Nodes.Add(tnPen);
            SelectedNode.Expand();

            // nachfolgender Pen-Knoten <code>PenBrush</code> inklusive seinem Subknoten
            SelectedNode = tnPen;
            cTreeView_InsertRectanglePenBrushClick(sender, e);

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Rectangle Fill and Pen Modifier Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Fill</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Rectangle - Fill
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectangleFillClick(object sender, EventArgs e)
        {
            // oberster Knoten = Fill
            cTreeNode tnFill = new cTreeNode(cTreeNode.strFill);
            SelectedNode.Nodes.Add(tnFill);
            SelectedNode.Expand();

            // nachfolgender Fill-Knoten <code>Foreground</code> inklusive seinem Subknoten
            SelectedNode = tnFill;
            cTreeView_InsertRectangleFillForegroundClick(sender, e);

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>PenBrush</code> inklusive Subknoten hinzu
        /// Menu Insert - Rectangle - Pen - Brush
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectanglePenBrushClick(object sender, EventArgs e)
        {
            // oberster Knoten = Brush
            cTreeNode tnBrush = new cTreeNode(cTreeNode.strBrush);
            SelectedNode.Nodes.Add(tnBrush);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnBrushElem = new cTreeNode(cTreeNode.strBrushDefault, ObjectType.ELEM);
            tnBrush.Nodes.Add(tnBrushElem);
            tnBrush.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>DashCap</code> inklusive Subknoten hinzu
        /// Menu Insert - Rectangle - Pen - DashCap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectanglePenDashCapClick(object sender, EventArgs e)
        {
            // oberster Knoten = DashCap
            cTreeNode tnDashCap = new cTreeNode(cTreeNode.strDashCap);
            SelectedNode.Nodes.Add(tnDashCap);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnDashCapElem = new cTreeNode(cTreeNode.strDashCapDefault, ObjectType.ELEM);
            tnDashCap.Nodes.Add(tnDashCapElem);
            tnDashCap.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>DashStyle</code> inklusive Subknoten hinzu
        /// Menu Insert - Rectangle - Pen - DashStyle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectanglePenDashStyleClick(object sender, EventArgs e)
        {
            // oberster Knoten = DashStyle
            cTreeNode tnDashStyle = new cTreeNode(cTreeNode.strDashStyle);
            SelectedNode.Nodes.Add(tnDashStyle);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnDashStyleElem = new cTreeNode(cTreeNode.strDashStyleDefault, ObjectType.ELEM);
            tnDashStyle.Nodes.Add(tnDashStyleElem);
            tnDashStyle.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>LineCap</code> inklusive Subknoten hinzu
        /// Menu Insert - Rectangle - Pen - StartLineCap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectanglePenStartLineCapClick(object sender, EventArgs e)
        {
            // oberster Knoten = StartLineCap
            cTreeNode tnStartLineCap = new cTreeNode(cTreeNode.strStartLineCap);
            SelectedNode.Nodes.Add(tnStartLineCap);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnStartLineCapElem = new cTreeNode(cTreeNode.strStartLineCapDefault, ObjectType.ELEM);
            tnStartLineCap.Nodes.Add(tnStartLineCapElem);
            tnStartLineCap.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>EndLineCap</code> inklusive Subknoten hinzu
        /// Menu Insert - Rectangle - Pen - EndLineCap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectanglePenEndLineCapClick(object sender, EventArgs e)
        {
            // oberster Knoten = EndLineCap
            cTreeNode tnEndLineCap = new cTreeNode(cTreeNode.strEndLineCap);
            SelectedNode.Nodes.Add(tnEndLineCap);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnEndLineCapElem = new cTreeNode(cTreeNode.strEndLineCapDefault, ObjectType.ELEM);
            tnEndLineCap.Nodes.Add(tnEndLineCapElem);
            tnEndLineCap.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>LineJoin</code> inklusive Subknoten hinzu
        /// Menu Insert - Rectangle - Pen - LineJoin
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectanglePenLineJoinClick(object sender, EventArgs e)
        {
            // oberster Knoten = LineJoin
            cTreeNode tnLineJoin = new cTreeNode(cTreeNode.strLineJoin);
            SelectedNode.Nodes.Add(tnLineJoin);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnLineJoinElem = new cTreeNode(cTreeNode.strLineJoinDefault, ObjectType.ELEM);
            tnLineJoin.Nodes.Add(tnLineJoinElem);
            tnLineJoin.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>MiterLimit</code> inklusive Subknoten hinzu
        /// Menu Insert - Rectangle - Pen - MiterLimit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectanglePenMiterLimitClick(object sender, EventArgs e)
        {
            // oberster Knoten = MiterLimit
            cTreeNode tnMiterLimit = new cTreeNode(cTreeNode.strMiterLimit);
            SelectedNode.Nodes.Add(tnMiterLimit);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnMiterLimitElem = new cTreeNode(cTreeNode.strMiterLimitDefault, ObjectType.ELEM);
            tnMiterLimit.Nodes.Add(tnMiterLimitElem);
            tnMiterLimit.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Thickness</code> inklusive Subknoten hinzu
        /// Menu Insert - Rectangle - Pen - Thickness
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectanglePenThicknessClick(object sender, EventArgs e)
        {
            // oberster Knoten = Thickness
            cTreeNode tnThickness = new cTreeNode(cTreeNode.strThickness);
            SelectedNode.Nodes.Add(tnThickness);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnThicknessElem = new cTreeNode(cTreeNode.strThicknessDefault, ObjectType.ELEM);
            tnThickness.Nodes.Add(tnThicknessElem);
            tnThickness.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Rectangle Fill Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Fill</code> inklusive Subknoten hinzu
        /// Menu Insert - Rectangle - Fill - Foreground
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectangleFillForegroundClick(object sender, EventArgs e)
        {
            // oberster Knoten = Foreground
            cTreeNode tnForeground = new cTreeNode(cTreeNode.strForeGround);
            SelectedNode.Nodes.Add(tnForeground);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnForegroundElem = new cTreeNode(cTreeNode.strFillForeGroundDefault, ObjectType.ELEM);
            tnForeground.Nodes.Add(tnForegroundElem);
            tnForeground.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Fill</code> inklusive Subknoten hinzu
        /// Menu Insert - Rectangle - Fill - Background
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectangleFillBackgroundClick(object sender, EventArgs e)
        {
            // oberster Knoten = Background
            cTreeNode tnBackground = new cTreeNode(cTreeNode.strBackGround);
            SelectedNode.Nodes.Add(tnBackground);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnBackgroundElem = new cTreeNode(cTreeNode.strFillBackGroundDefault, ObjectType.ELEM);
            tnBackground.Nodes.Add(tnBackgroundElem);
            tnBackground.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Fill</code> inklusive Subknoten hinzu
        /// Menu Insert - Rectangle - Fill - FillStyle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertRectangleFillFillstyleClick(object sender, EventArgs e)
        {
            // oberster Knoten = FillStyle
            cTreeNode tnFillStyle = new cTreeNode(cTreeNode.strFillStyle);
            SelectedNode.Nodes.Add(tnFillStyle);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnFillStyleElem = new cTreeNode(cTreeNode.strFillStyleDefault, ObjectType.ELEM);
            tnFillStyle.Nodes.Add(tnFillStyleElem);
            tnFillStyle.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Circle Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Circle</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCircleClick(object sender, EventArgs e)
        {
            // oberster Knoten = Circle
            cTreeNode tnCircle = new cTreeNode(cTreeNode.strCircle);
            SelectedNode.Nodes.Add(tnCircle);
            SelectedNode.Expand();

            // nachfolgender Circle-Knoten <code>Left</code> inklusive Subknoten
            SelectedNode = tnCircle;
            cTreeView_InsertCircleLeftClick(sender, e);

            // nachfolgender Circle-Knoten <code>Top</code> inklusive Subknoten
            cTreeView_InsertCircleTopClick(sender, e);

            // nachfolgender Circle-Knoten <code>Right</code> inklusive Subknoten
            cTreeView_InsertCircleRightClick(sender, e);

            // nachfolgender Circle-Knoten <code>Bottom</code> inklusive Subknoten
            cTreeView_InsertCircleBottomClick(sender, e);

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Circle Location Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Left</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle - Left
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCircleLeftClick(object sender, EventArgs e)
        {
            // oberster Knoten = Left
            cTreeNode tnLeft = new cTreeNode(cTreeNode.strLeft);
            SelectedNode.Nodes.Add(tnLeft);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnLeftElem = new cTreeNode(cTreeNode.strLeftDefault, ObjectType.ELEM);
            tnLeft.Nodes.Add(tnLeftElem);
            tnLeft.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Top</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle - Top
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCircleTopClick(object sender, EventArgs e)
        {
            // oberster Knoten = Top
            cTreeNode tnTop = new cTreeNode(cTreeNode.strTop);
            SelectedNode.Nodes.Add(tnTop);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnTopElem = new cTreeNode(cTreeNode.strTopDefault, ObjectType.ELEM);
            tnTop.Nodes.Add(tnTopElem);
            tnTop.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Right</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle - Right
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCircleRightClick(object sender, EventArgs e)
        {
            // oberster Knoten = Right
            cTreeNode tnRight = new cTreeNode(cTreeNode.strRight);
            SelectedNode.Nodes.Add(tnRight);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnRightElem = new cTreeNode(cTreeNode.strRightDefault, ObjectType.ELEM);
            tnRight.Nodes.Add(tnRightElem);
            tnRight.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Bottom</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle - Bottom
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCircleBottomClick(object sender, EventArgs e)
        {
            // oberster Knoten = Bottom
            cTreeNode tnBottom = new cTreeNode(cTreeNode.strBottom);
            SelectedNode.Nodes.Add(tnBottom);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnBottomElem = new cTreeNode(cTreeNode.strBottomDefault, ObjectType.ELEM);
            tnBottom.Nodes.Add(tnBottomElem);
            tnBottom.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Circle Pen Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Pen</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle - Pen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCirclePenClick(object sender, EventArgs e)
        {
            // oberster Knoten = Pen
            cTreeNode tnPen = new cTreeNode(cTreeNode.strPen);
            SelectedNode.Nodes.Add(tnPen);
            SelectedNode.Expand();

            // nachfolgender Pen-Knoten <code>PenBrush</code> inklusive seinem Subknoten
            SelectedNode = tnPen;
            cTreeView_InsertCirclePenBrushClick(sender, e);

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Circle Fil Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Fill</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle - Fill
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCircleFillClick(object sender, EventArgs e)
        {
            // oberster Knoten = Fill
            cTreeNode tnFill = new cTreeNode(cTreeNode.strFill);
            SelectedNode.Nodes.Add(tnFill);
            SelectedNode.Expand();

            // nachfolgender Fill-Knoten <code>FillForground</code> inklusive seinem Subknoten
            SelectedNode = tnFill;
            cTreeView_InsertCircleFillForegroundClick(sender, e);

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>PenBrush</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle - Pen - Brush
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCirclePenBrushClick(object sender, EventArgs e)
        {
            // oberster Knoten = Brush
            cTreeNode tnBrush = new cTreeNode(cTreeNode.strBrush);
            SelectedNode.Nodes.Add(tnBrush);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnBrushElem = new cTreeNode(cTreeNode.strBrushDefault, ObjectType.ELEM);
            tnBrush.Nodes.Add(tnBrushElem);
            tnBrush.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>DashCap</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle - Pen - DashCap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCirclePenDashCapClick(object sender, EventArgs e)
        {
            // oberster Knoten = DashCap
            cTreeNode tnDashCap = new cTreeNode(cTreeNode.strDashCap);
            SelectedNode.Nodes.Add(tnDashCap);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnDashCapElem = new cTreeNode(cTreeNode.strDashCapDefault, ObjectType.ELEM);
            tnDashCap.Nodes.Add(tnDashCapElem);
            tnDashCap.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>DashStyle</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle - Pen - DashStyle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCirclePenDashStyleClick(object sender, EventArgs e)
        {
            // oberster Knoten = DashStyle
            cTreeNode tnDashStyle = new cTreeNode(cTreeNode.strDashStyle);
            SelectedNode.Nodes.Add(tnDashStyle);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnDashStyleElem = new cTreeNode(cTreeNode.strDashStyleDefault, ObjectType.ELEM);
            tnDashStyle.Nodes.Add(tnDashStyleElem);
            tnDashStyle.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>StartLineCap</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle - Pen - StartLineCap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCirclePenStartLineCapClick(object sender, EventArgs e)
        {
            // oberster Knoten = StartLineCap
            cTreeNode tnStartLineCap = new cTreeNode(cTreeNode.strStartLineCap);
            SelectedNode.Nodes.Add(tnStartLineCap);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnStartLineCapElem = new cTreeNode(cTreeNode.strStartLineCapDefault, ObjectType.ELEM);
            tnStartLineCap.Nodes.Add(tnStartLineCapElem);
            tnStartLineCap.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>EndLineCap</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle - Pen - EndLineCap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCirclePenEndLineCapClick(object sender, EventArgs e)
        {
            // oberster Knoten = EndLineCap
            cTreeNode tnEndLineCap = new cTreeNode(cTreeNode.strEndLineCap);
            SelectedNode.Nodes.Add(tnEndLineCap);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnEndLineCapElem = new cTreeNode(cTreeNode.strEndLineCapDefault, ObjectType.ELEM);
            tnEndLineCap.Nodes.Add(tnEndLineCapElem);
            tnEndLineCap.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>LineJoin</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle - Pen - LineJoin
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCirclePenLineJoinClick(object sender, EventArgs e)
        {
            // oberster Knoten = LineJoin
            cTreeNode tnLineJoin = new cTreeNode(cTreeNode.strLineJoin);
            SelectedNode.Nodes.Add(tnLineJoin);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnLineJoinElem = new cTreeNode(cTreeNode.strLineJoinDefault, ObjectType.ELEM);
            tnLineJoin.Nodes.Add(tnLineJoinElem);
            tnLineJoin.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>MiterLimit</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle - Pen - MiterLimit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCirclePenMiterLimitClick(object sender, EventArgs e)
        {
            // oberster Knoten = MiterLimit
            cTreeNode tnMiterLimit = new cTreeNode(cTreeNode.strMiterLimit);
            SelectedNode.Nodes.Add(tnMiterLimit);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnMiterLimitElem = new cTreeNode(cTreeNode.strMiterLimitDefault, ObjectType.ELEM);
            tnMiterLimit.Nodes.Add(tnMiterLimitElem);
            tnMiterLimit.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Thickness</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Circle - Pen - Thickness
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCirclePenThicknessClick(object sender, EventArgs e)
        {
            // oberster Knoten = Thickness
            cTreeNode tnThickness = new cTreeNode(cTreeNode.strThickness);
            SelectedNode.Nodes.Add(tnThickness);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnThicknessElem = new cTreeNode(cTreeNode.strThicknessDefault, ObjectType.ELEM);
            tnThickness.Nodes.Add(tnThicknessElem);
            tnThickness.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Circle Fill Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Fill</code> inklusive Subknoten hinzu
        /// Menu Insert - Circle - Fill - Foreground
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCircleFillForegroundClick(object sender, EventArgs e)
        {
            // oberster Knoten = Foreground
            cTreeNode tnForeground = new cTreeNode(cTreeNode.strForeGround);
            SelectedNode.Nodes.Add(tnForeground);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnForegroundElem = new cTreeNode(cTreeNode.strFillForeGroundDefault, ObjectType.ELEM);
            tnForeground.Nodes.Add(tnForegroundElem);
            tnForeground.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Fill</code> inklusive Subknoten hinzu
        /// Menu Insert - Circle - Fill - Background
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCircleFillBackgroundClick(object sender, EventArgs e)
        {
            // oberster Knoten = Background
            cTreeNode tnBackground = new cTreeNode(cTreeNode.strBackGround);
            SelectedNode.Nodes.Add(tnBackground);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnBackgroundElem = new cTreeNode(cTreeNode.strFillBackGroundDefault, ObjectType.ELEM);
            tnBackground.Nodes.Add(tnBackgroundElem);
            tnBackground.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Fill</code> inklusive Subknoten hinzu
        /// Menu Insert - Circle - Fill - FillStyle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertCircleFillFillstyleClick(object sender, EventArgs e)
        {
            // oberster Knoten = FillStyle
            cTreeNode tnFillStyle = new cTreeNode(cTreeNode.strFillStyle);
            SelectedNode.Nodes.Add(tnFillStyle);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnFillStyleElem = new cTreeNode(cTreeNode.strFillStyleDefault, ObjectType.ELEM);
            tnFillStyle.Nodes.Add(tnFillStyleElem);
            tnFillStyle.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Image Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Image</code> inklusive seinem Subknoten <code>Picture</code> hinzu
        /// Menu Insert - Image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertImageClick(object sender, EventArgs e)
        {
            // oberster Knoten = Image
            cTreeNode tnImage = new cTreeNode(cTreeNode.strImage);
            SelectedNode.Nodes.Add(tnImage);
            SelectedNode.Expand();

            // nachfolgender Image-Knoten <code>Left</code> inklusive Subknoten
            SelectedNode = tnImage;
            cTreeView_InsertImageLeftClick(sender, e);

            // nachfolgender Image-Knoten <code>Top</code> inklusive Subknoten
            cTreeView_InsertImageTopClick(sender, e);

            // nachfolgender Image-Knoten <code>Picture</code> inklusive Subknoten
            cTreeView_InsertImagePictureClick(sender, e);

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Image Location Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Left</code> inklusive seinem Subknoten <code>LeftDefault</code> hinzu
        /// Menu Insert - Image - Location - Left
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertImageLeftClick(object sender, EventArgs e)
        {
            // oberster Knoten = Left
            cTreeNode tnLeft = new cTreeNode(cTreeNode.strLeft);
            SelectedNode.Nodes.Add(tnLeft);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnLeftElem = new cTreeNode(cTreeNode.strLeftDefault, ObjectType.ELEM);
            tnLeft.Nodes.Add(tnLeftElem);
            tnLeft.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Top</code> inklusive seinem Subknoten <code>TopDefault</code> hinzu
        /// Menu Insert - Image - Location - Top
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertImageTopClick(object sender, EventArgs e)
        {
            // oberster Knoten = Top
            cTreeNode tnTop = new cTreeNode(cTreeNode.strTop);
            SelectedNode.Nodes.Add(tnTop);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnTopElem = new cTreeNode(cTreeNode.strTopDefault, ObjectType.ELEM);
            tnTop.Nodes.Add(tnTopElem);
            tnTop.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Right</code> inklusive seinem Subknoten <code>RightDefault</code> hinzu
        /// Menu Insert - Image - Location - Right
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertImageRightClick(object sender, EventArgs e)
        {
            // oberster Knoten = Right
            cTreeNode tnRight = new cTreeNode(cTreeNode.strRight);
            SelectedNode.Nodes.Add(tnRight);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnRightElem = new cTreeNode(cTreeNode.strRightDefault, ObjectType.ELEM);
            tnRight.Nodes.Add(tnRightElem);
            tnRight.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Bottom</code> inklusive seinem Subknoten <code>BottomDefault</code> hinzu
        /// Menu Insert - Image - Location - Bottom
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertImageBottomClick(object sender, EventArgs e)
        {
            // oberster Knoten = Bottom
            cTreeNode tnBottom = new cTreeNode(cTreeNode.strBottom);
            SelectedNode.Nodes.Add(tnBottom);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnBottomElem = new cTreeNode(cTreeNode.strBottomDefault, ObjectType.ELEM);
            tnBottom.Nodes.Add(tnBottomElem);
            tnBottom.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Image Picture Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Picture</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Image - Picture
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertImagePictureClick(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            DialogResult drRes = this.cTreeView_SelectImagePicture(ofd);

			// On cancel, no Picture node is added.
			if (drRes == DialogResult.OK) // Test result.
			{
                m_cMdiChild1.ReadFilterIndex = ofd.FilterIndex;
                // oberster Knoten = Picture
                cTreeNode tnPicture = new cTreeNode(cTreeNode.strPicture);
                SelectedNode.Nodes.Add(tnPicture);
                SelectedNode.Expand();

                string strRelative = ReduceToRelativeFilename(m_cMdiChild1.ImgFile, ofd.FileName);

                // unter dem folgenden Knoten ist sein Parameter
                cTreeNode tnPictureElem = new cTreeNode(strRelative, ObjectType.ELEM);
                tnPicture.Nodes.Add(tnPictureElem);
                tnPicture.Expand();

                DscContentsChanged = true;
            }
        }

        /// <summary>
        /// Sets up the shared image-file dialog and shows it. Its filter is the library's image
        /// filter pairs, followed by one combined entry for all of their patterns, followed by an
        /// "all files" entry.
        /// </summary>
        private DialogResult cTreeView_SelectImagePicture(OpenFileDialog ofd)
        {
            ofd.Filter = GdiPlusLib.Gdip.imgExtensionsOpen;
            string[] strFilterParts;
            // A filter string is made of "description|pattern" pairs, so the patterns are the
            // odd-indexed entries. For example, "PNG|*.png|JPEG|*.jpg" gives "*.png;*.jpg;".
            strFilterParts = ofd.Filter.Split('|');
            int i;
            string strFilterSpec = "";
            for (i = 0; i < strFilterParts.Length; i=i+2)
            {
                strFilterSpec += strFilterParts[i + 1] + ";";
            }
            // The combined entry is added after the library's own entries, so the library's
            // indexes stay the same.
            ofd.Filter += Resourcen.strFileDialogFilterImage + strFilterSpec + Resourcen.strFileDialogFilterAll;
            ofd.FilterIndex = m_cMdiChild1.ReadFilterIndex;
            strFilterParts = ofd.Filter.Split('|');
            // FilterIndex is 1-based and counts pairs. A remembered index beyond the number of
            // pairs is clamped to the last pair; with 6 entries (3 pairs), an index of 5 becomes
            // 3.
            if (ofd.FilterIndex * 2 > strFilterParts.Length)
            {
                ofd.FilterIndex = strFilterParts.Length / 2;
            }
            return ofd.ShowDialog();
        }
        #endregion

        #region TreeView Menu Insert Text Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Text</code> mit einem nachfolgender Subknoten hinzu
        /// Menu Insert - Text
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertTextClick(object sender, EventArgs e)
        {
            // oberster Knoten = Text
            cTreeNode tnText = new cTreeNode(cTreeNode.strText);
            SelectedNode.Nodes.Add(tnText);
            SelectedNode.Expand();

            // nachfolgender Text-Knoten <code>Left</code> mit seinem Subknoten
            SelectedNode = tnText;
            cTreeView_InsertTextLeftClick(sender, e);

            // nachfolgender Text-Knoten <code>Top</code> mit seinem Subknoten
            cTreeView_InsertTextTopClick(sender, e);

            // nachfolgender Text-Knoten <code>Description</code> mit seinem Subknoten
            cTreeView_InsertTextDescriptionClick(sender, e);

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Text Location Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Left</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Text - Left
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertTextLeftClick(object sender, EventArgs e)
        {
            // oberster Knoten = Left
            cTreeNode tnLeft = new cTreeNode(cTreeNode.strLeft);
            SelectedNode.Nodes.Add(tnLeft);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnLeftElem = new cTreeNode(cTreeNode.strLeftDefault, ObjectType.ELEM);
            tnLeft.Nodes.Add(tnLeftElem);
            tnLeft.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Top</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Text - Top
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertTextTopClick(object sender, EventArgs e)
        {
            // oberster Knoten = Top
            cTreeNode tnTop = new cTreeNode(cTreeNode.strTop);
            SelectedNode.Nodes.Add(tnTop);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnTopElem = new cTreeNode(cTreeNode.strTopDefault, ObjectType.ELEM);
            tnTop.Nodes.Add(tnTopElem);
            tnTop.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Right</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Text - Right
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertTextRightClick(object sender, EventArgs e)
        {
            // oberster Knoten = Right
            cTreeNode tnRight = new cTreeNode(cTreeNode.strRight);
            SelectedNode.Nodes.Add(tnRight);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnRightElem = new cTreeNode(cTreeNode.strRightDefault, ObjectType.ELEM);
            tnRight.Nodes.Add(tnRightElem);
            tnRight.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Bottom</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Text - Bottom
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertTextBottomClick(object sender, EventArgs e)
        {
            // oberster Knoten = Bottom
            cTreeNode tnBottom = new cTreeNode(cTreeNode.strBottom);
            SelectedNode.Nodes.Add(tnBottom);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnBottomElem = new cTreeNode(cTreeNode.strBottomDefault, ObjectType.ELEM);
            tnBottom.Nodes.Add(tnBottomElem);
            tnBottom.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Text Color Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Color</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Text - Color
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertTextColorClick(object sender, EventArgs e)
        {
            // oberster Knoten = Color
            cTreeNode tnColor = new cTreeNode(cTreeNode.strColor);
            SelectedNode.Nodes.Add(tnColor);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnColorElem = new cTreeNode(cTreeNode.strColorDefault, ObjectType.ELEM);
            tnColor.Nodes.Add(tnColorElem);
            tnColor.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Text Font Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Font</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Text - Font
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertTextFontClick(object sender, EventArgs e)
        {
            // oberster Knoten = Font
            cTreeNode tnFont = new cTreeNode(cTreeNode.strFont);
            SelectedNode.Nodes.Add(tnFont);
            SelectedNode.Expand();

            // nachfolgender Knoten = Name
            SelectedNode = tnFont;
            cTreeView_InsertTextFontNameClick(sender, e);

            // nachfolgender Knoten = Size
            cTreeView_InsertTextFontSizeClick(sender, e);

            // nachfolgender Knoten = Style
            cTreeView_InsertTextFontStyleClick(sender, e);

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Font</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Text - Font - Font
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertTextFontNameClick(object sender, EventArgs e)
        {
            // oberster Knoten = Font
            cTreeNode tnFontName = new cTreeNode(cTreeNode.strFontName);
            SelectedNode.Nodes.Add(tnFontName);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnFontNameElem = new cTreeNode(cTreeNode.strFontNameDefault, ObjectType.ELEM);
            tnFontName.Nodes.Add(tnFontNameElem);
            tnFontName.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Font</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Text - Font - Size
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cTreeView_InsertTextFontSizeClick(object sender, EventArgs e)
        {
            // oberster Knoten = Font
            cTreeNode tnFontSize = new cTreeNode(cTreeNode.strFontSize);
            SelectedNode.Nodes.Add(tnFontSize);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnFontSizeElem = new cTreeNode(cTreeNode.strFontSizeDefault, ObjectType.ELEM);
            tnFontSize.Nodes.Add(tnFontSizeElem);
            tnFontSize.Expand();

            DscContentsChanged = true;
        }

        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Font</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Text - Font - Style
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertTextFontStyleClick(object sender, EventArgs e)
        {
            // oberster Knoten = Font
            cTreeNode tnFontStyle = new cTreeNode(cTreeNode.strFontStyle);
            SelectedNode.Nodes.Add(tnFontStyle);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein Parameter
            cTreeNode tnFontStyleElem = new cTreeNode(cTreeNode.strFontStyleDefault, ObjectType.ELEM);
            tnFontStyle.Nodes.Add(tnFontStyleElem);
            tnFontStyle.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Text Description Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt neuen Knoten <code>Description</code> inklusive seinem Subknoten hinzu
        /// Menu Insert - Text - Description
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_InsertTextDescriptionClick(object sender, EventArgs e)
        {
            // oberster Knoten = Description
            cTreeNode tnDescription = new cTreeNode(cTreeNode.strDescription);
            SelectedNode.Nodes.Add(tnDescription);
            SelectedNode.Expand();

            // unter dem folgenden Knoten ist sein eigentlicher Text
            cTreeNode tnDescriptionElem = new cTreeNode(cTreeNode.strDescription, ObjectType.ELEM);
            tnDescription.Nodes.Add(tnDescriptionElem);
            tnDescription.Expand();

            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Measurement Unit Pixels Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt macht knoten Inhalt Measurement Unit Pixels 
        /// Menu Insert - Measurement Unit - Pixels
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_ChangeToPixelClick(object sender, EventArgs e)
        {
            // Pixel anzeigen
            SelectedNode.Text = cTreeView_ChangeMeasurementUnit(SelectedNode.Text, strSplitU[0]);
            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Measurement Unit Centimetres Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt macht knoten Inhalt Measurement Unit Centimetres 
        /// Menu Insert - Measurement Unit - Centimetres
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_ChangeToCentimetresClick(object sender, EventArgs e)
        {
            // Zentimeter anzeigen
            SelectedNode.Text = cTreeView_ChangeMeasurementUnit(SelectedNode.Text, strSplitU[1]);
            DscContentsChanged = true;
        }
        #endregion

        #region TreeView Menu Insert Measurement Unit Inches Event
        /// <summary>
        /// TreeView Context Menu Event Method
        /// Fügt macht knoten Inhalt Measurement Unit Inches 
        /// Menu Insert - Measurement Unit - Inches
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_ChangeToInchesClick(object sender, EventArgs e)
        {
            // Zoll anzeigen
            SelectedNode.Text = cTreeView_ChangeMeasurementUnit(SelectedNode.Text, strSplitU[2]);
            DscContentsChanged = true;
        }

        internal string cTreeView_ChangeMeasurementUnit(string strUnits, string strToUnit, params Keys[] keyCode)
        {
            // strElemU keeps the number, because the units are removed; strElemN keeps the unit,
            // because the digits and signs are removed. For "12.5cm" these are ["12.5"] and
            // ["cm"].
            string[] strElemU = strUnits.Split(strSplitU, StringSplitOptions.RemoveEmptyEntries);
            string[] strElemN = strUnits.Split(strSplitN, StringSplitOptions.RemoveEmptyEntries);
            string strFromUnit;
            // No unit suffix, or "px", means pixels.
            if (strElemN.Length == 0 || strElemN[0] == strSplitU[0])
            {
                strElemN = new string[] { strSplitU[0] };
            }
            strFromUnit = strElemN[0];
            if (keyCode.Length == 1 && keyCode[0] == Keys.Add)
            {
                if (strFromUnit == strSplitU[0]) strToUnit = strSplitU[1];
                else if (strFromUnit == strSplitU[1]) strToUnit = strSplitU[2];
                else if (strFromUnit == strSplitU[2]) strToUnit = strSplitU[0];
            }
            else if (keyCode.Length == 1 && keyCode[0] == Keys.Subtract)
            {
                if (strFromUnit == strSplitU[0]) strToUnit = strSplitU[2];
                else if (strFromUnit == strSplitU[1]) strToUnit = strSplitU[0];
                else if (strFromUnit == strSplitU[2]) strToUnit = strSplitU[1];
            }
            // Example at 300 dpi: 2.54cm becomes (2.54 / 2.54) * 300 = 300 px, and 300 px becomes
            // 300 / 300 = 1 inch. Only the X resolution is used, for vertical values too.
            double dValue = Convert.ToDouble(strElemU[0]);
            // source unit to pixels
            if (strFromUnit == strSplitU[2]) dValue = dValue * ImgXRes;
            else if (strFromUnit == strSplitU[1]) dValue = (dValue / dInchInCm) * ImgXRes;
            // pixels to target unit
            if (strToUnit == strSplitU[2]) dValue = (dValue / ImgXRes);
            else if (strToUnit == strSplitU[1]) dValue = (dValue * dInchInCm / ImgXRes);
            // Output precision depends on the unit: pixels are whole numbers ("300px"),
            // centimetres have 4 decimals ("2.5400cm") and inches have 2 ("1.00in").
            if (strToUnit == strSplitU[0]) return Math.Round(dValue, 0).ToString("F0") + strToUnit;
            // Centimetres with more divisions
            if (strToUnit == strSplitU[1]) return Math.Round(dValue, 4).ToString("F4") + strToUnit;
            return Math.Round(dValue, 4).ToString("F2") + strToUnit;
        }
        #endregion

        /// <summary>
        /// TreeView Event Method
        /// Reagiert auf den Doppelklick der linken Maustaste, es erscheint das passende Eingabe-Steuerelement
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Chooses the editor from the type of the parent node, because the value (ELEM) nodes
            // all look the same and the parent describes what they hold. Top-level nodes (root,
            // DTD) have no parent and no editor.
            SelectedNode = (cTreeNode)e.Node;

            if (e.Button == MouseButtons.Left && e.Node.Parent != null)
            {
                // Eingabe mit Masseinheit --> DomainUpDown 
                if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.UPDOWN)
                {
                    cTreeView_NodeMouseEdit_DomainUpDown((cTreeNode)e.Node);
                }
                // Datumseingabe (DateTime) --> DateTimePicker 
                else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.DATE)
                {
                    cTreeView_NodeMouseEdit_Date((cTreeNode)e.Node);
                }
                // Farbauswahl --> ColorDialog 
                else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.COLOR)
                {
                    cTreeView_NodeMouseEdit_Color((cTreeNode)e.Node);
                }
                else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.DASHCAP)
                {
                    cTreeView_NodeMouseEdit_ListBoxSingle((cTreeNode)e.Node, ((cTreeNode)e.Node.Parent).ObjectType);
                }
                else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.DASHSTYLE)
                {
                    cTreeView_NodeMouseEdit_ListBoxSingle((cTreeNode)e.Node, ((cTreeNode)e.Node.Parent).ObjectType);
                }
                else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.STARTLINECAP)
                {
                    cTreeView_NodeMouseEdit_ListBoxSingle((cTreeNode)e.Node, ((cTreeNode)e.Node.Parent).ObjectType);
                }
                else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.ENDLINECAP)
                {
                    cTreeView_NodeMouseEdit_ListBoxSingle((cTreeNode)e.Node, ((cTreeNode)e.Node.Parent).ObjectType);
                }
                else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.LINEJOIN)
                {
                    cTreeView_NodeMouseEdit_ListBoxSingle((cTreeNode)e.Node, ((cTreeNode)e.Node.Parent).ObjectType);
                }
                else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.FILLSTYLE)
                {
                    cTreeView_NodeMouseEdit_ListBoxSingle((cTreeNode)e.Node, ((cTreeNode)e.Node.Parent).ObjectType);
                }
                else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.DESC)
                {
                    // Texteingabe --> TextBox 
                    cTreeView_NodeMouseEdit_Text((cTreeNode)e.Node);
                }
                else
                {
                    // Here the node itself is tested, not its parent: a double click on the Font
                    // node opens the font dialog for all three font values.
                    if (((cTreeNode)SelectedNode).ObjectType == ObjectType.FONT)
                    {
                        // Schriftart-Eingabe FontDialog
                        cTreeView_NodeMouseEdit_Font((cTreeNode)e.Node);
                    }
                    else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.NAME)
                    {
                        cTreeView_NodeMouseEdit_ListBoxSingle((cTreeNode)e.Node, ((cTreeNode)e.Node.Parent).ObjectType);
                    }
                    else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.STYLE)
                    {
                        cTreeView_NodeMouseEdit_ListBoxMultiple((cTreeNode)e.Node, ((cTreeNode)e.Node.Parent).ObjectType);
                    }
                    else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.SIZE)
                    {
                        cTreeView_NodeMouseEdit_NumericUpDown((cTreeNode)e.Node);
                    }
                    else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.PICTURE)
                    {
                        // Dateiauswahl TextBox/OpenFileDialog
                        cTreeView_NodeMouseEdit_Picture((cTreeNode)e.Node);
                    }
                    else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.PREVIEW)
                    {
                        // Double-Click im Kontext
                        cTreeView_NodeMouseEdit_ListBoxSingle((cTreeNode)e.Node, ((cTreeNode)e.Node.Parent).ObjectType);
                    }
                    else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.ZOOM)
                    {
                        // Double-Click im Kontext
                        cTreeView_NodeMouseEdit_ListBoxSingle((cTreeNode)e.Node, ((cTreeNode)e.Node.Parent).ObjectType);
                    }
                    else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.POSITION)
                    {
                        // Double-Click im Kontext
                        cTreeView_NodeMouseEdit_ListBoxSingle((cTreeNode)e.Node, ((cTreeNode)e.Node.Parent).ObjectType);
                    }
                    else if (((cTreeNode)e.Node.Parent).ObjectType == ObjectType.FILE)
                    {
                        // Dateiauswahl TextBox/OpenFileDialog
                        cTreeView_NodeMouseEdit_Picture((cTreeNode)e.Node);
                    }
                    else
                    {
                        // Anything not matched above is edited as plain text.
                        cTreeView_NodeMouseEdit_Text((cTreeNode)e.Node);
                    }
                }
            }
        }
        #endregion cTreeView NumericUpDown Btn Event

        #region cTreeView Edit TreeNode
        #region cTreeView DomainUpDown
        /// <summary>
        /// TreeView Mouse Double-Click Eventhandler Method
        /// Einblenden von DomainUpDown für Knoten mit Masseinheit 
        /// </summary>
        /// <param name="tnNode"></param>
        /// 
        private void cTreeView_NodeMouseEdit_DomainUpDown(cTreeNode tnNode)
        {
            if (tnNode.IsEditable)
            {
                // Textbox vorbelegen
                m_TextBeforeEdit_DomainUpDown = tnNode.Text;                 // alter Knotenwert merken

                // Ort bestimmen
                Point pDomainUpDown = new Point(tnNode.Bounds.X, tnNode.Bounds.Y);
                m_DomainUpDown.Location = pDomainUpDown;                            // nun wichtig, daß in Ordnung ist

                // Wert bestimmen
                m_DomainUpDown.Text = "";                                    // leeren
                // Spaces are removed so the number and unit split cleanly. This changes the node
                // text even if the edit is cancelled.
                tnNode.Text = tnNode.Text.Replace(" ", "");
                // Fills the list with [value + step, value, value - step]. Index 1, the middle
                // item, is the current value.
                m_DomainUpDown_ChangeItemsSelection(tnNode.Text);
                m_DomainUpDown.SelectedIndex = 1;
                // The handler is attached on every edit start and is not detached when the edit
                // ends.
                m_DomainUpDown.SelectedItemChanged += new EventHandler(this.m_DomainUpDown_SelectedItemChanged);


                // einblenden
                m_DomainUpDown.Visible = true;
                m_DomainUpDown.BringToFront();
                m_DomainUpDown.Focus();
            }
        }
        /// <summary>
        /// TreeView DomainUpDown Event-Handler
        /// Speichern des eingegebenen Werts im tn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_DomainUpDown_Leave(object sender, EventArgs e)
        {
            // Commits the shown value when focus moves away. An editor that Enter or Escape has
            // already closed is not committed again: under Mono it keeps the focus while hidden,
            // and its text then holds the Enter as a character.
            if (!m_DomainUpDown.Visible) return;
            SelectedNode.Text = Convert.ToString(m_DomainUpDown.Text);   // Wert in tn übertragen
            m_DomainUpDown.Visible = false;
            if (SelectedNode.Text != m_TextBeforeEdit_DomainUpDown)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }

        //
        // Mit UpDown Pfeiltasten kann man Wert ändern. TextBox abgrenzen!
        //
        /// <summary>
        /// TreeView DomainUp/Down-Control Event-Handler 
        /// überwacht Tastatur, speichert erlaubte im KnotenText
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_DomainUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter commits and hides the editor; Escape hides it and restores the original text.
            // Any other key falls through to the change check.
            if (e.KeyChar == '\r')
            {
                SelectedNode.Text = Convert.ToString(m_DomainUpDown.Text);   // Wert in tn übertragen
                m_DomainUpDown.Visible = false;
                DscContentsChanged = true;
            }
            else if (e.KeyChar == (char)Keys.Escape)
            {
                m_DomainUpDown.Visible = false;
                SelectedNode.Text = m_TextBeforeEdit_DomainUpDown;                // restore old value
            }
            if (SelectedNode.Text != m_TextBeforeEdit_DomainUpDown)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }

        /// <summary>
        /// Sets the step power from the digit under the mouse. The loop measures growing prefixes
        /// until one is wider than the click X. The last two characters are left out as the unit. p
        /// counts the decimal separator still to the right of the click: 1 before it, 0 once it has
        /// been passed or in a value without one.
        /// </summary>
        private void m_DomainUpDown_MouseClick(object sender, MouseEventArgs e)
        {
            int i = 0;
            int l = m_DomainUpDown.Text.Length - 2;
            Graphics g = m_DomainUpDown.CreateGraphics();
            string decimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            int p = m_DomainUpDown.Text.Contains(decimalSeparator) ? 1 : 0;
            for (i = 0; i < l; i++)
            {
                if (m_DomainUpDown.Text.Substring(i,1) == decimalSeparator)
                {
                    p = 0;
                }
                if (g.MeasureString(m_DomainUpDown.Text.Substring(0, (i + 1)), m_DomainUpDown.Font).Width > e.X)
                {
                    break;
                }
            }
            g.Dispose();
            // Example, "123px": a click on "1" stops at i = 0, which gives 3 - 0 - 0 - 1 = 2 and a
            // power of 100. A click on "3" gives 0, so the power is 1.
            i = (l - i) - p - 1;
            if (i < 0)
            {
                i = 0;
            }
            // Only takes effect when the item list is next rebuilt, that is, when the user steps
            // to an end item.
            m_TextBeforeEdit_DomainUpDownIncrementPower = (int)(Math.Pow(10.0, (double)i));
        }

        /// <summary>
        /// Only three items exist at a time. Stepping onto the first or last item rebuilds the list
        /// around that value and moves back to the middle item. This lets the value go up or down
        /// without limit.
        /// </summary>
        private void m_DomainUpDown_SelectedItemChanged(object sender, EventArgs e)
        {
            if (m_DomainUpDown.SelectedIndex == -1)
            {
                return;
            }
            if (m_DomainUpDown.SelectedIndex == 0)
            {
                // The handler is detached while the list is rebuilt, because Items.Clear and the
                // new SelectedIndex would otherwise call it again recursively.
                m_DomainUpDown.SelectedItemChanged -= new EventHandler(this.m_DomainUpDown_SelectedItemChanged);
                m_DomainUpDown_ChangeItemsSelection((string)m_DomainUpDown.SelectedItem);
                m_DomainUpDown.SelectedIndex = 1;
                m_DomainUpDown.SelectedItemChanged += new EventHandler(this.m_DomainUpDown_SelectedItemChanged);
            }
            else if (m_DomainUpDown.SelectedIndex == (m_DomainUpDown.Items.Count - 1))
            {
                m_DomainUpDown.SelectedItemChanged -= new EventHandler(this.m_DomainUpDown_SelectedItemChanged);
                m_DomainUpDown_ChangeItemsSelection((string)m_DomainUpDown.SelectedItem);
                m_DomainUpDown.SelectedIndex = m_DomainUpDown.Items.Count - 2;
                m_DomainUpDown.SelectedItemChanged += new EventHandler(this.m_DomainUpDown_SelectedItemChanged);
            }
            // Every step writes the value into the node at once, so the drawing follows while the
            // user is stepping.
            if ((string)m_DomainUpDown.SelectedItem != m_TextBeforeEdit_DomainUpDown)
            {
                SelectedNode.Text = (string)m_DomainUpDown.SelectedItem;   // Wert in tn übertragen
                DscContentsChanged = true;
            }
        }

        /// <summary>
        /// Builds the three-item list for a value with a unit. The same number/unit split is used
        /// as in the conversion. Pixels step by 1, centimetres and inches by 0.01, each times the
        /// click power.
        /// </summary>
        private void m_DomainUpDown_ChangeItemsSelection(string strSelected)
        {
            // Knotentext in Elemente unterteilen
            string[] strElemU = strSelected.Split(strSplitU, StringSplitOptions.RemoveEmptyEntries);
            string[] strElemN = strSelected.Split(strSplitN, StringSplitOptions.RemoveEmptyEntries);
            string strValue1 = "";
            string strValue2 = "";
            string strValue3 = "";
            if (strElemN.Length != 0)
            {
                bool bFound = false;
                foreach (string ielemU in strSplitU)
                {
                    if (ielemU == strElemN[0])
                    {
                        bFound = true;
                        break;
                    }
                }
                // The first split result is not one of the unit suffixes. The text is split again
                // on that result so that strElemU holds the numeric part.
                if (!bFound)
                {
                    strElemU = strSelected.Split(strElemN, StringSplitOptions.RemoveEmptyEntries);
                }
            }
            // A value that cannot be converted is reported, as the drawing reports it, and the
            // list holds empty items, as it does for a value with no unit.
            try
            {
                if (strElemN.Length == 0 || strElemN[0] == strSplitU[0])
                {
                    strElemN = new string[] { strSplitU[0] };
                    m_TextBeforeEdit_DomainUpDownIncrement = 1.0;
                    double dValueInit = Convert.ToDouble(strElemU[0]);
                    double dValue1 = Convert.ToDouble(strElemU[0]) + m_TextBeforeEdit_DomainUpDownIncrement * m_TextBeforeEdit_DomainUpDownIncrementPower;
                    double dValue2 = Convert.ToDouble(strElemU[0]) - m_TextBeforeEdit_DomainUpDownIncrement * m_TextBeforeEdit_DomainUpDownIncrementPower;
                    // Formatting matches the conversion: pixels "F0", centimetres "F4", inches "F2".
                    // For example, "10px" with power 1 gives the items "11px", "10px", "9px".
                    strValue1 = Math.Round(dValueInit, 0).ToString("F0") + strElemN[0];
                    strValue2 = Math.Round(dValue1, 0).ToString("F0") + strElemN[0];
                    strValue3 = Math.Round(dValue2, 0).ToString("F0") + strElemN[0];
                }
                else if (strElemN[0] == strSplitU[1])
                {
                    m_TextBeforeEdit_DomainUpDownIncrement = 0.01;
                    double dValueInit = Convert.ToDouble(strElemU[0]);
                    double dValue1 = Convert.ToDouble(strElemU[0]) + m_TextBeforeEdit_DomainUpDownIncrement * m_TextBeforeEdit_DomainUpDownIncrementPower;
                    double dValue2 = Convert.ToDouble(strElemU[0]) - m_TextBeforeEdit_DomainUpDownIncrement * m_TextBeforeEdit_DomainUpDownIncrementPower;
                    strValue1 = Math.Round(dValueInit, 4).ToString("F4") + strElemN[0];
                    strValue2 = Math.Round(dValue1, 4).ToString("F4") + strElemN[0];
                    strValue3 = Math.Round(dValue2, 4).ToString("F4") + strElemN[0];
                }
                else if (strElemN[0] == strSplitU[2])
                {
                    m_TextBeforeEdit_DomainUpDownIncrement = 0.01;
                    double dValueInit = Convert.ToDouble(strElemU[0]);
                    double dValue1 = Convert.ToDouble(strElemU[0]) + m_TextBeforeEdit_DomainUpDownIncrement * m_TextBeforeEdit_DomainUpDownIncrementPower;
                    double dValue2 = Convert.ToDouble(strElemU[0]) - m_TextBeforeEdit_DomainUpDownIncrement * m_TextBeforeEdit_DomainUpDownIncrementPower;
                    strValue1 = Math.Round(dValueInit, 4).ToString("F2") + strElemN[0];
                    strValue2 = Math.Round(dValue1, 4).ToString("F2") + strElemN[0];
                    strValue3 = Math.Round(dValue2, 4).ToString("F2") + strElemN[0];
                }
            }
            catch (Exception ex)
            {
                FireMessage(this, ex.Message, true, -1);
            }
            ArrayList als = new ArrayList();
            als.Add(strValue2);
            als.Add(strValue1);
            als.Add(strValue3);
            m_DomainUpDown.Items.Clear();
            m_DomainUpDown.Items.AddRange(als.ToArray());
        }
        #endregion cTreeView DomainUpDown
        #region cTreeView NumericUpDown

        /// <summary>
        /// TreeView Mouse Double-Click Eventhandler Method
        /// Einblenden von NumericUpDown für Schriftgrösse-Knoten 
        /// </summary>
        /// <param name="tnNode"></param>
        /// 
        private void cTreeView_NodeMouseEdit_NumericUpDown(cTreeNode tnNode)
        {
            if (tnNode.IsEditable)
            {
                // Textbox vorbelegen
                m_TextBeforeEdit_NumericUpDown = tnNode.Text;                 // alter Knotenwert merken

                // Ort bestimmen
                Point pNumericUpDown = new Point(tnNode.Bounds.X, tnNode.Bounds.Y);
                m_NumericUpDown.Location = pNumericUpDown;                            // nun wichtig, daß in Ordnung ist

                // Wert bestimmen
                m_NumericUpDown.Minimum = Int32.MinValue;
                m_NumericUpDown.Maximum = Int32.MaxValue;
                // Throws if the node text is not a number in the current culture.
                m_NumericUpDown.Value = Convert.ToDecimal(tnNode.Text);               // aktuellen Knotenwert einstellen als Textbox vorbelegen

                // einblenden
                m_NumericUpDown.Visible = true;
                m_NumericUpDown.BringToFront();
                m_NumericUpDown.Focus();
            }
        }
        /// <summary>
        /// TreeView NumericUpDown Event-Handler
        /// Speichern des eingegebenen Werts im tn
        /// </summary>
        /// 
        private void m_NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Writes to the node on every value change, so the drawing follows live.
            SelectedNode.Text = Convert.ToString(m_NumericUpDown.Value);   // Wert in tn übertragen
            if (SelectedNode.Text != m_TextBeforeEdit_NumericUpDown)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        /// <summary>
        /// TreeView NumericUpDown Event-Handler
        /// Speichern des eingegebenen Werts im tn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_NumericUpDown_Leave(object sender, EventArgs e)
        {
            SelectedNode.Text = Convert.ToString(m_NumericUpDown.Value);   // Wert in tn übertragen
            m_NumericUpDown.Visible = false;
            if (SelectedNode.Text != m_TextBeforeEdit_NumericUpDown)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        /// <summary>
        /// TreeView NumericUpDown-Control Event-Handler 
        /// überwacht Tastatur, speichert erlaubte im KnotenText
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_NumericUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter commits and hides the editor; Escape hides it and restores the original text.
            if (e.KeyChar == '\r')
            {
                SelectedNode.Text = Convert.ToString(m_NumericUpDown.Value);   // Wert in tn übertragen
                m_NumericUpDown.Visible = false;
                DscContentsChanged = true;
            }
            else if (e.KeyChar == (char)Keys.Escape)
            {
                m_NumericUpDown.Visible = false;
                SelectedNode.Text = m_TextBeforeEdit_NumericUpDown;                // restore old value
            }
            if (SelectedNode.Text != m_TextBeforeEdit_NumericUpDown)                    // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        #endregion cTreeView NumericUpDown Btn
        #region cTreeView DateTimePicker

        /// <summary>
        /// TreeView Mouse Double-Click Eventhandler Method
        /// Einblenden von DateTimePicker für Datums-Knoten 
        /// </summary>
        /// <param name="tnNode"></param>
        /// 
        private void cTreeView_NodeMouseEdit_Date(cTreeNode tnNode)
        {
            if (tnNode.IsEditable)
            {
                this.m_TextBeforeEdit_DateTimePicker = tnNode.Text;                 // alter Knotenwert merken


                // Ort bestimmen
                Point pDateTimePicker = new Point(tnNode.Bounds.X, tnNode.Bounds.Y);
                this.m_DateTimePicker.Location = pDateTimePicker;                             // nun wichtig, daß in Ordnung ist

                // Größe bestimmen
                this.m_DateTimePicker.Width = (int)(tnNode.Bounds.Width * 1.33) + 16;         // das übergelaufene erlauben

                // GUI-Einstellung der Datumsliste
                this.m_DateTimePicker.Format = DateTimePickerFormat.Short;
                // Uses spin buttons instead of a drop-down calendar, so the control does not open
                // a popup that takes focus away.
                this.m_DateTimePicker.ShowUpDown = true;                                      // kein Kalenderformat

                // Wert bestimmen
                this.m_DateTimePicker.Value = Convert.ToDateTime(tnNode.Text);                // aktuellen Knotenwert einstellen als Textbox vorbelegen

                // einblenden
                this.m_DateTimePicker.Visible = true;
                this.m_DateTimePicker.BringToFront();
                this.m_DateTimePicker.Focus();
            }
        }

        /// <summary>
        /// TreeView DateTimePicker Event-Handler
        /// Speichern des eingegebenen Datums im tn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_DateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            // The date is written back with the current culture's default format, which can differ
            // from the format that was in the file.
            SelectedNode.Text = Convert.ToString(m_DateTimePicker.Value);   // Wert in tn übertragen
            if (SelectedNode.Text != m_TextBeforeEdit_DateTimePicker)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        /// <summary>
        /// TreeView DateTimePicker Event-Handler
        /// Speichern des eingegebenen Datums im tn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_DateTimePicker_Leave(object sender, EventArgs e)
        {
            SelectedNode.Text = Convert.ToString(m_DateTimePicker.Value);   // Wert in tn übertragen
            m_DateTimePicker.Visible = false;
            if (SelectedNode.Text != m_TextBeforeEdit_DateTimePicker)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }

        private void m_DateTimePicker_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter commits but leaves the picker visible; Leave hides it later.
            if (e.KeyChar == (char)Keys.Return)
            {
                SelectedNode.Text = Convert.ToString(m_DateTimePicker.Value);   // Wert in tn übertragen
                DscContentsChanged = true;
            }
            else if (e.KeyChar == (char)Keys.Escape)
            {
                m_DateTimePicker.Visible = false;
                SelectedNode.Text = m_TextBeforeEdit_DateTimePicker;                // restore old value
            }
            if (SelectedNode.Text != m_TextBeforeEdit_DateTimePicker)                    // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        #endregion cTreeView DateTimePicker Btn
        #region cTreeView TextBox
        /// <summary>
        /// TreeView Mouse Double-Click Eventhandler Method
        /// Einblenden von TextBox 
        /// </summary>
        /// <param name="tnNode"></param>
        /// 
        private void cTreeView_NodeMouseEdit_Text(cTreeNode tnNode)
        {
            if (tnNode.IsEditable)
            {
                // Textbox vorbelegen
                m_TextBeforeEdit_TextBox = tnNode.Text;                 // alter Knotenwert merken

                // Ort bestimmen
                Point pTextBox = new Point(tnNode.Bounds.X, tnNode.Bounds.Y);
                m_TextBox.Location = pTextBox;                            // nun wichtig, daß in Ordnung ist

                // Größe bestimmen
                m_TextBox.Width = Math.Min((int)(tnNode.Bounds.Width * 1.33), ClientSize.Width - pTextBox.X);   // das übergelaufene erlauben

                // Wert bestimmen
                m_TextBox.Text = tnNode.Text;              // aktuellen Knotenwert einstellen als Textbox vorbelegen

                // einblenden
                m_TextBox.Visible = true;
                m_TextBox.BringToFront();
                m_TextBox.Focus();
            }
        }
        /// <summary>
        /// TreeView TextBox Event-Handler
        /// Speichern der text im tn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_TextBox_TextChanged(object sender, EventArgs e)
        {
            // den eingegebenen Text im tn speichern
            SelectedNode.Text = m_TextBox.Text;          // Wert in tn übertragen
            if (SelectedNode.Text != m_TextBeforeEdit_TextBox)          // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        /// <summary>
        /// TreeView TextBox Event-Handler
        /// Speichern der eingegebenen text im tn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_TextBox_Leave(object sender, EventArgs e)
        {
            // den eingegebenen Text im tn speichern
            SelectedNode.Text = m_TextBox.Text;          // Wert in tn übertragen
            m_TextBox.Visible = false;
            if (SelectedNode.Text != m_TextBeforeEdit_TextBox)          // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        /// <summary>
        /// TreeView TextBox-Control Event-Handler 
        /// überwacht Tastatur, speichert erlaubte im KnotenText
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter commits and hides the box; Escape restores the original text. Other keys are
            // left to the TextBox.
            if (e.KeyChar == '\r' || e.KeyChar == (char)Keys.Escape)
            {
                if (e.KeyChar == '\r')
                {
                    SelectedNode.Text = m_TextBox.Text;          // Wert in tn übertragen
                    m_TextBox.Visible = false;
                    DscContentsChanged = true;
                }
                else
                {
                    m_TextBox.Visible = false;
                    SelectedNode.Text = m_TextBeforeEdit_TextBox;            // restore old value
                }
                if (SelectedNode.Text != m_TextBeforeEdit_TextBox)           // Änderungen records
                {
                    DscContentsChanged = true;
                }
            }
            return;
        }
        #endregion cTreeView TextBox
        #region cTreeView Color
        /// <summary>
        /// TreeView Mouse Double-Click Eventhandler Method
        /// Einblenden von ColorEditorDialog 
        /// </summary>
        /// <param name="tnNode"></param>
        /// 
        private void cTreeView_NodeMouseEdit_Color(cTreeNode tnNode)
        {
            if (tnNode.IsEditable)
            {
                // alten Wert merken
                m_TextBeforeEdit_Color = tnNode.Text;                 // alter Knotenwert merken

                // One colour dialog is created on first use and reused after that.
                if (m_ColorEditorDialog == null)
                {
                    m_ColorEditorDialog = new ColorEditorDialog(this);
                }
                // A new handler is added every time the editor is opened and is never removed, so
                // later colour changes call it more than once. Every call writes the same text.
                m_ColorEditorDialog.OnColorChanged += new ColorEditorDialog.ColorChanged(this.m_ColorEditorDialog_OnColorChanged);
                // The dialog starts at the colour of the node text: a name, or "#" and the ARGB hex
                // that the handler below writes.
                m_ColorEditorDialog.ColorSelected(this, tnNode.Text.StartsWith("#") ? Color.FromArgb(Convert.ToInt32(tnNode.Text.Substring(1), 16)) : Color.FromName(tnNode.Text));
                m_ColorEditorDialog.Show();
                m_ColorEditorDialog.BringToFront();
            }
        }

        private void m_ColorEditorDialog_OnColorChanged(object sender, Color cColor)
        {
            // Named colours are stored by name, for example "Red". Other colours are stored as "#"
            // plus their ARGB hex name, for example "#ff112233".
            if (cColor.IsKnownColor)
            {
                SelectedNode.Text = cColor.Name;
            }
            else
            {
                SelectedNode.Text = "#" + cColor.Name;
            }
            if (SelectedNode.Text != m_TextBeforeEdit_Color)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        #endregion cTreeView Color
        #region cTreeView Font
        /// <summary>
        /// TreeView Mouse Double-Click Eventhandler Method
        /// Einblenden von FontDialog 
        /// </summary>
        /// <param name="tnNode"></param>
        /// 
        private void cTreeView_NodeMouseEdit_Font(cTreeNode tnNode)
        {
            if (tnNode.IsEditable)
            {
                //
                // FontDialog handling
                //

                // Initialize the FontDialog to specify the fonts tnNode collection.
                FontDialog fd = new FontDialog();
                fd.AllowScriptChange = true;
                fd.AllowSimulations = true;
                fd.AllowVectorFonts = true;
                fd.AllowVerticalFonts = true;
                // Lists only fonts that have script information.
                fd.ScriptsOnly = true;
                fd.ShowApply = true;
                fd.ShowEffects = true;
                fd.FontMustExist = true;

                Font fzwt = null;
                cTreeNode tnParent = (cTreeNode)tnNode.Parent;
                TreeNodeCollection tctnFontInfo = tnParent.Nodes;

                // Builds the initial font from the sibling values. tctnFontInfo is the parent's
                // child list.
                fzwt = m_cMdiChild1.MdiChild1Panel2.MdiChild1Panel2_SelectFont(tctnFontInfo, 1);
                fd.Font = fzwt;
                DialogResult rF = fd.ShowDialog();

                // Update the font nodes if the user clicks OK.
                if (rF == DialogResult.OK)
                {
                    // Assumes the Font node has exactly the Name, Size and Style children in that
                    // order, as inserted by cTreeView_InsertTextFontClick. Their expanded state is
                    // read before they are replaced.
                    cTreeNode tnNameZwt      = (cTreeNode)tnNode.FirstNode;
                    cTreeNode tnSizeZwt      = (cTreeNode)tnNameZwt.NextNode;
                    cTreeNode tnStyleZwt     = (cTreeNode)tnSizeZwt.NextNode;
                    tnNode.Nodes.Clear();
                    cTreeNode tnName        = new cTreeNode(cTreeNode.strFontName);
                    cTreeNode tnNameElem    = new cTreeNode(fd.Font.Name, ObjectType.ELEM);
                    tnNode.Nodes.Add(tnName);
                    tnName.Nodes.Add(tnNameElem);
                    cTreeNode tnSize        = new cTreeNode(cTreeNode.strFontSize);
                    // The size is rounded to whole points and written with the invariant culture,
                    // so the value reads the same in every locale.
                    string strFontSize      = Convert.ToString(Math.Round(fd.Font.SizeInPoints), System.Globalization.NumberFormatInfo.InvariantInfo);
                    cTreeNode tnSizeElem    = new cTreeNode(strFontSize, ObjectType.ELEM);
                    tnNode.Nodes.Add(tnSize);
                    tnSize.Nodes.Add(tnSizeElem);
                    cTreeNode tnStyle       = new cTreeNode(cTreeNode.strFontStyle);
                    // FontStyle.ToString() gives flags such as "Bold, Italic". The multi-select
                    // editor compares by substring, so it can read this form back.
                    cTreeNode tnStyleElem   = new cTreeNode(fd.Font.Style.ToString(), ObjectType.ELEM);
                    tnNode.Nodes.Add(tnStyle);
                    tnStyle.Nodes.Add(tnStyleElem);
                    // The new nodes are expanded if the old ones were, so the view looks the same
                    // after the font change.
                    if (tnNameZwt.IsExpanded)                                   // Fontname
                    {
                        tnName.Expand();
                    }
                    if (tnSizeZwt.IsExpanded)                                  // Fontsize
                    {
                        tnSize.Expand();
                    }
                    if (tnStyleZwt.IsExpanded)                                 // Fontstyle
                    {
                        tnStyle.Expand();
                    }
                    DscContentsChanged = true;
                }
            }
        }
        #endregion cTreeView Font
        #region cTreeView ListBox Single
        /// <summary>
        /// TreeView Mouse Double-Click Eventhandler Method
        /// Einblenden von ListBox Radio Input 
        /// </summary>
        /// <param name="tnNode"></param>
        /// 
        private void cTreeView_NodeMouseEdit_ListBoxSingle(cTreeNode tnNode, ObjectType objType)
        {
            if (tnNode.IsEditable)
            {
                m_TextBeforeEdit_ListBoxSingle = tnNode.Text;

                // For a type that is not handled the list is empty, and the ListBox opens with no
                // items.
                string[] strNodes = new string[] { };

                // ListBox mit Werten füllen
                switch (objType)
                {
                    case ObjectType.DASHCAP:
                        strNodes = new string[] { cTreeNode.strDashCapFlat, cTreeNode.strDashCapRound, cTreeNode.strDashCapTriangle };
                        break;
                    case ObjectType.DASHSTYLE:
                        strNodes = new string[] { cTreeNode.strDashStyleDash, cTreeNode.strDashStyleDashDot, cTreeNode.strDashStyleDashDotDot, cTreeNode.strDashStyleDot, cTreeNode.strDashStyleSolid };
                        break;
                    case ObjectType.STARTLINECAP:
                        strNodes = new string[] { cTreeNode.strLineCapAnchorMask, cTreeNode.strLineCapArrowAnchor, cTreeNode.strLineCapDiamondAnchor, cTreeNode.strLineCapFlat, cTreeNode.strLineCapNoAnchor, cTreeNode.strLineCapRound, cTreeNode.strLineCapRoundAnchor, cTreeNode.strLineCapSquare, cTreeNode.strLineCapSquareAnchor, cTreeNode.strLineCapTriangle };
                        break;
                    case ObjectType.ENDLINECAP:
                        strNodes = new string[] { cTreeNode.strLineCapAnchorMask, cTreeNode.strLineCapArrowAnchor, cTreeNode.strLineCapDiamondAnchor, cTreeNode.strLineCapFlat, cTreeNode.strLineCapNoAnchor, cTreeNode.strLineCapRound, cTreeNode.strLineCapRoundAnchor, cTreeNode.strLineCapSquare, cTreeNode.strLineCapSquareAnchor, cTreeNode.strLineCapTriangle };
                        break;
                    case ObjectType.LINEJOIN:
                        strNodes = new string[] { cTreeNode.strLineJoinBevel, cTreeNode.strLineJoinMiter, cTreeNode.strLineJoinMiterClipped, cTreeNode.strLineJoinRound };
                        break;
                    case ObjectType.FILLSTYLE:
                        strNodes = new string[] { cTreeNode.strFillStyleHorizontal, cTreeNode.strFillStyleVertical, cTreeNode.strFillStyleForwardDiagonal, cTreeNode.strFillStyleBackwardDiagonal, cTreeNode.strFillStyleCross, cTreeNode.strFillStyleDiagonalCross,
                            cTreeNode.strFillStylePercent05, cTreeNode.strFillStylePercent10, cTreeNode.strFillStylePercent20, cTreeNode.strFillStylePercent25, cTreeNode.strFillStylePercent30, cTreeNode.strFillStylePercent40,
                            cTreeNode.strFillStylePercent50, cTreeNode.strFillStylePercent60, cTreeNode.strFillStylePercent70, cTreeNode.strFillStylePercent75, cTreeNode.strFillStylePercent80, cTreeNode.strFillStylePercent90,
                            cTreeNode.strFillStyleLightDownwardDiagonal, cTreeNode.strFillStyleLightUpwardDiagonal, cTreeNode.strFillStyleDarkDownwardDiagonal, cTreeNode.strFillStyleDarkUpwardDiagonal,
                            cTreeNode.strFillStyleWideDownwardDiagonal, cTreeNode.strFillStyleWideUpwardDiagonal, cTreeNode.strFillStyleLightVertical, cTreeNode.strFillStyleLightHorizontal,
                            cTreeNode.strFillStyleNarrowVertical, cTreeNode.strFillStyleNarrowHorizontal, cTreeNode.strFillStyleDarkVertical, cTreeNode.strFillStyleDarkHorizontal,
                            cTreeNode.strFillStyleDashedDownwardDiagonal, cTreeNode.strFillStyleDashedUpwardDiagonal, cTreeNode.strFillStyleDashedHorizontal, cTreeNode.strFillStyleDashedVertical,
                            cTreeNode.strFillStyleSmallConfetti, cTreeNode.strFillStyleLargeConfetti, cTreeNode.strFillStyleZigZag, cTreeNode.strFillStyleWave, cTreeNode.strFillStyleDiagonalBrick,
                            cTreeNode.strFillStyleHorizontalBrick, cTreeNode.strFillStyleWeave, cTreeNode.strFillStylePlaid, cTreeNode.strFillStyleDivot, cTreeNode.strFillStyleDottedGrid,
                            cTreeNode.strFillStyleDottedDiamond, cTreeNode.strFillStyleShingle, cTreeNode.strFillStyleTrellis, cTreeNode.strFillStyleSphere, cTreeNode.strFillStyleSmallGrid,
                            cTreeNode.strFillStyleSmallCheckerBoard, cTreeNode.strFillStyleLargeCheckerBoard, cTreeNode.strFillStyleOutlinedDiamond, cTreeNode.strFillStyleSolidDiamond,
                            cTreeNode.strFillStyleLargeGrid, cTreeNode.strFillStyleMin, cTreeNode.strFillStyleMax };
                        break;
                    case ObjectType.NAME:
                        // The font name list comes from the families installed on this machine, so
                        // its contents depend on the system.
                        Graphics gFamilies = this.CreateGraphics();
                        System.Drawing.FontFamily[] ffListOfFontFamilies = System.Drawing.FontFamily.GetFamilies(gFamilies);
                        gFamilies.Dispose();
                        strNodes = new string[ffListOfFontFamilies.Length];
                        for (int i = 0; i < ffListOfFontFamilies.Length; i++)
                        {
                            strNodes.SetValue(ffListOfFontFamilies[i].Name, i);
                        }
                        break;
                    case ObjectType.POSITION:
                        strNodes = new string[] { cTreeNode.strPositionLeftTop, cTreeNode.strPositionLeftCenter, cTreeNode.strPositionLeftBottom 
                            ,cTreeNode.strPositionCenterTop, cTreeNode.strPositionCenterCenter, cTreeNode.strPositionCenterBottom
                            ,cTreeNode.strPositionRightTop, cTreeNode.strPositionRightCenter, cTreeNode.strPositionRightBottom};
                        break;
                    case ObjectType.ZOOM:
                        strNodes = new string[] { cTreeNode.strZoomYes, cTreeNode.strZoomNo };
                        break;
                    case ObjectType.PREVIEW:
                        strNodes = new string[] { cTreeNode.strPreviewBordersYes, cTreeNode.strPreviewBordersNo };
                        break;
                }
                
                // Knotenelement-Zeichenketten in ListBox laden
                m_ListBoxSingle.Items.Clear();
                m_ListBoxSingle.Items.AddRange(strNodes);
                m_ListBoxSingle.SelectionMode = SelectionMode.One;
                // Pre-selects the current value. If the text does not match any item, nothing is
                // selected and SelectedIndex is -1.
                m_ListBoxSingle.SelectedItem = tnNode.Text;    

                Point pListBox = new Point(tnNode.Bounds.X, tnNode.Bounds.Y);
                // If the whole list fits, it is shown at full height and shifted up by the
                // selected item's offset, so the selected entry sits on the node's row.
                if (m_ListBoxSingle.PreferredSize.Height < ClientSize.Height)
                {
                    pListBox.Y = pListBox.Y - m_ListBoxSingle.SelectedIndex * m_ListBoxSingle.ItemHeight;
                    m_ListBoxSingle.Size = m_ListBoxSingle.PreferredSize;
                }
                else
                {
                    // Taller lists keep their size and scroll. The offset is measured from the
                    // first visible item.
                    pListBox.Y = pListBox.Y - (m_ListBoxSingle.SelectedIndex - m_ListBoxSingle.TopIndex) * m_ListBoxSingle.ItemHeight;
                }
                // Clamped inside the tree's client area, first at the bottom and then at the top.
                if ((pListBox.Y + m_ListBoxSingle.Size.Height) > ClientSize.Height)
                    pListBox.Y = ClientSize.Height - m_ListBoxSingle.Size.Height;
                if (pListBox.Y < 0)
                    pListBox.Y = 0;
                m_ListBoxSingle.Location = pListBox;                            // nun wichtig, daß in Ordnung ist
                m_ListBoxSingle.Visible = true;
                m_ListBoxSingle.BringToFront();
                m_ListBoxSingle.Focus();
            }
        }
    
        /// <summary>
        /// TreeView ListBox Event-Handler
        /// Speichern der ausgewaehlten Eigenschaft im tn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_ListBoxSingle_MouseClick(object sender, MouseEventArgs e)
        {
            // Wert in tn übertragen
            SelectedNode.Text = (string)m_ListBoxSingle.SelectedItem;
            // A single click changes the value but keeps the list open; a double click, Enter or
            // Leave closes it.
            if (SelectedNode.Text != m_TextBeforeEdit_ListBoxSingle)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        /// <summary>
        /// TreeView ListBox Event-Handler
        /// Speichern der ausgewaehlten Eigenschaft im tn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_ListBoxSingle_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Wert in tn übertragen
            SelectedNode.Text = (string)m_ListBoxSingle.SelectedItem;
            m_ListBoxSingle.Visible = false;
            if (SelectedNode.Text != m_TextBeforeEdit_ListBoxSingle)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        /// <summary>
        /// TreeView ListBox Event-Handler
        /// Speichern der ausgewaehlten Eigenschaft im tn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_ListBoxSingle_SelectedValueChanged(object sender, EventArgs e)
        {
            // Wert in tn übertragen
            SelectedNode.Text = (string)m_ListBoxSingle.SelectedItem;
            if (SelectedNode.Text != m_TextBeforeEdit_ListBoxSingle)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        /// <summary>
        /// TreeView ListBox Event-Handler
        /// Speichern der ausgewaehlten Eigenschaft im tn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_ListBoxSingle_Leave(object sender, EventArgs e)
        {
            // Wert in tn übertragen; with no item chosen the node keeps the value it had
            SelectedNode.Text = (string)m_ListBoxSingle.SelectedItem ?? m_TextBeforeEdit_ListBoxSingle;
            m_ListBoxSingle.Visible = false;
            if (SelectedNode.Text != m_TextBeforeEdit_ListBoxSingle)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }

        /// <summary>
        /// TreeView ListBox-Control Event-Handler 
        /// überwacht Tastatur, speichert erlaubte im KnotenText
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_ListBoxSingle_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                // Enter commits the chosen item, or with none chosen the original value; Escape
                // restores the original value.
                SelectedNode.Text = (string)m_ListBoxSingle.SelectedItem ?? m_TextBeforeEdit_ListBoxSingle;    // Wert in tn übertragen
                m_ListBoxSingle.Visible = false;
            }
            else if (e.KeyChar == (char)Keys.Escape)
            {
                m_ListBoxSingle.Visible = false;
                SelectedNode.Text = m_TextBeforeEdit_ListBoxSingle;           // restore old value
            }
            if (SelectedNode.Text != m_TextBeforeEdit_ListBoxSingle)          // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        #endregion cTreeView ListBoxSingle
        #region cTreeView ListBox Multiple
        /// <summary>
        /// TreeView Mouse Double-Click Eventhandler Method
        /// Einblenden von ListBox Mehrfachauswahl 
        /// </summary>
        /// <param name="tnNode"></param>
        /// 
        private void cTreeView_NodeMouseEdit_ListBoxMultiple(cTreeNode tnNode, ObjectType objType)
        {
            if (tnNode.IsEditable)
            {
                m_TextBeforeEdit_ListBoxMultiple = tnNode.Text;

                string[] strNodes = new string[] { };

                // ListBox mit Werten füllen
                switch (objType)
                {
                    case ObjectType.STYLE:
                        strNodes = new string[] { cTreeNode.strFontStyleRegular, cTreeNode.strFontStyleItalic, cTreeNode.strFontStyleBold, cTreeNode.strFontStyleUnderline, cTreeNode.strFontStyleStrikeout };
                        break;
                }

                // Knotenelement-Zeichenketten in ListBox laden
                m_ListBoxMultiple.Items.Clear();
                m_ListBoxMultiple.Items.AddRange(strNodes);
                // MultiExtended allows Ctrl and Shift selection, so several font styles can be
                // combined.
                m_ListBoxMultiple.SelectionMode = SelectionMode.MultiExtended;
                // Default-Auswahl
                for (int i = 0; i < strNodes.Length; i++)
                {
                    // Pre-selects every style whose name appears in the stored text, ignoring
                    // case. This accepts both "Bold,Italic" and "Bold, Italic".
                    if (m_TextBeforeEdit_ListBoxMultiple.IndexOf(strNodes[i], StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        m_ListBoxMultiple.SetSelected(i, true);
                    }
                }

                Point pListBox = new Point(tnNode.Bounds.X, tnNode.Bounds.Y);
                // The list is placed in the same way as the single-select list. With several items
                // selected, SelectedIndex is the lowest selected index.
                if (m_ListBoxMultiple.PreferredSize.Height < ClientSize.Height)
                {
                    pListBox.Y = pListBox.Y - m_ListBoxMultiple.SelectedIndex * m_ListBoxMultiple.ItemHeight;
                    m_ListBoxMultiple.Size = m_ListBoxMultiple.PreferredSize;
                }
                else
                {
                    pListBox.Y = pListBox.Y - (m_ListBoxMultiple.SelectedIndex - m_ListBoxMultiple.TopIndex) * m_ListBoxMultiple.ItemHeight;
                }
                if ((pListBox.Y + m_ListBoxMultiple.Size.Height) > ClientSize.Height)
                    pListBox.Y = ClientSize.Height - m_ListBoxMultiple.Size.Height;
                if (pListBox.Y < 0)
                    pListBox.Y = 0;
                m_ListBoxMultiple.Location = pListBox;                            // nun wichtig, daß in Ordnung ist
                m_ListBoxMultiple.Visible = true;
                m_ListBoxMultiple.BringToFront();
                m_ListBoxMultiple.Focus();
            }
        }
        /// <summary>
        /// TreeView ListBox Event-Handler
        /// Speichern der ausgewaehlten Schriftstile im tn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ListBoxMultiple_MouseClick(object sender, MouseEventArgs e)
        {
            // die ausgewaehlten Werte im tn speichern
            SelectedNode.Text = "";
            string strSeparator = "";
            string strZwt = "";
            for (int i = 0; i < m_ListBoxMultiple.SelectedIndices.Count; i++)
            {
                strZwt = strSeparator + (string)m_ListBoxMultiple.Items[m_ListBoxMultiple.SelectedIndices[i]];
                SelectedNode.Text += strZwt;                      // Wert in tn übertragen
                strSeparator = ",";
            }
            if (SelectedNode.Text != m_TextBeforeEdit_ListBoxMultiple)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        /// <summary>
        /// TreeView ListBox Event-Handler
        /// Speichern der ausgewaehlten Schriftstile im tn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_ListBoxMultiple_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // die ausgewaehlten Werte im tn speichern
            SelectedNode.Text = "";
            string strSeparator = "";
            string strZwt = "";
            for (int i = 0; i < m_ListBoxMultiple.SelectedIndices.Count; i++)
            {
                strZwt = strSeparator + (string)m_ListBoxMultiple.Items[m_ListBoxMultiple.SelectedIndices[i]];
                SelectedNode.Text += strZwt;                      // Wert in tn übertragen
                strSeparator = ",";
            }
            m_ListBoxMultiple.Visible = false;
            if (SelectedNode.Text != m_TextBeforeEdit_ListBoxMultiple)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        /// <summary>
        /// TreeView ListBox Event-Handler
        /// Speichern der ausgewaehlten Schriftstile im tn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_ListBoxMultiple_SelectedValueChanged(object sender, EventArgs e)
        {
            // While the node still holds its original text, selection changes made during setup
            // are ignored, so pre-selecting items does not overwrite the value.
            if (SelectedNode.Text == m_TextBeforeEdit_ListBoxMultiple)
            {
                return;
            }
            // die ausgewaehlten Werte im tn speichern
            SelectedNode.Text = "";
            string strSeparator = "";
            string strZwt = "";
            for (int i = 0; i < m_ListBoxMultiple.SelectedIndices.Count; i++)
            {
                strZwt = strSeparator + (string)m_ListBoxMultiple.Items[m_ListBoxMultiple.SelectedIndices[i]];
                SelectedNode.Text += strZwt;                      // Wert in tn übertragen
                strSeparator = ",";
            }
            if (SelectedNode.Text != m_TextBeforeEdit_ListBoxMultiple)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        /// <summary>
        /// TreeView ListBox Event-Handler
        /// Speichern der ausgewaehlten Schriftstile im tn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_ListBoxMultiple_Leave(object sender, EventArgs e)
        {
            // die ausgewaehlten Werte im tn speichern
            SelectedNode.Text = "";
            string strSeparator = "";
            string strZwt = "";
            for (int i = 0; i < m_ListBoxMultiple.SelectedIndices.Count; i++)
            {
                strZwt = strSeparator + (string)m_ListBoxMultiple.Items[m_ListBoxMultiple.SelectedIndices[i]];
                SelectedNode.Text += strZwt;                      // Wert in tn übertragen
                strSeparator = ",";
            }
            m_ListBoxMultiple.Visible = false;
            if (SelectedNode.Text != m_TextBeforeEdit_ListBoxMultiple)           // Änderungen records
            {
                DscContentsChanged = true;
            }
        }

        /// <summary>
        /// TreeView ListBox-Control Event-Handler 
        /// überwacht Tastatur, speichert erlaubte im KnotenText
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void m_ListBoxMultiple_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The joined string is built first; it is used only when Enter is pressed.
            string strStyles = "";
            string strSeparator = "";
            for (int i = 0; i < m_ListBoxMultiple.SelectedIndices.Count; i++)
            {
                strStyles = strStyles + strSeparator + (string)m_ListBoxMultiple.Items[m_ListBoxMultiple.SelectedIndices[i]];
                strSeparator = ",";
            }
            if (e.KeyChar == '\r')
            {
                SelectedNode.Text = strStyles;    // Wert in tn übertragen
                m_ListBoxMultiple.Visible = false;
            }
            else if (e.KeyChar == (char)Keys.Escape)
            {
                m_ListBoxMultiple.Visible = false;
                SelectedNode.Text = m_TextBeforeEdit_ListBoxMultiple;           // restore old value
            }
            if (SelectedNode.Text != m_TextBeforeEdit_ListBoxMultiple)          // Änderungen records
            {
                DscContentsChanged = true;
            }
        }
        #endregion cTreeView ListBox Multiple
        #region cTreeView File/Picture
        /// <summary>
        /// TreeView Mouse Double-Click Eventhandler Method
        /// Einblenden von TextBox und OpenFileDialog 
        /// </summary>
        /// <param name="tnNode"></param>
        /// 
        private void cTreeView_NodeMouseEdit_Picture(cTreeNode tnNode)
        {
            // Shows the text box over the node and then opens the file dialog at once. If the
            // dialog is cancelled, the box stays open for typing.
            if (tnNode.IsEditable)
            {
                // Textbox vorbelegen
                m_TextBeforeEdit_TextBox = tnNode.Text;                 // alter Knotenwert merken

                // Ort bestimmen
                Point pFilePicture = new Point(tnNode.Bounds.X, tnNode.Bounds.Y);
                m_TextBox.Location = pFilePicture;                            // nun wichtig, daß in Ordnung ist

                // Größe bestimmen
                m_TextBox.Width = Math.Min((int)(tnNode.Bounds.Width * 1.33), ClientSize.Width - pFilePicture.X);   // das übergelaufene erlauben

                // Wert bestimmen
                m_TextBox.Text = tnNode.Text;              // aktuellen Knotenwert einstellen als Textbox vorbelegen

                // einblenden
                m_TextBox.Visible = true;
                m_TextBox.BringToFront();
                m_TextBox.Focus();

                OpenFileDialog ofd = new OpenFileDialog();
                DialogResult drRes = this.cTreeView_SelectImagePicture(ofd);

                if (drRes == DialogResult.OK) // Test result.
                {
                    m_cMdiChild1.ReadFilterIndex = ofd.FilterIndex;

                    string strRelative = ReduceToRelativeFilename(m_cMdiChild1.ImgFile, ofd.FileName);
                    // Assigning the text raises TextChanged, which writes the relative path into
                    // the node.
                    m_TextBox.Text = strRelative;

                    // Wert in tn übertragen
                    m_TextBox.Visible = false;              // we want to see update in the tree view
                }
            }
        }
        #endregion cTreeView FilePicture
        #endregion cTreeView Edit TreeNode

        /// <summary>
        /// XML Datei einlesen
        /// </summary>
        /// 
        public Boolean dateiXmlOeffnen(string strFilename)
        {
            // Clears the tree first, because reading only adds nodes.
            this.Nodes.Clear();             // ensure that it is empty

            // remove events to improve performance deserializing
            AfterCollapse -= new TreeViewEventHandler(cTreeView_AfterCollapse);
            AfterExpand -= new TreeViewEventHandler(cTreeView_AfterExpand);

            Boolean bResult = DeserializeTreeView(strFilename); // retrieving the data

            // Eventhandler activated again
            AfterCollapse += new TreeViewEventHandler(cTreeView_AfterCollapse);
            AfterExpand += new TreeViewEventHandler(cTreeView_AfterExpand);

            // A freshly loaded file counts as unchanged, even though building the tree set the
            // flag.
            DscContentsChanged = false;
            m_cMdiChild1.Invalidate(true);  // refresh graphic area

            return bResult;
        }

        /// <summary>
        /// Neue XML Datei 
        /// </summary>
        /// 
        public Boolean dateiXmlNeu(string strFilename)
        {
            Boolean bResult;
            this.Nodes.Clear();

            bResult = BuildNewTreeView(strFilename);

            // A new document counts as changed straight away so that it gets saved.
            DscContentsChanged = true;

            return bResult;
        }

        /// <summary>
        /// XML Datei speichern
        /// </summary>
        /// 
        public Boolean dateiXmlSpeichern(string strFilename)
        {
            bool bFileSaved = false;
            bool bFileIsReadOnly = false;
            // A read-only file can be overwritten only if the user agrees. The flag is cleared for
            // the write and set again afterwards.
            System.IO.FileInfo fi = new System.IO.FileInfo(strFilename);
            if (fi.Exists)
            {
                bFileIsReadOnly = fi.IsReadOnly;
            }

            DialogResult drDialogResult = DialogResult.None;
            if (bFileIsReadOnly)
            {
                FireMessage(this, strFilename + " " + Resourcen.strWriteProtected, true, -1);
                drDialogResult = MessageBox.Show(strFilename + "\n\n" + Resourcen.strWriteProtected + ". " + Resourcen.strOverwrite, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (drDialogResult == DialogResult.Yes)
                {
                    fi.IsReadOnly = false;
                }
            }

            try
            {
                // A failure while writing is reported through OnMessage and gives false; it is not
                // thrown to the caller.
                bFileSaved = SerializeTreeView(strFilename);
            }
            catch (Exception ex)
            {
                FireMessage(this, ex.Message, true, -1);
                bFileSaved = false;
            }

            if (bFileIsReadOnly && (drDialogResult == DialogResult.Yes))
            {
                fi.IsReadOnly = true;
            }

            return bFileSaved;
        }

        /// <summary>
        /// Some reset internals
        /// </summary>
        /// 
        protected override void WndProc(ref Message message)
        {
            // Scrolling moves the nodes but not the floating editor, so any open editor is
            // cancelled as if Escape had been pressed.
            switch (message.Msg)
            {
                // wait, avoid confusion
                case WM_HSCROLL:
                    ResetAttributes();
                    base.WndProc(ref message);
                    break;
                case WM_VSCROLL:
                    ResetAttributes();
                    base.WndProc(ref message);
                    break;
                default:
                    base.WndProc(ref message);
                    break;
            }
        }
        /// <summary>
        /// Sends a synthetic Escape to the first visible editor, which restores the node text and
        /// hides the editor. The DomainUpDown editor is not included here.
        /// </summary>
        private void ResetAttributes()
        {
            KeyPressEventArgs e = new KeyPressEventArgs((char)Keys.Escape);
            if (m_TextBox.Visible)
            {
                this.m_TextBox_KeyPress(this, e);
            }
            else if (m_NumericUpDown.Visible)
            {
                this.m_NumericUpDown_KeyPress(this, e);
            }
            else if (m_DateTimePicker.Visible)
            {
                this.m_DateTimePicker_KeyPress(this, e);
            }
            else if (m_ListBoxSingle.Visible)
            {
                this.m_ListBoxSingle_KeyPress(this, e);
            }
            else if (m_ListBoxMultiple.Visible)
            {
                this.m_ListBoxMultiple_KeyPress(this, e);
            }
        }

        /// <summary>
        /// XML-Deserialisierung
        /// Die gespeicherten XML-Dateiinhalte im Knoten speichern, anzeigen
        /// </summary>
        /// 
        private Boolean DeserializeTreeView(string strFilename)
        {
            XmlTextReader xtrIdentify = null;
            XmlReader xrReader = null;
            // Redraw stays off until the tree is complete; every path, including errors, must
            // reach EndUpdate.
            BeginUpdate();   // deactivate update

            Boolean bResult = true;
            // first identify documentType and encoding
            // the XmlReader does not read xml declaration and doctype
            try
            {
                xtrIdentify = new XmlTextReader(strFilename);
                // No resolver, so no external entities or DTDs are fetched while the file is
                // identified.
                xtrIdentify.XmlResolver = null;
                while (xtrIdentify.Read())
                {
                    if (xtrIdentify.NodeType == XmlNodeType.DocumentType)
                    {
                        m_oDscDocumentType = true;
                        m_oDscName = xtrIdentify.Name;
                    }
                    else if (xtrIdentify.NodeType == XmlNodeType.XmlDeclaration)
                    {
                        m_oDscEncoding = xtrIdentify.Encoding;
                    }
                }
            }
            catch (System.IO.FileNotFoundException fnf)
            {
                FireMessage(this, fnf.Message, true, -1);
                bResult = false;
            }
            catch (Exception ex)
            {
                FireMessage(this, ex.Message, true, -1);
                bResult = false;
            }
            finally
            {
                if (xtrIdentify != null)
                {
                    xtrIdentify.Close();
                }
            }

            if (!bResult)
            {
                EndUpdate();    // aktivate update
                return bResult;
            }

            XmlReaderSettings xrs = new XmlReaderSettings();
            // DTD processing is allowed so that documents with a DOCTYPE can be read; without a
            // resolver, external DTD files are still not loaded.
            xrs.ProhibitDtd = false;
            xrs.XmlResolver = null;
            if (m_oDscDocumentType)
            {
                xrs.ValidationType = ValidationType.DTD;
            }

            try
            {
                // ctnParentNode tracks the current open element. A non-empty element becomes the
                // parent, and EndElement moves back to its parent. Empty elements never become the
                // parent, because they get no EndElement.
                cTreeNode ctnParentNode = null;
                xrReader = System.Xml.XmlReader.Create(strFilename, xrs);
                while (xrReader.Read())
                {
                    if (xrReader.NodeType == XmlNodeType.DocumentType)
                    {
                        // The DOCTYPE gets a marker node. SaveNodes skips it, and the declaration
                        // is not written back.
                        cTreeNode ctnNode = new cTreeNode(cTreeNode.strDTD);
                        this.Nodes.Add(ctnNode);
                        m_oDscDocumentType = true;
                        m_oDscProhibitDtd = false;
                    }
                    else if (xrReader.NodeType == XmlNodeType.Element)
                    {
                        cTreeNode ctnNode = null;
                        // The document element becomes the ROOT node, which the Insert menu uses
                        // to offer top-level elements.
                        if (xrReader.Depth == 0)
                        {
                            ctnNode = new cTreeNode(xrReader.Name, ObjectType.ROOT);
                        }
                        else
                        {
                            ctnNode = new cTreeNode(xrReader.Name);
                        }
                        bool isEmpty = xrReader.IsEmptyElement;
                        int count = xrReader.AttributeCount;
                        if (count > 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                xrReader.MoveToAttribute(i);
                                // Attributes are not kept as separate data. They are folded into
                                // the node text and Tag, and the resolution attributes are copied
                                // into ImgXRes and ImgYRes.
                                SetAttributeValue(ctnNode, xrReader.Name, xrReader.Value);
                            }
                        }
                        if (ctnParentNode != null)
                        {
                            ctnParentNode.Nodes.Add(ctnNode);
                        }
                        else
                        {
                            this.Nodes.Add(ctnNode);
                        }
                        if (!isEmpty)
                        {
                            ctnParentNode = ctnNode;
                        }
                    }
                    else if (xrReader.NodeType == XmlNodeType.EndElement)
                    {
                        // back to parent
                        if ((bool)ctnParentNode.Tag)
                        {
                            ctnParentNode.Expand();
                        }
                        ctnParentNode = (cTreeNode)ctnParentNode.Parent;
                    }
                    else if (xrReader.NodeType == XmlNodeType.SignificantWhitespace)
                    {
                        // do nothing
                    }
                    else if (xrReader.NodeType == XmlNodeType.Text)
                    {
                        // erstelle für jeden ParsingText einen Baumknoten des Levels des Parents
                        cTreeNode ctnOption = null;
                        // Element text becomes an ELEM child, which holds the value that is edited
                        // in place.
                        ctnOption = new cTreeNode(xrReader.Value, ObjectType.ELEM);

                        ctnParentNode.Nodes.Add(ctnOption);
                    }
                }
            }
            catch (System.Xml.XmlException xmle)
            {
                FireMessage(this, xmle.Message, true, -1);
                bResult = false;
            }
            catch (Exception ex)
            {
                FireMessage(this, ex.Message, true, -1);
                bResult = false;
            }
            finally
            {
                if (xrReader != null)
                {
                    xrReader.Close();
                }
            }

            // show first node
            if (this.Nodes.Count > 0)
            {
                // The first top-level node is selected so that the insert handlers and the key
                // handler have a target.
                SelectedNode = (cTreeNode)this.Nodes[0];
            }
            EndUpdate();    // aktivate update

            return bResult;
        }

        /// <summary>
        /// Handles one attribute. "expand" (yes or true, any case) sets Tag to true, and any other
        /// value sets false; it does not change the text. On the root element, the X and Y
        /// resolution also set the dpi values. Every other attribute sets Tag to false and is
        /// appended to the node text as " name=value", so that SaveNodes can tell from the text
        /// which attributes to write again.
        /// </summary>
        private void SetAttributeValue(TreeNode node, string propertyName, string value)
        {
            if (propertyName.ToLower() == cTreeNode.strExpand.ToLower())
            {
                if (value.ToLower() == cTreeNode.strYes.ToLower() || value.ToLower() == cTreeNode.strTrue.ToLower())
                {
                    node.Tag = true; // property value, so we take node.Tag (could be boolean)
                    return;
                }
                else
                {
                    node.Tag = false; // property value, so we take attribute (could be boolean)
                    return;
                }
            }
            else if (propertyName.ToLower() == cTreeNode.strXRes.ToLower() && node.Text.Contains(cTreeNode.strWinFormM))
            {
                    // Throws on a value that is not an integer; the error surfaces as a read
                    // error.
                    ImgXRes = Convert.ToInt32(value);
            }
            else if (propertyName.ToLower() == cTreeNode.strYRes.ToLower() && node.Text.Contains(cTreeNode.strWinFormM))
            {
                ImgYRes = Convert.ToInt32(value);
            }
            else
            {
                node.Tag = false; // property value, so we take attribute (could be boolean)
            }
            node.Text = node.Text + " " + propertyName + "=" + value;
        }

        /// <summary>
        /// XML-Serialisierung
        /// Speichern des gesamten Textfiles als XML-Datei
        /// </summary>
        /// 
        private Boolean SerializeTreeView(string strFilename)
        {
            // Writes to the file with the encoding remembered at load time.
            XmlTextWriter textWriter = new XmlTextWriter(strFilename, m_oDscEncoding);
            textWriter.Formatting = System.Xml.Formatting.Indented;
            textWriter.Indentation = 4;
            // writing the xml declaration tag
            textWriter.WriteStartDocument();
            // Puts the root element on its own line after the declaration.
            textWriter.WriteRaw("\r\n"); // newline after declaration
            // serializing the treenodes in the textwriter; the writer is closed also when a node
            // cannot be written, so the file is not left open
            try
            {
                SaveNodes(this.Nodes, textWriter); // calls itself recursivly
            }
            finally
            {
                textWriter.Close();
            }
            return true;
        }

        /// <summary>
        /// Writes a node collection. A value (ELEM) node is written as the text content of the
        /// element being written, and that ends the loop for its siblings, because each value
        /// element holds a single ELEM child. Every other node is written as an element, also
        /// when it has no children left.
        /// </summary>
        private void SaveNodes(TreeNodeCollection nodesCollection, XmlTextWriter textWriter)
        {
            for (int i = 0; i < nodesCollection.Count; i++)
            {
                // get each node
                cTreeNode currentNode = (cTreeNode)nodesCollection[i];
                if ((currentNode.ObjectType == ObjectType.ELEM) && (textWriter.WriteState != WriteState.Prolog))        // Damit das schließende Tag in die gleiche Zeile kommt
                {
                    textWriter.WriteString(currentNode.Text);
                    return;
                }
                else
                {
                    // The DOCTYPE marker node is not written.
                    if (!currentNode.Text.Contains(cTreeNode.strDTD))
                    {
                        // The root element is recognised by its text. Its name and the resolution
                        // attributes are written from strWinFormM and the current ImgXRes and
                        // ImgYRes, not from the displayed text.
                        if (currentNode.Text.Contains(cTreeNode.strWinFormM))
                        {
                            textWriter.WriteStartElement(cTreeNode.strWinFormM);
                            if (currentNode.Text.Contains(cTreeNode.strXRes))
                            {
                                textWriter.WriteAttributeString(cTreeNode.strXRes, ImgXRes.ToString());
                            }
                            if (currentNode.Text.Contains(cTreeNode.strYRes))
                            {
                                textWriter.WriteAttributeString(cTreeNode.strYRes, ImgYRes.ToString());
                            }
                        }
                        else
                        {
                            // For every other element, the node text is the element name followed
                            // by its other attributes as " name=value", so names must be valid XML
                            // names.
                            string[] strNameAttributes = currentNode.Text.Split(' ');
                            textWriter.WriteStartElement(strNameAttributes[0]);
                            for (int j = 1; j < strNameAttributes.Length; j++)
                            {
                                int k = strNameAttributes[j].IndexOf('=');
                                textWriter.WriteAttributeString(strNameAttributes[j].Substring(0, k), strNameAttributes[j].Substring(k + 1));
                            }
                        }
                        // Only an expanded state is written. Collapsed nodes get no attribute, so
                        // they load collapsed.
                        if (currentNode.Tag != null && (bool)currentNode.Tag)
                        {
                            textWriter.WriteAttributeString(cTreeNode.strExpand, currentNode.Tag.ToString());
                        }
                        // check for subnodes and call SaveNodes recursivly
                        if (currentNode.Nodes.Count > 0)
                        {
                            SaveNodes(currentNode.Nodes, textWriter);
                        }
                        textWriter.WriteEndElement();
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new document from the current bitmap. The bitmap's dpi becomes the document
        /// resolution, and the root node text has the same " name=value" form that a loaded file
        /// would produce.
        /// </summary>
        private Boolean BuildNewTreeView(string strFilename)
        {
            BeginUpdate();      // deactivate update
            Boolean bResult = true;

            ImgXRes = (int)Math.Round(m_cMdiChild1.CurrentBmp.HorizontalResolution);
            ImgYRes = (int)Math.Round(m_cMdiChild1.CurrentBmp.VerticalResolution);

            cTreeNode tnWinFormM = new cTreeNode(cTreeNode.strWinFormM + " " + cTreeNode.strXRes + "=" + ImgXRes.ToString() + " " + cTreeNode.strYRes + "=" + ImgYRes.ToString(), ObjectType.ROOT);
            this.Nodes.Add(tnWinFormM);
            SelectedNode = tnWinFormM;

            // Adds a Default block under the new root. The arguments are null, which the insert
            // handlers do not use.
            cTreeView_InsertDefaultClick(null, null);

            EndUpdate();        // aktivate update

            return bResult;
        }

        /// <summary>
        /// Collapse Ereignis 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            // Keeps Tag as the saved expanded state. A node with a Tag becomes false on collapse;
            // a node with no Tag gets true. Expand handles the two cases the other way round.
            cTreeNode tn = (cTreeNode)e.Node;
            if (tn.Tag != null)
            {
                tn.Tag = false;
            }
            else
            {
                tn.Tag = true;
            }
            DscContentsChanged = true;
        }

        /// <summary>
        /// Expanded Ereignis 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void cTreeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            cTreeNode tn = (cTreeNode)e.Node;
            if (tn.Tag != null)
            {
                tn.Tag = true;
            }
            else
            {
                tn.Tag = false;
            }
            DscContentsChanged = true;
        }

        /// <summary>
        /// Builds the three menu items again, keeping their Enabled state. This gives each new
        /// context menu items with empty drop-downs, so submenu entries from an earlier menu are
        /// not carried over.
        /// </summary>
        private void cTreeViewInitialiseContext()
        {
            Boolean b = false;
            if (this.m_mnuTVDelete != null)
                b = this.m_mnuTVDelete.Enabled;
            // The images are indexes into imagesContext: 2 Delete, 5 Insert (paste icon), 6
            // Change.
            m_mnuTVDelete = new ToolStripMenuItem("Delete", imagesContext.Images[2], new System.EventHandler(this.mnuTVDelete_Click));
            m_mnuTVDelete.Enabled = b;
            if (this.m_mnuTVInsert != null)
                b = this.m_mnuTVInsert.Enabled;
            m_mnuTVInsert = new ToolStripMenuItem("Insert", imagesContext.Images[5], new System.EventHandler(this.mnuTVInsert_Click));
            m_mnuTVInsert.Enabled = b;
            if (this.m_mnuTVChange != null)
                b = this.m_mnuTVChange.Enabled;
            m_mnuTVChange = new ToolStripMenuItem("Change", imagesContext.Images[6], new System.EventHandler(this.mnuTVChange_Click));
            m_mnuTVChange.Enabled = b;
            return;
        }

        /// <summary>
        /// Write-only; the dirty state belongs to the child window.
        /// </summary>
        private bool DscContentsChanged
        {
            set
            {
                m_cMdiChild1.DscContentsChanged = value;
            }
        }

        internal int ImgXRes
        {
            get
            {
                return m_nImgXRes;
            }
            set
            {
                m_nImgXRes = value;
            }
        }

        internal int ImgYRes
        {
            get
            {
                return m_nImgYRes;
            }
            set
            {
                m_nImgYRes = value;
            }
        }

        /// <summary>
        /// Makes strRelative relative to the folder of strBaseFile, using backslashes. Example:
        /// base C:\a\b\x.xml and file C:\a\c\p.png split into [C:,a,b] and [C:,a,c]. The first
        /// difference is at index 2, which gives "c\p.png" and then one "..\": "..\c\p.png". Where one
        /// folder holds the other, the first part beyond the shorter one counts as the difference:
        /// C:\a\b\sub\p.png gives "sub\p.png", C:\a\p.png gives "..\p.png". A file in the base folder
        /// gives ".\p.png". On any exception, the input path is returned as it was.
        /// </summary>
        private string ReduceToRelativeFilename(string strBaseFile, string strRelative)
        {
            string strBaseDirectory = System.IO.Path.GetDirectoryName(strBaseFile);
            string strRelativeDirectory = System.IO.Path.GetDirectoryName(strRelative);
            string strRes = strRelative;
            Boolean bFound = false;
            try
            {
                string[] strSplitBaseDirectory = strBaseDirectory.Split(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
                string[] strSplitRelativeDirectory = strRelativeDirectory.Split(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
                if (strSplitBaseDirectory.Length > 0 && strSplitRelativeDirectory.Length > 0)
                {
                    int nMinLen = Math.Min(strSplitBaseDirectory.Length, strSplitRelativeDirectory.Length);
                    int i;
                    for (i = 0; i < Math.Max(strSplitBaseDirectory.Length, strSplitRelativeDirectory.Length); i++)
                    {
                        if (i == nMinLen || strSplitBaseDirectory[i] != strSplitRelativeDirectory[i])
                        {
                            strRes = System.IO.Path.GetFileName(strRelative);
                            for (int j = strSplitRelativeDirectory.Length - 1; j >= i; j--)
                            {
                                if (strSplitRelativeDirectory[j] != "")
                                    strRes = strSplitRelativeDirectory[j] + @"\" + strRes;
                            }
                            // When the paths differ already in the first part (another drive), no
                            // "..\" is added and the file's folder parts are rebuilt in full.
                            if (i != 0)
                            {
                                for (int j = i; j < strSplitBaseDirectory.Length; j++)
                                {
                                    strRes = @"..\" + strRes;
                                }
                            }
                            bFound = true;
                            break;
                        }
                    }
                    if (!bFound)
                    {
                        strRes = System.IO.Path.GetFileName(strRelative);
                        strRes = @".\" + strRes;
                    }
                }
            }
            catch { }
            return strRes;
        }
    }
}
