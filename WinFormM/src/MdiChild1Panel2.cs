/*
 * Shows a bitmap at a zoom clamped to 0.1–10 inside a scrolling control framed by two rulers, and
 * paints over it the shapes, pictures and text described by the child nodes of the parent form's
 * tree view. Paint captures the parent MdiChild1, which CurrentBmp, Zoom and every status message
 * read through. It stores the image's client rectangle in m_drawRect and passes a combined scale
 * to PaintXml. PaintXml first loads DEFAULT and PRINT settings into shared fields, then asks the
 * Select helpers for each object's rectangle, pen, brush, font and text. Mouse tracking and
 * selections convert client points to bitmap pixels through m_drawRect, so they depend on a prior
 * paint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Options;

namespace WinFormM
{
    /// <summary>
    /// The designer code below docks two rulers along the top and left edges, turns on double
    /// buffering and the cross cursor, and wires this control's own Paint, MouseMove, MouseLeave
    /// and Scroll events to the handlers in this class.
    /// </summary>
    public class MdiChild1Panel2 : UserControl
    {
        /// <summary>
        /// Parent form reference, set by Paint and PaintXml only when ParentForm is an MdiChild1.
        /// It stays null before the first such paint, and CurrentBmp, Zoom and every FireMessage
        /// call dereference it.
        /// </summary>
        private MdiChild1 m_cMdiChild1;
        /// <summary>
        /// Bitmap pixel under the mouse, computed in MouseMove; -1 in both coordinates means the
        /// pointer is outside the drawn image or the parent is not known yet.
        /// </summary>
        private int m_nMousePositionX = -1;
        private int m_nMousePositionY = -1;
        /// <summary>
        /// Client rectangle the scaled bitmap occupied in the last Paint, including the scroll
        /// offset and the top-left border. Mouse tracking, selection conversion and Select All all
        /// measure from it, so it is stale until Paint has run with a bitmap.
        /// </summary>
        private Rectangle m_drawRect;
        /// <summary>
        /// Marching-ants helper attached to this control; it reports left and right clicks and
        /// rubber-band selections and draws or erases the ant path on request.
        /// </summary>
        private WelveVo.PELRITOMarchingAnts.PelritoMarchingAnts_NativeWindow native_Panel;
        /// <summary>
        /// Font from the DEFAULT node, already scaled by the paint zoom. This control owns it,
        /// disposes the previous one before replacing it on each paint, and lends it to text
        /// objects that have no font of their own.
        /// </summary>
        private Font m_fntDefaultFont;
        /// <summary>
        /// Color from the DEFAULT node; text uses it when its own color is Color.Empty, and shapes
        /// build their fallback pen brush from it.
        /// </summary>
        private Color m_clrDefaultColor = Color.Empty;
        /// <summary>
        /// Pen width from the DEFAULT node; -1 marks that none was read, and shapes whose pen node
        /// has no thickness take this value.
        /// </summary>
        private float m_fltDefaultWidth = -1.0F;
        /// <summary>
        /// Print settings read from the PRINT node during each overlay paint; this control only
        /// stores them and exposes them through Preview, ImgZoom and ImgPosition.
        /// </summary>
        private bool m_bPreview;
        /// <summary>
        /// Stays true unless a PRINT node's zoom value equals strZoomNo.
        /// </summary>
        private bool m_bZoom = true;
        private Position m_nPosition;
        /// <summary>
        /// Margins around the image: Left and Top offset the image and every overlay object, while
        /// Width and Height serve as right and bottom margins when the scroll size is computed.
        /// </summary>
        private Rectangle m_nBorders;
        /// <summary>
        /// Last selection in bitmap pixels; DisplaySelectedRectangle writes the field directly,
        /// while the selectedRectangle setter also erases the ant path when given an empty
        /// rectangle.
        /// </summary>
        private Rectangle _selRect = new Rectangle(0, 0, 0, 0);
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// ruler1 runs horizontally along the top and ruler2 vertically down the left side; Paint
        /// resizes both to the scaled image and hands them the current zoom on every paint.
        /// </summary>
        private Ruler ruler1;
        private Ruler ruler2;
        
        //***********************************************************************
        //***********************************************************************

        public MdiChild1Panel2()
        {
            // Must run first because it creates ruler1 and ruler2, which the event wiring below
            // subscribes to.
            InitializeComponent();
            
            // Left and Top of 40 place the image just past the 39-pixel-thick rulers; Width and
            // Height of 3 add a small right and bottom margin to the scroll area.
            this.PaintBorders = new Rectangle(40, 40, 3, 3);
            if (!this.DesignMode)
            {
                this.MdiChild1Panel2_Initialise();
            }
            // Each ruler forwards a scale-mode change to the other, so both show the same unit.
            ruler1.ScaleModeChanged += new Ruler.ScaleModeChangedEvent(this.ruler1_ScaleModeChanged);
            ruler2.ScaleModeChanged += new Ruler.ScaleModeChangedEvent(this.ruler2_ScaleModeChanged);
            
            // The helper is bound to this control; left-button ant drawing is switched on and
            // right-button ant drawing off. All six events go to the handlers below, and only the
            // left region selection changes any state.
            native_Panel = new WelveVo.PELRITOMarchingAnts.PelritoMarchingAnts_NativeWindow(this);
            native_Panel.Enabled = true;
            native_Panel.AntsActive = true;
            native_Panel.Right_AntsActive = false;
            native_Panel.ClickEvent += new WelveVo.PELRITOMarchingAnts.ClickEventHandler(this._Panel_ClickEvent);
            native_Panel.RegionDeselectEvent += new WelveVo.PELRITOMarchingAnts.RegionDeselectEventHandler(this._RegionDeselectEvent);
            native_Panel.RegionSelectEvent += new WelveVo.PELRITOMarchingAnts.RegionSelectEventHandler(this._Panel_RegionSelectEvent);
            native_Panel.RightClickEvent += new WelveVo.PELRITOMarchingAnts.RightClickEventHandler(this._Panel_RightClickEvent);
            native_Panel.RightRegionDeselectEvent += new WelveVo.PELRITOMarchingAnts.RightRegionDeselectEventHandler(this._RightRegionDeselectEvent);
            native_Panel.RightRegionSelectEvent += new WelveVo.PELRITOMarchingAnts.RightRegionSelectEventHandler(this._Panel_RightRegionSelectEvent);
        }

        //***********************************************************************
        //***********************************************************************

        private void MdiChild1Panel2_Initialise()
        {
        }

        //***********************************************************************
        //***********************************************************************
        //***********************************************************************
        //***********************************************************************

        internal Boolean Preview
        {
            get { return this.m_bPreview; }
            set { this.m_bPreview = value; }
        }

        internal Boolean ImgZoom
        {
            get { return this.m_bZoom; }
            set { this.m_bZoom = value; }
        }

        internal Position ImgPosition
        {
            get { return this.m_nPosition; }
            set { this.m_nPosition = value; }
        }

        //***********************************************************************
        //***********************************************************************

        /// <summary>
        /// Gets/Sets The Selected Rectangle.
        /// </summary>
        /// <returns>Returns System.Drawing.Rectangle</returns>
        internal Rectangle selectedRectangle
        {
            get { return this._selRect; }
            set {
                this._selRect = value;
                // An empty rectangle clears the on-screen ant path as well, so the stored
                // selection and the visible one stay in step; a non-empty value leaves the drawn
                // path as it is.
                if (this._selRect.IsEmpty)
                    this.native_Panel.EraseAntPath();
            }
        }

        //***********************************************************************
        //***********************************************************************

        internal Rectangle PaintBorders
        {
            get { return this.m_nBorders; }
            set { this.m_nBorders = value; }
        }

        //***********************************************************************
        //***********************************************************************

        internal Bitmap CurrentBmp
        {
            // Reads through the parent form, so this property and Zoom throw a
            // NullReferenceException until a Paint with an MdiChild1 parent has set m_cMdiChild1.
            get { return this.m_cMdiChild1.CurrentBmp; }
        }

        //***********************************************************************
        //***********************************************************************

        internal double Zoom
        {
            // The zoom lives on the parent form; Paint clamps it into 0.1 to 10 through this
            // setter, and the mouse and selection conversions divide by it.
            get { return this.m_cMdiChild1.Zoom; }
            set { this.m_cMdiChild1.Zoom = value; }
        }

        //***********************************************************************
        //***********************************************************************
        //***********************************************************************
        //***********************************************************************

        #region "CommHndlrs"

        void ruler1_ScaleModeChanged(object sender, Ruler.ScaleModeChangedEventArgs e)
        {
            // The inequality check ends the exchange: when ruler2 echoes the change back, both
            // rulers already match and nothing is set again.
            if (this.ruler2.ScaleMode != this.ruler1.ScaleMode)
                this.ruler2.ScaleMode = this.ruler1.ScaleMode;
        }

        void ruler2_ScaleModeChanged(object sender, Ruler.ScaleModeChangedEventArgs e)
        {
            if (this.ruler1.ScaleMode != this.ruler2.ScaleMode)
                this.ruler1.ScaleMode = this.ruler2.ScaleMode;
        }

        //***********************************************************************
        //***********************************************************************

        private void _Panel_ClickEvent(System.Object sender, System.Drawing.Point ClickedPoint)
        {
            // A left click is only traced; no state of this control changes.
            Options.Options.writeTrace(Options.OptionsTrace.debug, "Panel =>>LeftClick<<=  Point == " + ClickedPoint.ToString());
        }

        //***********************************************************************

        private void _Panel_RegionSelectEvent(System.Object sender, System.Drawing.Rectangle SelectedRect)
        {
            // Only a left-button region selection is acted on. It is converted into bitmap pixels,
            // and only while a bitmap is loaded, because the conversion caps the result at the
            // bitmap size.
            Options.Options.writeTrace(Options.OptionsTrace.debug, "Panel =>>Left_Selected<<=  Region == " + SelectedRect.ToString());
            if ((this.CurrentBmp != null))
                this.MdiChild1Panel2_DisplaySelectedRectangle(SelectedRect);
        }

        //***********************************************************************

        private void _Panel_RightClickEvent(System.Object sender, System.Drawing.Point ClickedPoint)
        {
            Options.Options.writeTrace(Options.OptionsTrace.debug, "Panel =>>RightClick<<=  Point == " + ClickedPoint.ToString());
        }

        //***********************************************************************

        private void _Panel_RightRegionSelectEvent(System.Object sender, System.Drawing.Rectangle SelectedRect)
        {
            Options.Options.writeTrace(Options.OptionsTrace.debug, "Panel =>>Right_Selected<<=  Region == " + SelectedRect.ToString());
        }
        
        //***********************************************************************

        private void _RegionDeselectEvent(System.Object sender, System.Drawing.Point ClickedPoint)
        {
            // Deselect events are only traced; _selRect keeps the last selection until something
            // assigns it.
            Options.Options.writeTrace(Options.OptionsTrace.debug, "=>>Left_Deselected<<=  Point == " + ClickedPoint.ToString());
        }

        //***********************************************************************

        private void _RightRegionDeselectEvent(System.Object sender, System.Drawing.Point ClickedPoint)
        {
            Options.Options.writeTrace(Options.OptionsTrace.debug, "=>>Right_Deselected<<=  Point == " + ClickedPoint.ToString());
        }
        #endregion

        //***********************************************************************
        //***********************************************************************
        //***********************************************************************
        //***********************************************************************

        #region "PainHndlr"

        private void MdiChild1Panel2_Paint(System.Object sender, PaintEventArgs e)
        {
            // Painting happens only when the control sits on an MdiChild1 that has a bitmap;
            // otherwise the surface is left untouched, m_drawRect keeps its old value and nothing
            // else runs.
            if ((this.ParentForm is MdiChild1))
            {
                // Refreshed on every paint because CurrentBmp, Zoom and every FireMessage call in
                // this control read through it.
                this.m_cMdiChild1 = ((MdiChild1)this.ParentForm);
                if ((this.CurrentBmp != null))
                {
                    // A stored value of -1, after truncation to int, resets the zoom to 1; any
                    // other stored value leaves the current zoom unchanged.
                    int nVal = (int)this.m_cMdiChild1.ReadViewZoomFromRegistry();
                    if ((nVal == -1))
                    {
                        this.Zoom = 1.0F;
                    }
                    //***********************************************************************
                    //***********************************************************************
                    if (this.Zoom < 0.1 | this.Zoom > 10)
                    {
                        // An out-of-range zoom is clamped, 25 becoming 10 and 0.05 becoming 0.1.
                        // The paint is then abandoned after Invalidate, so the next paint draws
                        // with the clamped value instead of this one.
                        if (this.Zoom < 0.1) this.Zoom = 0.1;
                        if (this.Zoom > 10) this.Zoom = 10;
                        this.Invalidate();
                        return;
                    }


                    // Scaled image size, truncated: a 200 by 100 bitmap at zoom 1.5 gives 300 by
                    // 150.
                    int intWidth = (int)(this.CurrentBmp.Width * this.Zoom);
                    int intHeight = (int)(this.CurrentBmp.Height * this.Zoom);
                    // Scroll area equals the scaled image plus both margins: with the borders
                    // 40,40,3,3 that 300 by 150 image needs 343 by 193 before scroll bars appear.
                    this.AutoScrollMinSize = new Size((intWidth + this.PaintBorders.Left + this.PaintBorders.Width), (intHeight + this.PaintBorders.Top + this.PaintBorders.Height));

                    Graphics g = e.Graphics;
                    // The whole surface is cleared first, so areas outside the image and leftovers
                    // from a previous, larger zoom show gray.
                    g.Clear(Color.DarkGray);
                    // AutoScrollPosition is zero or negative once scrolled, so adding it moves the
                    // image up and left; at a scroll of (-20,-10) the image starts at (20,30).
                    this.m_drawRect = new Rectangle(this.AutoScrollPosition.X + this.PaintBorders.Left
                                                   , this.AutoScrollPosition.Y + this.PaintBorders.Top
                                                   , intWidth
                                                   , intHeight);
                    try
                    {
                        // A failure to draw the bitmap is reported through the parent as an error,
                        // and painting continues with the rulers and the overlay.
                        g.DrawImage(this.CurrentBmp, this.m_drawRect);
                    }
                    catch (Exception ex)
                    {
                        this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                    }


                    // The horizontal ruler takes the scaled width and the vertical ruler the
                    // scaled height, and both get the zoom so their ticks line up with the drawn
                    // image.
                    this.ruler1.Size = new Size(intWidth, this.ruler1.Size.Height);
                    this.ruler2.Size = new Size(this.ruler2.Size.Width, intHeight);

                    this.ruler1.ZoomFactor = this.Zoom;
                    this.ruler2.ZoomFactor = this.Zoom;

                    // Overlay coordinates are scaled by the bitmap's horizontal DPI over the
                    // tree's ImgXRes, times the view zoom: a 300 DPI bitmap, ImgXRes 150 and zoom
                    // 0.5 give 2 × 0.5 = 1. The division is done in floating point because
                    // HorizontalResolution is a float.
                    int imgXRes = this.m_cMdiChild1.m_cTreeView.ImgXRes;

                    double dZoom = (this.CurrentBmp.HorizontalResolution / imgXRes);
                    dZoom *= this.Zoom;
                    
                    // PaintXml reads the first root node without a check, so it is only called
                    // when the tree has at least one node.
                    if ((this.m_cMdiChild1.m_cTreeView.Nodes.Count > 0))
                    {
                        this.MdiChild1Panel2_PaintXml(g, dZoom, this.m_cMdiChild1.m_cTreeView);
                    }
                }
            }
        }

        //***********************************************************************

        internal void MdiChild1Panel2_PaintXml(Graphics g, double dZoom, cTreeView tree)
        {
            // Takes the parent again because this method is internal and can be reached without a
            // preceding Paint; if the parent is not an MdiChild1, the previous reference, possibly
            // null, is kept.
            if ((this.ParentForm is MdiChild1))
            {
                this.m_cMdiChild1 = ((MdiChild1)this.ParentForm);
            }

            // defIdx and viewIdx record where the DEFAULT and PRINT nodes sit in the collection;
            // nodeC counts positions and starts at -1 so the first node gets index 0.
            int defIdx = -1;
            int viewIdx = -1;
            int nodeC = -1;
            TreeNodeCollection tnExtCollection = default(TreeNodeCollection);
            cTreeNode tn = (cTreeNode)tree.Nodes[0];

            // When the first root node is a DTD node, the objects live under the second root node,
            // which must then exist; otherwise they live under the first root node.
            if (tn.ObjectType == ObjectType.DTD)
            {
                tnExtCollection = tree.Nodes[1].Nodes;
                
            }
            else
            {
                tnExtCollection = tree.Nodes[0].Nodes;
            }

            if ((tnExtCollection.Count != 0))
            {
                // First pass: only DEFAULT and PRINT nodes are read here, and objects are painted
                // in the second pass, so the defaults are in place before any object falls back on
                // them.
                foreach (cTreeNode t in tnExtCollection)
                {
                    nodeC = nodeC + 1;

                    TreeNodeCollection tnDef;
                    TreeNodeCollection tnView;
                    switch (t.ObjectType)
                    {
                        case ObjectType.DEFAULT:
                            // Defaults carry over between paints: without a DEFAULT node, the
                            // values left by an earlier paint are used, starting at null,
                            // Color.Empty and -1.
                            defIdx = nodeC;
                            tnDef = tnExtCollection[defIdx].Nodes;

                            //Font
                            if ((this.m_fntDefaultFont != null)) this.m_fntDefaultFont.Dispose();
                            // The old default font was disposed just above because this runs on
                            // every paint. If the DEFAULT node has no usable font, this becomes
                            // null, and text objects without their own font are then skipped.
                            this.m_fntDefaultFont = this.MdiChild1Panel2_SelectFont(tnDef, dZoom);

                            //Color
                            this.m_clrDefaultColor = this.MdiChild1Panel2_SelectColor(tnDef);

                            //Width
                            this.m_fltDefaultWidth = MdiChild1Panel2_SelectWidth(tnDef);
                            break;
                        case ObjectType.PRINT:
                            // The PRINT settings are only stored in properties; nothing in this
                            // painting code reads them.
                            viewIdx = nodeC;
                            tnView = tnExtCollection[viewIdx].Nodes;

                            //Preview Borders
                            this.Preview = this.MdiChild1Panel2_SelectPreview(tnView);

                            //Image Zoom
                            this.ImgZoom = this.MdiChild1Panel2_SelectZoom(tnView);

                            //Position
                            this.ImgPosition = this.MdiChild1Panel2_SelectPosition(tnView);
                            break;
                        // Comment and file nodes carry nothing for this pass; in the second pass
                        // they match no shape case and are not painted.
                        case ObjectType.COMMENT:
                            break;
                        case ObjectType.FILE:
                            break;
                    }
                    

                    //get out as soon as both indexes are gotten
                    if (defIdx != -1 && viewIdx != -1)
                    {
                        // The scan stops once both a DEFAULT and a PRINT node have been seen; if
                        // either is missing, it walks the whole collection.
                        break;
                    }
                }
            }
            

            //=== doin objects ===
            foreach (cTreeNode t in tnExtCollection)
            {
                // Second pass: every node, DEFAULT and PRINT included, has its rectangle read,
                // which also clears the state marks on its edge children; only the five shape
                // types are then painted.
                TreeNodeCollection tnCollection = t.Nodes;
                Rectangle r = this.MdiChild1Panel2_SelectRectangle(tree, tnCollection);
                Point pAutoScroll = this.AutoScrollPosition;
            
                // Overlay units become client pixels as value × dZoom, truncated, plus the scroll
                // offset, and the paint helpers then add the border. With X 100, dZoom 1.5 and
                // scroll -10, X becomes 140 and is drawn at 180 with the 40 border.
                r.X = pAutoScroll.X + (int)(r.X * dZoom);
                r.Y = this.AutoScrollPosition.Y + (int)(r.Y * dZoom);
                r.Width = (int)(r.Width * dZoom);
                r.Height = (int)(r.Height * dZoom);

                switch (t.ObjectType)
                {
                    // Each paint helper receives the object's own child nodes and reads its style
                    // from them, falling back to the defaults read in the first pass.
                    case ObjectType.LINE:
                        this.MdiChild1Panel2_PaintLine(g, r, tnCollection);
                        break;
                    case ObjectType.RECT:
                        this.MdiChild1Panel2_PaintRect(g, r, tnCollection);
                        break;
                    case ObjectType.CIRC:
                        this.MdiChild1Panel2_PaintEllipse(g, r, tnCollection);
                        break;
                    case ObjectType.IMAGE:
                        this.MdiChild1Panel2_PaintImage(g, r, tnCollection);
                        break;
                    case ObjectType.TEXT:
                        this.MdiChild1Panel2_PaintText(g, r, tnCollection, dZoom);
                        break;
                }
            }
        }
        //***********************************************************************

        private void MdiChild1Panel2_PaintLine(Graphics g, Rectangle r, TreeNodeCollection tnNodes)
        {
            // A line uses its rectangle as two end points, from the top-left corner to the
            // bottom-right one, so a right edge left of the left edge draws the line toward the
            // left.
            Pen p = null;

            //thickness
            float fltPenWidth = this.MdiChild1Panel2_SelectThickness(tnNodes);
            // -1 is the no-thickness marker from SelectThickness, and the DEFAULT width replaces
            // it.
            if ((fltPenWidth == -1.0F)) fltPenWidth = this.m_fltDefaultWidth;

            //brush=color
            Brush b = this.MdiChild1Panel2_SelectBrush(tnNodes);
            // Without a pen brush the DEFAULT color is used, so b is not null past this point and
            // the pen below is always created.
            if ((b == null)) b = new SolidBrush(this.m_clrDefaultColor);
            
            if ((b != null))
            {
                // The pen takes its color from the brush. Each style property falls back to its
                // helper's default when the pen node lacks it: Flat dash cap, Solid dash style,
                // Flat caps, Bevel join and miter limit 1.
                p = new Pen(b, fltPenWidth);
                p.DashCap = this.MdiChild1Panel2_SelectDashCap(tnNodes);
                p.DashStyle = this.MdiChild1Panel2_SelectDashStyle(tnNodes);
                // Both caps use one lookup, which is told by the name passed in which cap node to
                // read.
                p.EndCap = this.MdiChild1Panel2_SelectStartEndLineCap(tnNodes, cTreeNode.strEndLineCap);
                p.StartCap = this.MdiChild1Panel2_SelectStartEndLineCap(tnNodes, cTreeNode.strStartLineCap);
                p.LineJoin = this.MdiChild1Panel2_SelectLineJoin(tnNodes);
                p.MiterLimit = this.MdiChild1Panel2_SelectMiterLimit(tnNodes);
            }

            g.DrawLine(p
                     , r.Left + this.PaintBorders.Left
                     , r.Top + this.PaintBorders.Top
                     , r.Right + this.PaintBorders.Left
                     , r.Bottom + this.PaintBorders.Top);
            // Pen and brush are created per object and per paint, so both are disposed right after
            // drawing.
            p.Dispose();
            b.Dispose();
        }

        //***********************************************************************

        private void MdiChild1Panel2_PaintRect(Graphics g, Rectangle r, TreeNodeCollection tnNodes)
        {
            // Same pen setup as for lines; the outline's top-left corner is moved by the border,
            // and the width and height are used as given.
            Pen p = null;

            //thickness
            float fltPenWidth = this.MdiChild1Panel2_SelectThickness(tnNodes);
            if ((fltPenWidth == -1.0F)) fltPenWidth = this.m_fltDefaultWidth;

            //brush=color
            Brush b = this.MdiChild1Panel2_SelectBrush(tnNodes);
            if ((b == null)) b = new SolidBrush(this.m_clrDefaultColor);

            if ((b != null))
            {
                p = new Pen(b, fltPenWidth);
                p.DashCap = this.MdiChild1Panel2_SelectDashCap(tnNodes);
                p.DashStyle = this.MdiChild1Panel2_SelectDashStyle(tnNodes);
                p.EndCap = this.MdiChild1Panel2_SelectStartEndLineCap(tnNodes, cTreeNode.strEndLineCap);
                p.StartCap = this.MdiChild1Panel2_SelectStartEndLineCap(tnNodes, cTreeNode.strStartLineCap);
                p.LineJoin = this.MdiChild1Panel2_SelectLineJoin(tnNodes);
                p.MiterLimit = this.MdiChild1Panel2_SelectMiterLimit(tnNodes);
            }
            g.DrawRectangle(p
                          , r.Left + this.PaintBorders.Left
                          , r.Top + this.PaintBorders.Top
                          , r.Width
                          , r.Height);
            p.Dispose();
            b.Dispose();

            //fill
            Brush fBrush = this.MdiChild1Panel2_SelectFill(tnNodes);
            // The fill is optional, because SelectFill returns null without a fill node. It is
            // painted after the outline over the same area, so it covers the inner part of a thick
            // outline.
            if ((fBrush != null))
                g.FillRectangle(fBrush
                              , r.Left + this.PaintBorders.Left
                              , r.Top + this.PaintBorders.Top
                              , r.Width
                              , r.Height);
            if ((fBrush != null)) fBrush.Dispose();
        }

        //***********************************************************************

        private void MdiChild1Panel2_PaintEllipse(Graphics g, Rectangle r, TreeNodeCollection tnNodes)
        {
            // Same steps as the rectangle, but drawing the ellipse inscribed in the rectangle; the
            // optional fill is again painted after and over the outline.
            Pen p = null;
            
            //thickness
            float fltPenWidth = this.MdiChild1Panel2_SelectThickness(tnNodes);
            if ((fltPenWidth == -1.0F)) fltPenWidth = this.m_fltDefaultWidth;

            //brush=color
            Brush b = this.MdiChild1Panel2_SelectBrush(tnNodes);
            if ((b == null)) b = new SolidBrush(this.m_clrDefaultColor);

            if ((b != null))
            {
                p = new Pen(b, fltPenWidth);
                p.DashCap = this.MdiChild1Panel2_SelectDashCap(tnNodes);
                p.DashStyle = this.MdiChild1Panel2_SelectDashStyle(tnNodes);
                p.EndCap = this.MdiChild1Panel2_SelectStartEndLineCap(tnNodes, cTreeNode.strEndLineCap);
                p.StartCap = this.MdiChild1Panel2_SelectStartEndLineCap(tnNodes, cTreeNode.strStartLineCap);
                p.LineJoin = this.MdiChild1Panel2_SelectLineJoin(tnNodes);
                p.MiterLimit = this.MdiChild1Panel2_SelectMiterLimit(tnNodes);
            }
            g.DrawEllipse(p
                          , r.Left + this.PaintBorders.Left
                          , r.Top + this.PaintBorders.Top
                          , r.Width
                          , r.Height);
            p.Dispose();
            b.Dispose();

            //fill
            Brush fBrush = this.MdiChild1Panel2_SelectFill(tnNodes);
            if ((fBrush != null))
                g.FillEllipse(fBrush
                              , r.Left + this.PaintBorders.Left
                              , r.Top + this.PaintBorders.Top
                              , r.Width
                              , r.Height);
            if ((fBrush != null)) fBrush.Dispose();
        }

        //***********************************************************************

        private void MdiChild1Panel2_PaintImage(Graphics g, Rectangle r, TreeNodeCollection tnNodes)
        {
            // The bitmap is loaded from disk on each paint and disposed after drawing; nothing is
            // drawn when the picture node is missing or the file fails to load.
            Bitmap b = this.MdiChild1Panel2_SelectImage(tnNodes);
            if ((b != null))
            {

                RectangleF rF = new RectangleF(r.Left + this.PaintBorders.Left
                              , r.Top + this.PaintBorders.Top
                              , r.Width
                              , r.Height);

                // A zero-size rectangle means no size was given, so the picture is drawn at the
                // size GDI+ derives from its pixel size and resolution; otherwise it is stretched
                // into the rectangle.
                if (r.Width == 0 && r.Height == 0)
                {
                    g.DrawImage(b, rF.Left, rF.Top);
                }
                else
                {
                    g.DrawImage(b, rF);
                }
                b.Dispose();
            }
        }

        //***********************************************************************

        private void MdiChild1Panel2_PaintText(Graphics g, Rectangle r, TreeNodeCollection tnNodes, double dZoom)
        {
            // The object's own font, scaled by dZoom, wins; otherwise the DEFAULT font is used,
            // and with neither the text is not drawn.
            Font f = this.MdiChild1Panel2_SelectFont(tnNodes, dZoom);
            if ((f == null)) f = this.m_fntDefaultFont;

            if ((f != null))
            {
                Color c = Color.Empty;
                c = this.MdiChild1Panel2_SelectColor(tnNodes);
                // Color.Empty marks that no color was given, so the DEFAULT color replaces it.
                if ((c == Color.Empty)) c = this.m_clrDefaultColor;
                
                SolidBrush b = new SolidBrush(c);
                
                // A missing description draws an empty string.
                string s = this.MdiChild1Panel2_SelectDescription(tnNodes);
                RectangleF rF = new RectangleF(r.Left + this.PaintBorders.Left
                              , r.Top + this.PaintBorders.Top
                              , r.Width
                              , r.Height);
                // With a zero-size rectangle the text is drawn from its top-left point without
                // wrapping; otherwise it wraps inside the rectangle.
                if (r.Width == 0 && r.Height == 0)
                {
                    g.DrawString(s, f, b, rF.Left, rF.Top);
                }
                else
                {
                    g.DrawString(s, f, b, rF);
                }
                b.Dispose();
                // The default font is shared across objects and paints, so only a font made for
                // this object is disposed.
                if ((f != this.m_fntDefaultFont)) f.Dispose();
            }
        }
        #endregion

        //***********************************************************************
        //***********************************************************************
        //***********************************************************************
        //***********************************************************************

        #region "SelectSth"
        
        private Rectangle MdiChild1Panel2_SelectRectangle(cTreeView tree, TreeNodeCollection tnNodes)
        {
            // Starts at all zeros, so a missing edge keeps 0. Right and Bottom become a width and
            // height by subtracting the X and Y read so far, so Left must precede Right and Top
            // precede Bottom. Left 10 and Right 50 give X 10 and Width 40; with Right first, Width
            // would be 50.
            Rectangle r = new Rectangle(0, 0, 0, 0);
            string s;
            foreach (cTreeNode t in tnNodes)
            {
                // Each edge node's mark is cleared before reading, so an earlier error mark
                // disappears once the value parses.
                t.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                try
                {
                    if (t.Text.ToLower() == cTreeNode.strLeft.ToLower())
                    {
                        // The value is converted through the tree into the unit named by
                        // strSplitU[0], and the last two characters are cut off before the integer
                        // parse. The converted text must therefore end in a two-character suffix
                        // and hold a whole number; a decimal makes Convert.ToInt32 throw.
                        s = tree.cTreeView_ChangeMeasurementUnit(t.FirstNode.Text, cTreeView.strSplitU[0]);
                        r.X = Convert.ToInt32(s.Substring(0, s.Length - 2));
                    }
                    else if ((t.Text.ToLower() == cTreeNode.strTop.ToLower()))
                    {
                        s = tree.cTreeView_ChangeMeasurementUnit(t.FirstNode.Text, cTreeView.strSplitU[0]);
                        r.Y = Convert.ToInt32(s.Substring(0, s.Length - 2));
                    }
                    else if ((t.Text.ToLower() == cTreeNode.strRight.ToLower()))
                    {
                        s = tree.cTreeView_ChangeMeasurementUnit(t.FirstNode.Text, cTreeView.strSplitU[0]);
                        r.Width = Convert.ToInt32(s.Substring(0, s.Length - 2)) - r.X;
                    }
                    else if ((t.Text.ToLower() == cTreeNode.strBottom.ToLower()))
                    {
                        s = tree.cTreeView_ChangeMeasurementUnit(t.FirstNode.Text, cTreeView.strSplitU[0]);
                        r.Height = Convert.ToInt32(s.Substring(0, s.Length - 2)) - r.Y;
                    }
                }
                catch (Exception ex)
                {
                    // The first failure is reported, marks that edge node as an error and ends the
                    // scan, so edges after it keep 0.
                    this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                    t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                    break;
                }
            }
            return r;
        }

        //***********************************************************************

        private Brush MdiChild1Panel2_SelectFill(TreeNodeCollection tnNodes)
        {
            // Colors start as Color.Empty, which is fully transparent, so a missing foreground or
            // background leaves that part of the hatch invisible; the style starts as Horizontal.
            Color HatchForeColor = Color.Empty;
            Color HatchBackColor = Color.Empty;
            HatchStyle hStyle = HatchStyle.Horizontal;
            HatchBrush hBrush = null;

            foreach (cTreeNode t in tnNodes)
            {
                // A brush is built for each fill node after all its children are read, and the
                // last fill node's brush is returned; without a fill node the result is null.
                if ((t.Text.ToLower() == cTreeNode.strFill.ToLower()))
                {
                    TreeNodeCollection tnFill = t.Nodes;
                    foreach (cTreeNode tnn in tnFill)
                    {
                        tnn.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                        //foreground color
                        if ((tnn.Text.ToLower() == cTreeNode.strForeGround.ToLower()))
                        {
                            try
                            {
                                // A value starting with # is read as eight hex digits in alpha,
                                // red, green, blue order, so #80FF0000 gives alpha 128, red 255,
                                // green 0 and blue 0. Shorter text makes Substring throw. Such
                                // colors are accepted but reported and marked as info because they
                                // carry no name.
                                if ((tnn.FirstNode.Text.Substring(0, 1) == "#"))
                                {
                                    string sA = tnn.FirstNode.Text.Substring(1, 2);
                                    string sR = tnn.FirstNode.Text.Substring(3, 2);
                                    string sG = tnn.FirstNode.Text.Substring(5, 2);
                                    string sB = tnn.FirstNode.Text.Substring(7, 2);
                                    int A = Convert.ToInt32(sA, 16);
                                    int R = Convert.ToInt32(sR, 16);
                                    int G = Convert.ToInt32(sG, 16);
                                    int B = Convert.ToInt32(sB, 16);
                                    HatchForeColor = Color.FromArgb(A, R, G, B);
                                    this.m_cMdiChild1.FireMessage(this, tnn.FirstNode.Text + Resourcen.strColorNotNamed, false, 0);
                                    tnn.setStateImageIndex = cTreeNode.TNSII.INFO;
                                }
                                else
                                {
                                    // Any other value must be a known color name; Color.FromName
                                    // accepts any text, so IsKnownColor is checked and an unknown
                                    // name becomes an error.
                                    HatchForeColor = Color.FromName(tnn.FirstNode.Text);
                                    if ((!HatchForeColor.IsKnownColor))
                                    {
                                        throw new Exception(Resourcen.strColorUnknown);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                                tnn.setStateImageIndex = cTreeNode.TNSII.ERROR;
                            }
                        }

                        //background color
                        else if ((tnn.Text.ToLower() == cTreeNode.strBackGround.ToLower()))
                        {
                            try
                            {
                                // Parsed by the same rules as the foreground color, with the info
                                // or error mark on this background node.
                                if ((tnn.FirstNode.Text.Substring(0, 1) == "#"))
                                {
                                    string sA = tnn.FirstNode.Text.Substring(1, 2);
                                    string sR = tnn.FirstNode.Text.Substring(3, 2);
                                    string sG = tnn.FirstNode.Text.Substring(5, 2);
                                    string sB = tnn.FirstNode.Text.Substring(7, 2);
                                    int A = Convert.ToInt32(sA, 16);
                                    int R = Convert.ToInt32(sR, 16);
                                    int G = Convert.ToInt32(sG, 16);
                                    int B = Convert.ToInt32(sB, 16);
                                    HatchBackColor = Color.FromArgb(A, R, G, B);
                                    this.m_cMdiChild1.FireMessage(this, tnn.FirstNode.Text + Resourcen.strColorNotNamed, false, 0);
                                    tnn.setStateImageIndex = cTreeNode.TNSII.INFO;
                                }
                                else
                                {
                                    HatchBackColor = Color.FromName(tnn.FirstNode.Text);
                                    if ((!HatchBackColor.IsKnownColor))
                                    {
                                        throw new Exception(Resourcen.strColorUnknown);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                                tnn.setStateImageIndex = cTreeNode.TNSII.ERROR;
                            }
                        }

                        //fillstyle
                        else if ((tnn.Text.ToLower() == cTreeNode.strFillStyle.ToLower()))
                        {
                            try
                            {
                                // The lower-cased value is compared with lower-cased names, and
                                // IndexOf also ignores case, so the style name may be written in
                                // any case.
                                string s = tnn.FirstNode.Text.ToLower();

                                // Matching is by substring and the first hit wins, so Horizontal,
                                // Vertical and Cross, which are part of longer names, must match the
                                // whole value. A value that matches nothing keeps the previous
                                // style, which starts as Horizontal.
                                if (s == cTreeNode.strFillStyleHorizontal.ToLower())
                                { hStyle = HatchStyle.Horizontal; }
                                else if (s == cTreeNode.strFillStyleVertical.ToLower())
                                { hStyle = HatchStyle.Vertical; }
                                else if (s.IndexOf(cTreeNode.strFillStyleForwardDiagonal.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.ForwardDiagonal; }
                                else if (s.IndexOf(cTreeNode.strFillStyleBackwardDiagonal.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.BackwardDiagonal; }
                                else if (s == cTreeNode.strFillStyleCross.ToLower())
                                { hStyle = HatchStyle.Cross; }
                                else if (s.IndexOf(cTreeNode.strFillStyleDiagonalCross.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.DiagonalCross; }
                                else if (s.IndexOf(cTreeNode.strFillStylePercent05.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Percent05; }
                                else if (s.IndexOf(cTreeNode.strFillStylePercent10.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Percent10; }
                                else if (s.IndexOf(cTreeNode.strFillStylePercent20.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Percent20; }
                                else if (s.IndexOf(cTreeNode.strFillStylePercent25.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Percent25; }
                                else if (s.IndexOf(cTreeNode.strFillStylePercent30.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Percent30; }
                                else if (s.IndexOf(cTreeNode.strFillStylePercent40.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Percent40; }
                                else if (s.IndexOf(cTreeNode.strFillStylePercent50.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Percent50; }
                                else if (s.IndexOf(cTreeNode.strFillStylePercent60.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Percent60; }
                                else if (s.IndexOf(cTreeNode.strFillStylePercent70.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Percent70; }
                                else if (s.IndexOf(cTreeNode.strFillStylePercent75.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Percent75; }
                                else if (s.IndexOf(cTreeNode.strFillStylePercent80.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Percent80; }
                                else if (s.IndexOf(cTreeNode.strFillStylePercent90.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Percent90; }
                                else if (s.IndexOf(cTreeNode.strFillStyleLightDownwardDiagonal.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.LightDownwardDiagonal; }
                                else if (s.IndexOf(cTreeNode.strFillStyleLightUpwardDiagonal.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.LightUpwardDiagonal; }
                                else if (s.IndexOf(cTreeNode.strFillStyleDarkDownwardDiagonal.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.DarkDownwardDiagonal; }
                                else if (s.IndexOf(cTreeNode.strFillStyleDarkUpwardDiagonal.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.DarkUpwardDiagonal; }
                                else if (s.IndexOf(cTreeNode.strFillStyleWideDownwardDiagonal.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.WideDownwardDiagonal; }
                                else if (s.IndexOf(cTreeNode.strFillStyleWideUpwardDiagonal.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.WideUpwardDiagonal; }
                                else if (s.IndexOf(cTreeNode.strFillStyleLightVertical.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.LightVertical; }
                                else if (s.IndexOf(cTreeNode.strFillStyleLightHorizontal.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.LightHorizontal; }
                                else if (s.IndexOf(cTreeNode.strFillStyleNarrowVertical.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.NarrowVertical; }
                                else if (s.IndexOf(cTreeNode.strFillStyleNarrowHorizontal.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.NarrowHorizontal; }
                                else if (s.IndexOf(cTreeNode.strFillStyleDarkVertical.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.DarkVertical; }
                                else if (s.IndexOf(cTreeNode.strFillStyleDarkHorizontal.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.DarkHorizontal; }
                                else if (s.IndexOf(cTreeNode.strFillStyleDashedDownwardDiagonal.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.DashedDownwardDiagonal; }
                                else if (s.IndexOf(cTreeNode.strFillStyleDashedUpwardDiagonal.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.DashedUpwardDiagonal; }
                                else if (s.IndexOf(cTreeNode.strFillStyleDashedHorizontal.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.DashedHorizontal; }
                                else if (s.IndexOf(cTreeNode.strFillStyleDashedVertical.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.DashedVertical; }
                                else if (s.IndexOf(cTreeNode.strFillStyleSmallConfetti.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.SmallConfetti; }
                                else if (s.IndexOf(cTreeNode.strFillStyleLargeConfetti.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.LargeConfetti; }
                                else if (s.IndexOf(cTreeNode.strFillStyleZigZag.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.ZigZag; }
                                else if (s.IndexOf(cTreeNode.strFillStyleWave.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Wave; }
                                else if (s.IndexOf(cTreeNode.strFillStyleDiagonalBrick.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.DiagonalBrick; }
                                else if (s.IndexOf(cTreeNode.strFillStyleHorizontalBrick.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.HorizontalBrick; }
                                else if (s.IndexOf(cTreeNode.strFillStyleWeave.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Weave; }
                                else if (s.IndexOf(cTreeNode.strFillStylePlaid.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Plaid; }
                                else if (s.IndexOf(cTreeNode.strFillStyleDivot.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Divot; }
                                else if (s.IndexOf(cTreeNode.strFillStyleDottedGrid.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.DottedGrid; }
                                else if (s.IndexOf(cTreeNode.strFillStyleDottedDiamond.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.DottedDiamond; }
                                else if (s.IndexOf(cTreeNode.strFillStyleShingle.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Shingle; }
                                else if (s.IndexOf(cTreeNode.strFillStyleTrellis.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Trellis; }
                                else if (s.IndexOf(cTreeNode.strFillStyleSphere.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Sphere; }
                                else if (s.IndexOf(cTreeNode.strFillStyleSmallGrid.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.SmallGrid; }
                                else if (s.IndexOf(cTreeNode.strFillStyleSmallCheckerBoard.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.SmallCheckerBoard; }
                                else if (s.IndexOf(cTreeNode.strFillStyleLargeCheckerBoard.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.LargeCheckerBoard; }
                                else if (s.IndexOf(cTreeNode.strFillStyleOutlinedDiamond.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.OutlinedDiamond; }
                                else if (s.IndexOf(cTreeNode.strFillStyleSolidDiamond.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.SolidDiamond; }
                                else if (s.IndexOf(cTreeNode.strFillStyleLargeGrid.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Cross; }
                                else if (s.IndexOf(cTreeNode.strFillStyleMin.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Horizontal; }
                                else if (s.IndexOf(cTreeNode.strFillStyleMax.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { hStyle = HatchStyle.Cross; }

                            }
                            catch (Exception ex)
                            {
                                // A failure here keeps the style chosen so far and marks the style
                                // node as an error.
                                this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                                tnn.setStateImageIndex = cTreeNode.TNSII.ERROR;
                            }
                        }
                    }
                    // The brush is created even when no style node exists, using Horizontal and
                    // whatever colors were read.
                    hBrush = new HatchBrush(hStyle, HatchForeColor, HatchBackColor);
                }
            }
            return hBrush;
        }

        //***********************************************************************

        private Bitmap MdiChild1Panel2_SelectImage(TreeNodeCollection tnNodes)
        {
            // Only the first picture node is used; nodes before it have their marks cleared along
            // the way, and the method returns null when there is no picture node or loading fails.
            Bitmap img = null;
            foreach (cTreeNode t in tnNodes)
            {
                t.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                if ((t.Text.ToLower() == cTreeNode.strPicture.ToLower()))
                {
                    // Relative picture paths are resolved against the folder of the parent's
                    // description file by making it the process's current directory during the
                    // lookup; the finally block restores the previous directory on every exit, the
                    // early return included.
                    string m_sDirectory = System.IO.Directory.GetCurrentDirectory();
                    try
                    {
                        string strDscDirectory = System.IO.Path.GetDirectoryName(this.m_cMdiChild1.DscFile);
                        System.IO.Directory.SetCurrentDirectory(strDscDirectory);
                        string strTempDirectory = System.IO.Path.GetDirectoryName(t.FirstNode.Text);
                        string strFilename = System.IO.Path.GetFileName(t.FirstNode.Text);
                        // GetFullPath resolves the picture's folder against the current directory
                        // just set, so an absolute folder is kept as written.
                        string strBildDirectory = System.IO.Path.GetFullPath(strTempDirectory);

                        string s = System.IO.Path.Combine(strBildDirectory, strFilename);

                        System.IO.FileInfo oFile = new System.IO.FileInfo(s);
                        // A missing file is turned into an exception, so it is reported and marked
                        // just like a path that fails to parse.
                        if ((oFile.Exists))
                        {
                            // The caller owns and disposes the returned bitmap.
                            img = new Bitmap(oFile.FullName);
                            return img;
                        }
                        else
                        {
                            throw (new Exception("Picture not found"));
                        }
                    }
                    catch (Exception ex)
                    {
                        this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                        t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                    }
                    finally
                    {
                        System.IO.Directory.SetCurrentDirectory(m_sDirectory);
                    }
                    break;
                }
            }
            return null;
        }

        //***********************************************************************

        private string MdiChild1Panel2_SelectDescription(TreeNodeCollection tnNodes)
        {
            // Returns the text of the first description node's first child, or an empty string
            // when there is none. A description node without children has a null FirstNode, and
            // that failure is reported and marked as an error.
            string s = "";
            foreach (cTreeNode t in tnNodes)
            {
                t.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                if ((t.Text.ToLower() == cTreeNode.strDescription.ToLower()))
                {
                    try
                    {
                        s = t.FirstNode.Text;
                        break;
                    }
                    catch (Exception ex)
                    {
                        this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                        t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                        break;
                    }
                }
            }
            return s;
        }

        //***********************************************************************

        private float MdiChild1Panel2_SelectThickness(TreeNodeCollection tnNodes)
        {
            // Returns -1 when no thickness is found, which callers replace with the DEFAULT width.
            float w = -1.0F;
            foreach (cTreeNode t in tnNodes)
            {
                if ((t.Text.ToLower() == cTreeNode.strPen.ToLower()))
                {
                    TreeNodeCollection tnPen = t.Nodes;
                    foreach (cTreeNode tnn in tnPen)
                    {
                        tnn.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                        if ((tnn.Text.ToLower() == cTreeNode.strThickness.ToLower()))
                        {
                            try
                            {
                                // The value must be a whole number because it is parsed with
                                // Convert.ToInt32 before becoming a float; "1.5" fails.
                                w = System.Convert.ToInt32(tnn.FirstNode.Text);
                                break;
                            }
                            catch (Exception ex)
                            {
                                this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                                // The error mark goes on the pen node rather than the thickness
                                // node. The break only leaves the pen node's children, so a later
                                // pen node's thickness overrides an earlier one.
                                t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                                break;
                            }
                        }
                    }
                }
            }
            return w;
        }

        //***********************************************************************

        private Brush MdiChild1Panel2_SelectBrush(TreeNodeCollection tnNodes)
        {
            // Returns a new solid brush from the pen's brush color, or null when there is none or
            // it fails to parse, in which case callers use the DEFAULT color. Parsing matches
            // SelectFill, but info and error marks go on the pen node.
            Color c = Color.Empty;
            SolidBrush b = null;

            foreach (cTreeNode t in tnNodes)
            {
                if ((t.Text.ToLower() == cTreeNode.strPen.ToLower()))
                {
                    TreeNodeCollection tnPen = t.Nodes;
                    foreach (cTreeNode tnn in tnPen)
                    {
                        tnn.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                        if ((tnn.Text.ToLower() == cTreeNode.strBrush.ToLower()))
                        {
                            try
                            {
                                // Hex colors need eight digits after the #, in alpha, red, green,
                                // blue order.
                                if ((tnn.FirstNode.Text.Substring(0, 1) == "#"))
                                {
                                    string sA = tnn.FirstNode.Text.Substring(1, 2);
                                    string sR = tnn.FirstNode.Text.Substring(3, 2);
                                    string sG = tnn.FirstNode.Text.Substring(5, 2);
                                    string sB = tnn.FirstNode.Text.Substring(7, 2);
                                    int A = Convert.ToInt32(sA, 16);
                                    int R = Convert.ToInt32(sR, 16);
                                    int G = Convert.ToInt32(sG, 16);
                                    int B = Convert.ToInt32(sB, 16);
                                    c = Color.FromArgb(A, R, G, B);
                                    this.m_cMdiChild1.FireMessage(this, tnn.FirstNode.Text + Resourcen.strColorNotNamed, false, 0);
                                    t.setStateImageIndex = cTreeNode.TNSII.INFO;
                                }
                                else
                                {
                                    c = System.Drawing.Color.FromName(tnn.FirstNode.Text);
                                    if ((!c.IsKnownColor))
                                    {
                                        throw new Exception(Resourcen.strColorUnknown);
                                    }
                                }
                                b = new System.Drawing.SolidBrush(c);
                                // Only the inner loop ends here; a later pen node can still
                                // produce another brush, and the last one made is returned.
                                break;
                            }
                            catch (Exception ex)
                            {
                                this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                                t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                                break;
                            }
                        }
                    }
                }
            }
            return b;
        }

        //***********************************************************************

        private DashCap MdiChild1Panel2_SelectDashCap(TreeNodeCollection tnNodes)
        {
            // Defaults to Flat; names are matched by substring in the order Flat, Round, Triangle,
            // and a value matching none keeps the default.
            DashCap d = System.Drawing.Drawing2D.DashCap.Flat;
            foreach (cTreeNode t in tnNodes)
            {
                if ((t.Text.ToLower() == cTreeNode.strPen.ToLower()))
                {
                    TreeNodeCollection tnPen = t.Nodes;
                    foreach (cTreeNode tnn in tnPen)
                    {
                        tnn.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                        if ((tnn.Text.ToLower() == cTreeNode.strDashCap.ToLower()))
                        {
                            try
                            {
                                string s = tnn.FirstNode.Text.ToLower();
                                if (s.IndexOf(cTreeNode.strDashCapFlat.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { d = System.Drawing.Drawing2D.DashCap.Flat; }
                                else if (s.IndexOf(cTreeNode.strDashCapRound.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { d = System.Drawing.Drawing2D.DashCap.Round; }
                                else if (s.IndexOf(cTreeNode.strDashCapTriangle.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { d = System.Drawing.Drawing2D.DashCap.Triangle; }
                                break;
                            }
                            catch (Exception ex)
                            {
                                this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                                t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                                break;
                            }
                        }
                    }
                }
            }
            return d;
        }

        //***********************************************************************

        private DashStyle MdiChild1Panel2_SelectDashStyle(TreeNodeCollection tnNodes)
        {
            // Defaults to Solid when the pen node has no dash style or its value is not
            // recognised.
            DashStyle d = System.Drawing.Drawing2D.DashStyle.Solid;
            foreach (cTreeNode t in tnNodes)
            {
                if ((t.Text.ToLower() == cTreeNode.strPen.ToLower()))
                {
                    TreeNodeCollection tnPen = t.Nodes;
                    foreach (cTreeNode tnn in tnPen)
                    {
                        tnn.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                        if ((tnn.Text.ToLower() == cTreeNode.strDashStyle.ToLower()))
                        {
                            try
                            {
                                string s = tnn.FirstNode.Text.ToLower();
                                // Matching is by substring and the first hit wins, so Dash and
                                // DashDot, which are part of longer names, must match the whole
                                // value. A value that matches nothing keeps Solid.
                                if (s == cTreeNode.strDashStyleDash.ToLower())
                                { d = DashStyle.Dash; }
                                else if (s == cTreeNode.strDashStyleDashDot.ToLower())
                                { d = DashStyle.DashDot; }
                                else if (s.IndexOf(cTreeNode.strDashStyleDashDotDot.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { d = DashStyle.DashDotDot; }
                                else if (s.IndexOf(cTreeNode.strDashStyleDot.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { d = DashStyle.Dot; }
                                else if (s.IndexOf(cTreeNode.strDashStyleSolid.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { d = DashStyle.Solid; }
                                break;
                            }
                            catch (Exception ex)
                            {
                                this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                                t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                                break;
                            }
                        }
                    }
                }
            }
            return d;
        }

        //***********************************************************************

        private LineCap MdiChild1Panel2_SelectStartEndLineCap(TreeNodeCollection tnNodes, string strLineCap)
        {
            // Defaults to Flat when no cap node named by strLineCap exists or its value matches
            // none of the names.
            LineCap l = System.Drawing.Drawing2D.LineCap.Flat;
            foreach (cTreeNode t in tnNodes)
            {
                if ((t.Text.ToLower() == cTreeNode.strPen.ToLower()))
                {
                    TreeNodeCollection tnPen = t.Nodes;
                    foreach (cTreeNode tnn in tnPen)
                    {
                        tnn.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                        // Start and end caps share one lookup, which looks for the cap node
                        // named by strLineCap, and the first matching node ends the search.
                        if ((tnn.Text.ToLower() == strLineCap.ToLower()))
                        {
                            try
                            {
                                string s = tnn.FirstNode.Text.ToLower();
                                // Matching is by substring and the first hit wins, so Round and
                                // Square, which are part of the anchor names, must match the whole
                                // value. A value that matches nothing keeps Flat.
                                if (s.IndexOf(cTreeNode.strLineCapAnchorMask.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { l = System.Drawing.Drawing2D.LineCap.AnchorMask; }
                                else if (s.IndexOf(cTreeNode.strLineCapArrowAnchor.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { l = System.Drawing.Drawing2D.LineCap.ArrowAnchor; }
                                else if (s.IndexOf(cTreeNode.strLineCapDiamondAnchor.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { l = System.Drawing.Drawing2D.LineCap.DiamondAnchor; }
                                else if (s.IndexOf(cTreeNode.strLineCapFlat.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { l = System.Drawing.Drawing2D.LineCap.Flat; }
                                else if (s.IndexOf(cTreeNode.strLineCapNoAnchor.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { l = System.Drawing.Drawing2D.LineCap.NoAnchor; }
                                else if (s == cTreeNode.strLineCapRound.ToLower())
                                { l = System.Drawing.Drawing2D.LineCap.Round; }
                                else if (s.IndexOf(cTreeNode.strLineCapRoundAnchor.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { l = System.Drawing.Drawing2D.LineCap.RoundAnchor; }
                                else if (s == cTreeNode.strLineCapSquare.ToLower())
                                { l = System.Drawing.Drawing2D.LineCap.Square; }
                                else if (s.IndexOf(cTreeNode.strLineCapSquareAnchor.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { l = System.Drawing.Drawing2D.LineCap.SquareAnchor; }
                                else if (s.IndexOf(cTreeNode.strLineCapTriangle.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { l = System.Drawing.Drawing2D.LineCap.Triangle; }
                                break;
                            }
                            catch (Exception ex)
                            {
                                this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                                t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                                break;
                            }
                        }
                    }
                }
            }
            return l;
        }

        //***********************************************************************

        private LineJoin MdiChild1Panel2_SelectLineJoin(TreeNodeCollection tnNodes)
        {
            // Defaults to Bevel; Miter is compared with the whole value, while Bevel, MiterClipped
            // and Round are found by substring, checked in that order.
            LineJoin l = System.Drawing.Drawing2D.LineJoin.Bevel;
            foreach (cTreeNode t in tnNodes)
            {
                if ((t.Text.ToLower() == cTreeNode.strPen.ToLower()))
                {
                    TreeNodeCollection tnPen = t.Nodes;
                    foreach (cTreeNode tnn in tnPen)
                    {
                        tnn.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                        if ((tnn.Text.ToLower() == cTreeNode.strLineJoin.ToLower()))
                        {
                            try
                            {
                                string s = tnn.FirstNode.Text.ToLower();
                                if (s.IndexOf(cTreeNode.strLineJoinBevel.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { l = System.Drawing.Drawing2D.LineJoin.Bevel; }
                                else if (s == cTreeNode.strLineJoinMiter.ToLower())
                                { l = System.Drawing.Drawing2D.LineJoin.Miter; }
                                else if (s.IndexOf(cTreeNode.strLineJoinMiterClipped.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { l = System.Drawing.Drawing2D.LineJoin.MiterClipped; }
                                else if (s.IndexOf(cTreeNode.strLineJoinRound.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                { l = System.Drawing.Drawing2D.LineJoin.Round; }
                                break;
                            }
                            catch (Exception ex)
                            {
                                this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                                t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                                break;
                            }
                        }
                    }
                }
            }
            return l;
        }

        //***********************************************************************

        private float MdiChild1Panel2_SelectMiterLimit(TreeNodeCollection tnNodes)
        {
            // Defaults to 1 and, like thickness, accepts only whole numbers; pen nodes later in
            // the list override earlier ones.
            float m = 1;
            foreach (cTreeNode t in tnNodes)
            {
                if ((t.Text.ToLower() == cTreeNode.strPen.ToLower()))
                {
                    TreeNodeCollection tnPen = t.Nodes;
                    foreach (cTreeNode tnn in tnPen)
                    {
                        tnn.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                        if ((tnn.Text.ToLower() == cTreeNode.strMiterLimit.ToLower()))
                        {
                            try
                            {
                                m = System.Convert.ToInt32(tnn.FirstNode.Text);
                                break;
                            }
                            catch (Exception ex)
                            {
                                this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                                t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                                break;
                            }
                        }
                    }
                }
            }
            return m;
        }

        //***********************************************************************

        internal Font MdiChild1Panel2_SelectFont(TreeNodeCollection tnNodes, double dZoom)
        {
            // Builds a font from the first font node's name, size and style, with the size
            // multiplied by dZoom so text scales with the view: size 12 at dZoom 1.5 gives 18.
            // Returns null when there is no font node; the caller owns the result.
            Font f = null;
            FontStyle fStyle = FontStyle.Regular;
            string fName = "";
            // A missing size stays 0, and a zero size makes the Font constructor throw, which the
            // outer catch reports before returning null.
            float fSize = 0;
            string fStyleString = "";

            foreach (cTreeNode t in tnNodes)
            {
                try
                {
                    if ((t.Text.ToLower() == cTreeNode.strFont.ToLower()))
                    {
                        TreeNodeCollection tnFont = t.Nodes;
                        foreach (cTreeNode tnn in tnFont)
                        {
                            tnn.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                            try
                            {
                                if ((tnn.Text.ToLower() == cTreeNode.strFontName.ToLower()))
                                {
                                    fName = tnn.FirstNode.Text;
                                }
                                else if ((tnn.Text.ToLower() == cTreeNode.strFontSize.ToLower()))
                                {
                                    // Convert.ToSingle parses with the current culture, so the
                                    // decimal separator follows the user's settings.
                                    fSize = System.Convert.ToSingle(tnn.FirstNode.Text);
                                }
                                else if ((tnn.Text.ToLower() == cTreeNode.strFontStyle.ToLower()))
                                {
                                    fStyleString = tnn.FirstNode.Text.ToLower();
                                    // Styles combine, so a value containing both the bold and the
                                    // italic name gives a bold italic font; the Regular flag is
                                    // zero and adds nothing.
                                    if (fStyleString.IndexOf(cTreeNode.strFontStyleBold.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                    { fStyle = fStyle | FontStyle.Bold; }
                                    if (fStyleString.IndexOf(cTreeNode.strFontStyleItalic.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                    { fStyle = fStyle | FontStyle.Italic; }
                                    if (fStyleString.IndexOf(cTreeNode.strFontStyleRegular.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                    { fStyle = fStyle | FontStyle.Regular; }
                                    if (fStyleString.IndexOf(cTreeNode.strFontStyleStrikeout.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                    { fStyle = fStyle | FontStyle.Strikeout; }
                                    if (fStyleString.IndexOf(cTreeNode.strFontStyleUnderline.ToLower(), System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                                    { fStyle = fStyle | FontStyle.Underline; }
                                }
                            }
                            catch (Exception ex)
                            {
                                this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                                tnn.setStateImageIndex = cTreeNode.TNSII.ERROR;
                                // Any bad child aborts the whole font with null, so the caller
                                // falls back to the DEFAULT font.
                                return null;
                            }
                        }
                        // Only the first font node is turned into a font; the break skips any
                        // later ones.
                        f = new Font(fName, (fSize * (float)dZoom), fStyle);
                        break;
                    }
                }
                catch (Exception ex)
                {
                    this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                    t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                    return null;
                }
            }
            return f;
        }

        //***********************************************************************

        private Color MdiChild1Panel2_SelectColor(TreeNodeCollection tnNodes)
        {
            // Returns Color.Empty when there is no color node, which PaintText reads as a request
            // for the DEFAULT color; parsing and marks follow the fill color rules.
            Color c = Color.Empty;
            
            foreach (cTreeNode t in tnNodes)
            {
                t.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                if ((t.Text.ToLower() == cTreeNode.strColor.ToLower()))
                {
                    try
                    {
                        if ((t.FirstNode.Text.Substring(0, 1) == "#"))
                        {
                            string sA = t.FirstNode.Text.Substring(1, 2);
                            string sR = t.FirstNode.Text.Substring(3, 2);
                            string sG = t.FirstNode.Text.Substring(5, 2);
                            string sB = t.FirstNode.Text.Substring(7, 2);
                            int A = Convert.ToInt32(sA, 16);
                            int R = Convert.ToInt32(sR, 16);
                            int G = Convert.ToInt32(sG, 16);
                            int B = Convert.ToInt32(sB, 16);
                            c = Color.FromArgb(A, R, G, B);
                            this.m_cMdiChild1.FireMessage(this, t.FirstNode.Text + Resourcen.strColorNotNamed, false, 0);
                            t.setStateImageIndex = cTreeNode.TNSII.INFO;
                        }
                        else
                        {
                            c = System.Drawing.Color.FromName(t.FirstNode.Text);
                            if ((!c.IsKnownColor))
                            {
                                throw new Exception(Resourcen.strColorUnknown);
                            }
                        }
                        break;
                    }
                    catch (Exception ex)
                    {
                        this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                        t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                        break;
                    }
                }
            }
            return c;
        }

        //***********************************************************************

        private float MdiChild1Panel2_SelectWidth(TreeNodeCollection tnNodes)
        {
            // Returns the first width node's whole-number value, or -1 when there is none or it
            // fails to parse.
            float w = -1.0F;
            foreach (cTreeNode t in tnNodes)
            {
                t.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                if ((t.Text.ToLower() == cTreeNode.strWidth.ToLower()))
                {
                    try
                    {
                        w = System.Convert.ToInt32(t.FirstNode.Text);
                        break;
                    }
                    catch (Exception ex)
                    {
                        this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                        t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                        break;
                    }
                }
            }
            return w;
        }

        //***********************************************************************

        private Boolean MdiChild1Panel2_SelectZoom(TreeNodeCollection tnNodes)
        {
            // Any value other than strZoomNo, compared without case, counts as yes, and a missing
            // zoom node also gives true.
            Boolean b = true;
            foreach (cTreeNode t in tnNodes)
            {
                t.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                if ((t.Text.ToLower() == cTreeNode.strZoom.ToLower()))
                {
                    try
                    {
                        b = t.FirstNode.Text.ToLower() == cTreeNode.strZoomNo.ToLower() ? false : true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                        t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                        break;
                    }
                }
            }
            return b;
        }

        //***********************************************************************

        private Boolean MdiChild1Panel2_SelectPreview(TreeNodeCollection tnNodes)
        {
            // The opposite default: only a value equal to strPreviewBordersYes gives true, and
            // anything else, or a missing node, gives false.
            Boolean b = false;
            foreach (cTreeNode t in tnNodes)
            {
                t.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                if ((t.Text.ToLower() == cTreeNode.strPreviewBorders.ToLower()))
                {
                    try
                    {
                        b = t.FirstNode.Text.ToLower() == cTreeNode.strPreviewBordersYes.ToLower() ? true : false;
                        break;
                    }
                    catch (Exception ex)
                    {
                        this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                        t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                        break;
                    }
                }
            }
            return b;
        }

        //***********************************************************************

        private Position MdiChild1Panel2_SelectPosition(TreeNodeCollection tnNodes)
        {
            // The value must equal one of the nine position names, ignoring case; anything else,
            // or a missing node, gives Position.None.
            Position p = Position.None;
            foreach (cTreeNode t in tnNodes)
            {
                t.resetStateImageIndex = cTreeNode.TNSII.NOERROR;
                if ((t.Text.ToLower() == cTreeNode.strPosition.ToLower()))
                {
                    try
                    {
                        if ((t.FirstNode.Text.ToLower() == cTreeNode.strPositionLeftTop.ToLower()))
                        {
                            p = Position.LeftTop;
                        }
                        else if ((t.FirstNode.Text.ToLower() == cTreeNode.strPositionLeftCenter.ToLower()))
                        {
                            p = Position.LeftCenter;
                        }
                        else if ((t.FirstNode.Text.ToLower() == cTreeNode.strPositionLeftBottom.ToLower()))
                        {
                            p = Position.LeftBottom;
                        }
                        else if ((t.FirstNode.Text.ToLower() == cTreeNode.strPositionCenterTop.ToLower()))
                        {
                            p = Position.CenterTop;
                        }
                        else if ((t.FirstNode.Text.ToLower() == cTreeNode.strPositionCenterCenter.ToLower()))
                        {
                            p = Position.CenterCenter;
                        }
                        else if ((t.FirstNode.Text.ToLower() == cTreeNode.strPositionCenterBottom.ToLower()))
                        {
                            p = Position.CenterBottom;
                        }
                        else if ((t.FirstNode.Text.ToLower() == cTreeNode.strPositionRightTop.ToLower()))
                        {
                            p = Position.RightTop;
                        }
                        else if ((t.FirstNode.Text.ToLower() == cTreeNode.strPositionRightCenter.ToLower()))
                        {
                            p = Position.RightCenter;
                        }
                        else if ((t.FirstNode.Text.ToLower() == cTreeNode.strPositionRightBottom.ToLower()))
                        {
                            p = Position.RightBottom;
                        }
                        // The first position node ends the scan whether or not its value was
                        // recognised.
                        break;
                    }
                    catch (Exception ex)
                    {
                        this.m_cMdiChild1.FireMessage(this, ex.Message, true, -1);
                        t.setStateImageIndex = cTreeNode.TNSII.ERROR;
                        break;
                    }
                }
            }
            return p;
        }
        #endregion

        //***********************************************************************
        //***********************************************************************

        private void MdiChild1Panel2_MouseMove(object sender, MouseEventArgs e)
        {
            // The cursor is saved here and restored at the end, so any change made by the calls in
            // between does not stay.
            Cursor mCursor = this.Cursor;
            // m_cMdiChild1 is only set during painting, so the pointer counts as outside until the
            // first paint.
            if ((this.m_cMdiChild1 != null))
            {
                if ((this.CurrentBmp != null))
                {
                    if (m_drawRect.Contains(e.Location))
                    {
                        this.m_cMdiChild1.MdiChild1_Activated(sender, e);
                        // Client position to bitmap pixel: subtract the image origin and divide by
                        // the zoom, truncating; with the image at x 40 and zoom 2, a mouse at x
                        // 141 gives pixel 50.
                        this.m_nMousePositionX = (int)((e.Location.X - this.m_drawRect.X) / this.Zoom);
                        this.m_nMousePositionY = (int)((e.Location.Y - this.m_drawRect.Y) / this.Zoom);
                        // Coordinates are sent with 1 and the pixel color with 2 as FireMessage's
                        // last argument; the same two are sent empty when the pointer leaves the
                        // image.
                        this.m_cMdiChild1.FireMessage(this, "(" + m_nMousePositionX + "," + m_nMousePositionY + ")", false, 1);
                        // Guards GetPixel, which throws for coordinates outside the bitmap, for
                        // example when the zoom has changed since m_drawRect was computed.
                        if ((m_nMousePositionX < this.CurrentBmp.Width & m_nMousePositionY < this.CurrentBmp.Height))
                        {
                            Color pixelColor = CurrentBmp.GetPixel(this.m_nMousePositionX, this.m_nMousePositionY);
                            this.m_cMdiChild1.FireMessage(this, "R:" + pixelColor.R.ToString() + " G:" + pixelColor.G.ToString() + " B:" + pixelColor.B.ToString(), false, 2);
                        }
                    }
                    else
                    {
                        this.m_nMousePositionX = -1;
                        this.m_nMousePositionY = -1;
                        this.m_cMdiChild1.FireMessage(this, "", false, 1);
                        this.m_cMdiChild1.FireMessage(this, "", false, 2);
                    }
                }
            }
            else
            {
                this.m_nMousePositionX = -1;
                this.m_nMousePositionY = -1;
            }
            this.Cursor = mCursor;
        }

        //***********************************************************************

        private void MdiChild1Panel2_MouseLeave(object sender, System.EventArgs e)
        {
            // Leaving the control clears the stored position and, once the parent is known, both
            // status values.
            Cursor mCursor = this.Cursor;
            this.m_nMousePositionX = -1;
            this.m_nMousePositionY = -1;
            if ((this.m_cMdiChild1 != null))
            {
                this.m_cMdiChild1.FireMessage(this, "", false, 1);
                this.m_cMdiChild1.FireMessage(this, "", false, 2);
            }
            this.Cursor = mCursor;
        }

        //***********************************************************************
        //***********************************************************************

        public void MdiChild1Panel2_SelectAll()
        {
            // Follows the parent's Select All menu check: checked draws the ant path around the
            // image as last painted, unchecked erases it. Nothing happens before the first paint
            // or without a bitmap.
            if ((this.m_cMdiChild1 != null && this.CurrentBmp != null))
            {
                if (this.m_cMdiChild1.menuAlleMarkieren.Checked)
                {
                    this.native_Panel.SetAntPath(this.m_drawRect);
                }
                else
                {
                    this.native_Panel.EraseAntPath();
                }
            }
        }

        //***********************************************************************

        private void MdiChild1Panel2_Scroll(object sender, ScrollEventArgs e)
        {
            // Scrolling moves the image while the ant path stays in client coordinates, so the
            // path is erased rather than left over the wrong area.
            this.native_Panel.EraseAntPath();
        }

        //***********************************************************************
        //***********************************************************************

        private string MdiChild1Panel2_DisplaySelectedRectangle(Rectangle sRect)
        {
            // Client selection to bitmap pixels: measure from the image origin and divide by the
            // zoom, with Convert.ToInt32 rounding ties to even. Width and Height take the right
            // and bottom edges measured the same way. With the image at (40,40), zoom 2 and a
            // selection from (60,50) to (160,130), the result is X 10, Y 5, Width 60, Height 45.
            this._selRect.X = System.Convert.ToInt32(((double)(sRect.Left - this.m_drawRect.X)) / this.Zoom);
            this._selRect.Y = System.Convert.ToInt32(((double)(sRect.Top - this.m_drawRect.Y)) / this.Zoom);
            this._selRect.Width = System.Convert.ToInt32(((double)(sRect.Right - this.m_drawRect.X)) / this.Zoom);
            this._selRect.Height = System.Convert.ToInt32(((double)(sRect.Bottom - this.m_drawRect.Y)) / this.Zoom);

            // Edges left of or above the image are pulled in to 0, and the Width and Height values
            // are capped at the bitmap size.
            if ((this._selRect.X < 0))
                this._selRect.X = 0;

            if ((this._selRect.Y < 0))
                this._selRect.Y = 0;

            if ((this._selRect.Width > this.CurrentBmp.Width))
                this._selRect.Width = this.CurrentBmp.Width;

            if ((this._selRect.Height > this.CurrentBmp.Height))
                this._selRect.Height = this.CurrentBmp.Height;

            // The same text is sent to the parent with 0 as the last argument and also returned;
            // the region-select handler ignores the return value.
            string s = Resourcen.strSelection + " (" + _selRect.X + "," + _selRect.Y + ")x(" + _selRect.Width + "," + _selRect.Height + ")";
            this.m_cMdiChild1.FireMessage(this, s, false, 0);
            return s;
        }

        //***********************************************************************
        //***********************************************************************

        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer's components container here; the base call then disposes
            // the child controls, the rulers among them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //***********************************************************************

        private void InitializeComponent()
        {
            this.ruler2 = new Ruler();
            this.ruler1 = new Ruler();
            this.SuspendLayout();
            // 
            // ruler2
            // 
            this.ruler2.ActualSize = true;
            this.ruler2.BackColor = System.Drawing.Color.Gold;
            this.ruler2.DivisionMarkFactor = 3;
            this.ruler2.Divisions = 10;
            this.ruler2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ruler2.Location = new System.Drawing.Point(0, 39);
            this.ruler2.MajorInterval = 100;
            this.ruler2.MiddleMarkFactor = 2;
            this.ruler2.MouseTrackingOn = true;
            this.ruler2.Name = "ruler2";
            this.ruler2.Orientation = enumOrientation.orVertical;
            this.ruler2.RulerAlignment = enumRulerAlignment.raBottomOrRight;
            this.ruler2.ScaleMode = enumScaleMode.smPixels;
            this.ruler2.Size = new System.Drawing.Size(39, 65);
            this.ruler2.StartValue = 0D;
            this.ruler2.TabIndex = 1;
            this.ruler2.Text = "ruler2";
            this.ruler2.VerticalNumbers = false;
            this.ruler2.ZoomFactor = 1D;
            // 
            // ruler1
            // 
            this.ruler1.ActualSize = true;
            this.ruler1.BackColor = System.Drawing.Color.Gold;
            this.ruler1.DivisionMarkFactor = 3;
            this.ruler1.Divisions = 10;
            this.ruler1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ruler1.Location = new System.Drawing.Point(39, 0);
            this.ruler1.MajorInterval = 100;
            this.ruler1.MiddleMarkFactor = 2;
            this.ruler1.MouseTrackingOn = true;
            this.ruler1.Name = "ruler1";
            this.ruler1.Orientation = enumOrientation.orHorizontal;
            this.ruler1.RulerAlignment = enumRulerAlignment.raBottomOrRight;
            this.ruler1.ScaleMode = enumScaleMode.smPixels;
            this.ruler1.Size = new System.Drawing.Size(67, 39);
            this.ruler1.StartValue = 0D;
            this.ruler1.TabIndex = 0;
            this.ruler1.Text = "ruler1";
            this.ruler1.VerticalNumbers = false;
            this.ruler1.ZoomFactor = 1D;
            // 
            // MdiChild1Panel2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ruler2);
            this.Controls.Add(this.ruler1);
            this.Cursor = System.Windows.Forms.Cursors.Cross;
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "MdiChild1Panel2";
            this.Size = new System.Drawing.Size(123, 115);
            this.MouseLeave += new System.EventHandler(this.MdiChild1Panel2_MouseLeave);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MdiChild1Panel2_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MdiChild1Panel2_MouseMove);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.MdiChild1Panel2_Scroll);
            this.ResumeLayout(false);
        }
    }
}
