/*
 * The tests open a 200 by 100 white picture in a new main window and then work on its XML
 * description. They call the private handlers of the tree view, menus and editors with the event
 * arguments that the mouse or keyboard would send. A description is either created through the
 * menu or written to disk by Write, whose root sets xRes and yRes to 100; the unit conversions
 * checked below are worked at that resolution. Node finds nodes by their text, so assertions read
 * the tree as a user sees it. Saved files are reopened or parsed with XmlDocument to check what
 * reached the disk.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Xunit;
using static WinFormM.Tests.BehindTheCheck;

namespace WinFormM.Tests
{
    /// <summary>
    /// The XML description of an image (issue 11): the tree editor, its overlay and the colour
    /// editor, tried behind the licence check (BehindTheCheck); the menus' and editors' own handlers
    /// are called as the mouse and keys call them.
    /// </summary>
    public class XmlDescriptionTests : IDisposable
    {
        private readonly string m_dir = NewFolder("XmlDescriptionTests");
        private readonly string m_image;
        private readonly MdiParent m_main;

        public XmlDescriptionTests()
        {
            English();
            m_image = Picture(Path.Combine(m_dir, "pic.png"), 200, 100, Color.White, System.Drawing.Imaging.ImageFormat.Png, 100);
            m_main = NewMainWindow();
            // as MdiParent_Initialise does
            RecentFiles(m_main);
            m_main.Show();
            // Opening the picture as a recent file makes an MdiChild1 the active child, which
            // every test reaches through Child.
            Call(m_main, "OnMruFile", -1, m_image);
        }

        public void Dispose()
        {
            Close(m_main);
            // The colour editor's stored position values are removed, because several tests open
            // that dialog.
            DeleteValues(m_main.getRegistryKey, "WindowPositionColorDialogLeft", "WindowPositionColorDialogTop");
            Directory.Delete(m_dir, true);
        }

        private MdiChild1 Child
        {
            get { return (MdiChild1)m_main.ActiveMdiChild; }
        }

        private cTreeView Tree
        {
            get { return Get<cTreeView>(Child, "m_cTreeView"); }
        }

        private bool Changed
        {
            get { return Get<bool>(Child, "DscContentsChanged"); }
        }

        private static cTreeNode Node(TreeNodeCollection nodes, params string[] path)
        {
            // Each path step picks the first child whose text matches and descends into its
            // children. First throws when no child matches, which fails the test at once. An empty
            // path returns null.
            cTreeNode node = null;
            foreach (string strText in path)
            {
                node = nodes.Cast<cTreeNode>().First(n => n.Text == strText);
                nodes = node.Nodes;
            }
            return node;
        }

        private void RightClick(TreeNode node)
        {
            // The click is placed at the node's top-left corner, with the node itself carried in
            // the event arguments.
            Call(Tree, "cTreeView_NodeMouseClick", Tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Right, 1, node.Bounds.X, node.Bounds.Y));
        }

        /// <summary>Right-click on the node, then the entry of the context menu's drop-down ("Insert" or "Change").</summary>
        private void Menu(TreeNode node, string strMenu, string strItem)
        {
            RightClick(node);
            // strMenu picks m_mnuTVInsert or m_mnuTVChange by name. Both belong to the context
            // menu that the right-click opened, and that menu is closed afterwards so it does not
            // stay open for the next step.
            ToolStripMenuItem menu = Get<ToolStripMenuItem>(Tree, "m_mnuTV" + strMenu);
            menu.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == strItem).PerformClick();
            ((ContextMenuStrip)menu.Owner).Close();
        }

        private void DoubleClick(TreeNode node)
        {
            Call(Tree, "cTreeView_NodeMouseDoubleClick", Tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, node.Bounds.X, node.Bounds.Y));
        }

        private void Key(Keys key)
        {
            Call(Tree, "cTreeView_KeyDown", Tree, new KeyEventArgs(key));
        }

        /// <summary>The value box of a Left/Top/Right/Bottom value: double-click, type, Enter as the keyboard sends it to the box's text box.</summary>
        private void Type(cTreeNode value, string strText)
        {
            DoubleClick(value);
            // Setting Text alone does not commit the value. The Enter is sent as key-down and
            // character messages straight to the box's inner text box, which runs the control's
            // own key handling and writes the value into the node.
            DomainUpDown box = Get<DomainUpDown>(Tree, "m_DomainUpDown");
            box.Text = strText;
            TextBoxBase textBox = box.Controls.OfType<TextBoxBase>().First();
            foreach (int nMessage in new[] { 0x100, 0x102 })   // WM_KEYDOWN, WM_CHAR
                Call(textBox, "WndProc", Message.Create(textBox.Handle, nMessage, (IntPtr)13, IntPtr.Zero));
        }

        private string Write(string strName, string strBody)
        {
            string strFile = Path.Combine(m_dir, strName);
            // Every written file shares this root, so a test only supplies the child elements. The
            // 100 in xRes and yRes fixes how pixel values convert to inches and centimetres.
            File.WriteAllText(strFile, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<WinFormM xRes=\"100\" yRes=\"100\" expand=\"True\">" + strBody + "</WinFormM>\n");
            return strFile;
        }

        [Fact]
        public void NewDescription_EnteredByMenusAndEditors_IsSavedAndReopened()
        {
            // When there is no description yet, the open menu starts a new one. It counts as
            // changed until it is saved.
            Click(Child, "menuXmlOeffnen_Click");
            Assert.StartsWith("WinFormM xRes=", Tree.Nodes[0].Text);
            Assert.True(Changed);

            Menu(Tree.Nodes[0], "Insert", "Line");
            cTreeNode line = Node(Tree.Nodes[0].Nodes, "Line");
            // Left is typed in pixels and Right in centimetres, so the saved file must keep each
            // value in the unit it was typed in.
            Type((cTreeNode)Node(line.Nodes, "Left").FirstNode, "10px");
            Type((cTreeNode)Node(line.Nodes, "Right").FirstNode, "2.54cm");
            Menu(line, "Insert", "Pen");
            Menu(Node(line.Nodes, "Pen"), "Insert", "Thickness");
            cTreeNode thickness = (cTreeNode)Node(line.Nodes, "Pen", "Thickness").FirstNode;
            DoubleClick(thickness);
            Get<NumericUpDown>(Tree, "m_NumericUpDown").Value = 3;
            // The number is committed by an Enter key press on the editor, not by setting Value.
            Call(Tree, "m_NumericUpDown_KeyPress", Tree, new KeyPressEventArgs('\r'));
            cTreeNode brush = (cTreeNode)Node(line.Nodes, "Pen", "Brush").FirstNode;
            DoubleClick(brush);
            NumericUpDown[] argb = All(Get<Form>(Tree, "m_ColorEditorDialog")).OfType<NumericUpDown>().ToArray();
            // The four boxes are alpha, red, green and blue, in that order. Alpha 128 is 0x80 and
            // red 255 is 0xff, which gives #80ff0000. The node takes this colour while the dialog
            // is still open, with no OK pressed.
            argb[0].Value = 128;
            argb[1].Value = 255;
            Assert.Equal("#80ff0000", brush.Text);
            Get<Form>(Tree, "m_ColorEditorDialog").Close();

            Click(Child, "menuXmlSpeichern_Click");
            // Saving clears the changed flag; the reopen below then reads the file back from disk.
            Assert.False(Changed);
            Click(Child, "menuXmlOeffnen_Click");
            line = Node(Tree.Nodes[0].Nodes, "Line");
            // Top and Bottom were never typed, so they come back as 0.
            Assert.Equal(new[] { "10px", "0", "2.54cm", "0", "3", "#80ff0000" },
                new[] { "Left", "Top", "Right", "Bottom", "Pen/Thickness", "Pen/Brush" }.Select(p => Node(line.Nodes, p.Split('/')).FirstNode.Text));

            // the colour editor starts at the node's colour, alpha included
            DoubleClick(Node(line.Nodes, "Pen", "Brush").FirstNode);
            Assert.Equal(new decimal[] { 128, 255, 0, 0 }, All(Get<Form>(Tree, "m_ColorEditorDialog")).OfType<NumericUpDown>().Select(n => n.Value));
            Get<Form>(Tree, "m_ColorEditorDialog").Close();
        }

        [Fact]
        public void Keys_InsertDeleteAndChangeUnits_AsTheNodeAllows()
        {
            Call(Child, "dateiXmlOeffnen", Write("keys.dsc", ""));
            cTreeNode root = (cTreeNode)Tree.Nodes[0];
            Tree.SelectedNode = root;
            // Insert on the root opens the insert menu with the elements allowed at the top level;
            // an entry with empty text sits between Print and Line.
            Key(Keys.Insert);
            ToolStripMenuItem insert = Get<ToolStripMenuItem>(Tree, "m_mnuTVInsert");
            Assert.Equal("Comment|File|Default|Print||Line|Rectangle|Circle|Image|Text", string.Join("|", insert.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text)));
            insert.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Rectangle").PerformClick();
            ((ContextMenuStrip)insert.Owner).Close();

            cTreeNode left = (cTreeNode)Node(root.Nodes, "Rectangle", "Left").FirstNode;
            Type(left, "254px");
            // the click back into the tree; under Mono the box closed by Enter holds the Enter as a character
            Call(Tree, "m_DomainUpDown_Leave", Tree, EventArgs.Empty);
            Tree.SelectedNode = left;
            // At xRes 100, 254px is 2.54in, which is 6.4516cm. Add steps from px to cm and then to
            // in, and Subtract steps back. Each step writes the converted number with its new
            // unit.
            Key(Keys.Add);
            Assert.Equal("6.4516cm", left.Text);
            Key(Keys.Add);
            Assert.Equal("2.54in", left.Text);
            Key(Keys.Subtract);
            Assert.Equal("6.4516cm", left.Text);
            // The Change menu offers the value in other units, so picking 254px restores the typed
            // value in one step.
            Menu(left, "Change", "254px");
            Assert.Equal("254px", left.Text);
            // a value that is no number stays as it is
            left.Text = "abc";
            Key(Keys.Add);
            Assert.Equal("abc", left.Text);
            // a right-click or Insert on it opens the menu with no converted values
            RightClick(left);
            ToolStripMenuItem change = Get<ToolStripMenuItem>(Tree, "m_mnuTVChange");
            Assert.Empty(change.DropDownItems);
            ((ContextMenuStrip)change.Owner).Close();
            Key(Keys.Insert);
            // its value box opens empty; Up leaves it so, and Escape keeps the value
            DoubleClick(left);
            DomainUpDown box = Get<DomainUpDown>(Tree, "m_DomainUpDown");
            box.UpButton();
            Assert.Equal("", box.Text);
            Call(Tree, "m_DomainUpDown_KeyPress", Tree, new KeyPressEventArgs((char)Keys.Escape));
            Assert.Equal("abc", left.Text);
            // nor does a unit with no number, whose value box opens for a good value
            left.Text = "cm";
            Key(Keys.Add);
            Assert.Equal("cm", left.Text);
            // A full value typed into the box replaces the bare unit exactly as given, with no
            // conversion.
            Type(left, "1.00in");
            Assert.Equal("1.00in", left.Text);

            Tree.SelectedNode = root;
            Key(Keys.Delete);
            // Delete on the root is refused: the same root node stays first.
            Assert.Same(root, Tree.Nodes[0]);
            Tree.SelectedNode = Node(root.Nodes, "Rectangle");
            // Delete on a shape removes that element together with its children.
            Key(Keys.Delete);
            Assert.DoesNotContain(root.Nodes.Cast<TreeNode>(), n => n.Text == "Rectangle");
        }

        [Fact]
        public void OpenedDescription_EditedAndSaved_KeepsAttributesAndEmptiedElements_AndF5Reloads()
        {
            string strFile = Write("other.dsc", "<Line id=\"first\"><Left>1px</Left></Line><Circle><Left>2px</Left></Circle>"
                + "<Date>2026-12-14</Date><File>pic.png</File>");
            // Answering supplies the file path to the dialog that the toolbar button opens, as a
            // user would choose it.
            Answering(() => Click(Child, "tsbtnXmlOeffnen_ButtonClick"), strFile);
            cTreeNode root = (cTreeNode)Tree.Nodes[0];
            // An attribute appears in the node text after the element name, and the file's element
            // order is kept.
            Assert.Equal("Line id=first|Circle|Date|File", string.Join("|", root.Nodes.Cast<TreeNode>().Select(n => n.Text)));

            DoubleClick(root);
            cTreeNode date = (cTreeNode)Node(root.Nodes, "Date").FirstNode;
            DoubleClick(date);
            Get<DateTimePicker>(Tree, "m_DateTimePicker").Value = new DateTime(2027, 1, 2);
            // The date is compared as a DateTime, so the check does not depend on the format
            // written into the node.
            Assert.Equal(new DateTime(2027, 1, 2), Convert.ToDateTime(date.Text));
            Tree.SelectedNode = Node(root.Nodes, "Circle", "Left");
            // Deleting its only child leaves Circle empty. The save must still write Circle as an
            // empty element rather than drop it.
            Key(Keys.Delete);
            Assert.True(Changed);
            Click(Child, "menuXmlSpeichern_Click");
            Assert.False(Changed);

            XmlDocument saved = new XmlDocument();
            saved.Load(strFile);
            // The attribute and the File value must survive the round trip through the tree.
            Assert.Equal("first", saved.SelectSingleNode("/WinFormM/Line/@id").Value);
            Assert.Equal("", saved.SelectSingleNode("/WinFormM/Circle").InnerXml);
            Assert.Equal("pic.png", saved.SelectSingleNode("/WinFormM/File").InnerText);

            // The file is rewritten behind the tree. F5 then replaces the tree with what is on
            // disk.
            Write("other.dsc", "<Text />");
            Tree.SelectedNode = root;
            Key(Keys.F5);
            Assert.Equal("Text", string.Join("|", Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text)));
        }

        [Fact]
        public void DraggedNode_IsMovedAfterTheTarget_AndTheDescriptionIsChanged()
        {
            Call(Child, "dateiXmlOeffnen", Write("drag.dsc", "<Line /><Circle /><Text />"));
            TreeNodeCollection nodes = Tree.Nodes[0].Nodes;
            Assert.False(Changed);
            TreeNode circle = nodes[1];
            // dragNode is set by reflection, as the drag start would set it, to name the node
            // being moved.
            Tree.GetType().GetField("dragNode", Any).SetValue(Tree, nodes[0]);
            // Drop coordinates are in screen pixels. The point lies 2 pixels inside Circle's
            // bounds, so the handler resolves Circle as the target.
            Point target = Tree.PointToScreen(new Point(circle.Bounds.X + 2, circle.Bounds.Y + 2));
            Call(Tree, "treeView1_DragDrop", Tree, new DragEventArgs(new DataObject(), 0, target.X, target.Y, DragDropEffects.Move, DragDropEffects.Move));
            // Line, dropped on Circle, lands right after it, and the move marks the description as
            // changed.
            Assert.Equal("Circle|Line|Text", string.Join("|", nodes.Cast<TreeNode>().Select(n => n.Text)));
            Assert.True(Changed);
        }

        [Fact]
        public void PenAndFillStyles_ThatArePartOfLongerNames_AreTakenAsNamed_AndEachLineEndGetsItsOwnCap()
        {
            // Each short name is part of a longer one in the same list, such as Dash in DashDot,
            // Round in RoundAnchor and Horizontal in LightHorizontal. A partial match would
            // therefore return the wrong style.
            string[] dash = { "Dash", "DashDot", "DashDotDot", "Dot" };
            string[] caps = { "Round", "RoundAnchor", "Square", "SquareAnchor" };
            string[] joins = { "Miter", "MiterClipped", "Round", "Bevel" };
            string[] fills = { "Horizontal", "LightHorizontal", "DashedVertical", "HorizontalBrick", "Cross", "DiagonalCross" };
            // Line i gets dash[i], caps[i] and joins[i], with ArrowAnchor as every end cap. The
            // six rectangles follow the four lines, which is why Take(4) and Skip(4) split the
            // shapes.
            Call(Child, "dateiXmlOeffnen", Write("styles.dsc", string.Concat(dash.Select((d, i) => "<Line><Pen><DashStyle>" + d + "</DashStyle><StartLineCap>"
                + caps[i] + "</StartLineCap><EndLineCap>ArrowAnchor</EndLineCap><LineJoin>" + joins[i] + "</LineJoin></Pen></Line>"))
                + string.Concat(fills.Select(f => "<Rectangle><Fill><FillStyle>" + f + "</FillStyle></Fill></Rectangle>"))));
            MdiChild1Panel2 panel = Get<MdiChild1Panel2>(Child, "MdiChild1Panel2");
            TreeNode[] shapes = Tree.Nodes[0].Nodes.Cast<TreeNode>().ToArray();
            Func<string, string[]> lines = m => shapes.Take(4).Select(l => Call(panel, "MdiChild1Panel2_Select" + m, l.Nodes).ToString()).ToArray();
            Assert.Equal(dash, lines("DashStyle"));
            // Start and end caps are read by one method that is given the element name, so both
            // ends are checked to get their own value.
            Func<string, string[]> ends = e => shapes.Take(4).Select(l => Call(panel, "MdiChild1Panel2_SelectStartEndLineCap", l.Nodes, e).ToString()).ToArray();
            Assert.Equal(caps, ends("StartLineCap"));
            Assert.Equal(Enumerable.Repeat("ArrowAnchor", 4), ends("EndLineCap"));
            Assert.Equal(joins, lines("LineJoin"));
            // The fills are compared as HatchStyle values parsed from the same names.
            Assert.Equal(fills.Select(f => Enum.Parse(typeof(System.Drawing.Drawing2D.HatchStyle), f)),
                shapes.Skip(4).Select(r => (object)((System.Drawing.Drawing2D.HatchBrush)Call(panel, "MdiChild1Panel2_SelectFill", r.Nodes)).HatchStyle));
        }

        [Fact]
        public void DropWithoutANodeDrag_LeavesTheTree()
        {
            // data from another program, or a second drop after the node drag's own
            Call(Child, "dateiXmlOeffnen", Write("drop.dsc", "<Line /><Circle />"));
            TreeNodeCollection nodes = Tree.Nodes[0].Nodes;
            Point target = Tree.PointToScreen(new Point(nodes[1].Bounds.X + 2, nodes[1].Bounds.Y + 2));
            // With dragNode unset, a file drop is data from outside the tree: the order stays the
            // same and nothing is marked as changed.
            Call(Tree, "treeView1_DragDrop", Tree, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { m_image }), 0, target.X, target.Y, DragDropEffects.Copy, DragDropEffects.Copy));
            Assert.Equal("Line|Circle", string.Join("|", nodes.Cast<TreeNode>().Select(n => n.Text)));
            Assert.False(Changed);
        }

        [Fact]
        public void ListEditor_LeftOrEnteredWithNoItemChosen_KeepsTheValue()
        {
            // Wavy and Odd match no item of the list editors, so neither list has an item chosen
            // when it opens. Leaving one editor and pressing Enter in the other both close without
            // a choice.
            Call(Child, "dateiXmlOeffnen", Write("list.dsc", "<Line><Pen><DashStyle>Wavy</DashStyle><LineJoin>Odd</LineJoin></Pen></Line>"));
            cTreeNode pen = Node(Tree.Nodes[0].Nodes, "Line", "Pen");
            DoubleClick(Node(pen.Nodes, "DashStyle").FirstNode);
            Call(Tree, "m_ListBoxSingle_Leave", Tree, EventArgs.Empty);
            DoubleClick(Node(pen.Nodes, "LineJoin").FirstNode);
            Call(Tree, "m_ListBoxSingle_KeyPress", Tree, new KeyPressEventArgs('\r'));
            Assert.Equal(new[] { "Wavy", "Odd" }, new[] { "DashStyle", "LineJoin" }.Select(n => Node(pen.Nodes, n).FirstNode.Text));
        }

        [Fact]
        public void PictureInASubfolder_KeepsTheSubfolderInItsRelativePath()
        {
            // The picture goes into a sub folder of the description's folder, which is created
            // here because this class does not create it in advance.
            string strPicture = Picture(Path.Combine(Directory.CreateDirectory(Path.Combine(m_dir, "sub")).FullName, "p.png"), 20, 20, Color.Red, System.Drawing.Imaging.ImageFormat.Png);
            Call(Child, "dateiXmlOeffnen", Write("sub.dsc", ""));
            Answering(() => Menu(Tree.Nodes[0], "Insert", "Image"), strPicture);
            // The path is stored relative to the description file with a backslash separator, so
            // the sub folder is kept.
            Assert.Equal(@"sub\p.png", Node(Tree.Nodes[0].Nodes, "Image", "Picture").FirstNode.Text);
        }

        [Fact]
        public void ImageAndXml_OpensACopyWithTheOverlayDrawnIn()
        {
            // At xRes 100, Right 0.5in is 50 pixels. The red rectangle therefore runs from x 20 to
            // 50 and from y 20 to 60, drawn with a 3-pixel pen.
            Call(Child, "dateiXmlOeffnen", Write("pic.dsc", "<Rectangle><Left>20px</Left><Top>20px</Top><Right>0.5in</Right><Bottom>60px</Bottom>"
                + "<Pen><Brush>Red</Brush><Thickness>3</Thickness></Pen></Rectangle>"));
            MdiChild1 image = Child;
            Click(image, "menuBildXmlSpeichern_Click");
            // The overlay is drawn into a new child, which becomes the active one.
            Assert.NotSame(image, Child);
            Bitmap copy = Get<Bitmap>(Child, "CurrentBmp");
            // Point (35, 20) lies on the top edge and (50, 40) on the right edge. Point (35, 40)
            // is inside the unfilled rectangle and stays white.
            Assert.Equal(Color.Red.ToArgb(), copy.GetPixel(35, 20).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), copy.GetPixel(50, 40).ToArgb());
            Assert.Equal(Color.White.ToArgb(), copy.GetPixel(35, 40).ToArgb());
            // The source image stays white at the same point, so only the copy carries the
            // overlay.
            Assert.Equal(Color.White.ToArgb(), Get<Bitmap>(image, "CurrentBmp").GetPixel(35, 20).ToArgb());
        }
    }
}
