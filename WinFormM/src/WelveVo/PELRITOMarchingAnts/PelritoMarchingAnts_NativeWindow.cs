/*
 * Draws and tracks up to two rubber-band rectangle selections on an existing WinForms control, one
 * driven by the left mouse button and one by the right, each shown as a dashed "marching ants"
 * outline. It subclasses the control's window handle and also subscribes to the control's mouse
 * and size events. MouseDown starts a drag, MouseMove draws an XOR rubber-band frame in screen
 * coordinates, and MouseUp turns the final corners into a GraphicsPath drawn straight onto a
 * cached Graphics of the control. A Windows Forms timer per side then redraws the dashed pen at a
 * shifting dash offset so the outline appears to move. Both sides share the control, its cached
 * Graphics, the cursors and the Enabled flag, and in design mode the drawing and cursor work is
 * skipped.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using ControlsAdjust = WelveVo.PELRITOContrast.ColorAdjust;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace WelveVo.PELRITOMarchingAnts
{
    /// <summary>
    /// Wraps one parent control. The public constructors take over the given control's handle,
    /// while the internal one binds to a private placeholder control, which SetAntPath and
    /// AntsMarch recognise and ignore.
    /// </summary>
    [ToolboxItem(false)]
    public class PelritoMarchingAnts_NativeWindow : NativeWindow
    {
        /// <summary>
        /// Default colors. The left pair is used by the constructors that take no colors, and the
        /// right pair is applied to every instance's right-button selection during initialization.
        /// </summary>
        internal static Color _defaultLeftBackColor = Color.White;
        internal static Color _defaultLeftForeColor = Color.Red;
        internal static Color _defaultRightBackColor = Color.White;
        internal static Color _defaultRightForeColor = Color.Blue;

        /// <summary>
        /// Runs after the field initializers, so _dummyControl already holds a new Control whose
        /// handle is taken over here.
        /// </summary>
        internal PelritoMarchingAnts_NativeWindow()
        {
            _InitializeComponents(_dummyControl, _defaultLeftForeColor, _defaultLeftBackColor);
        }
        public PelritoMarchingAnts_NativeWindow(Control parentControl)
        {
            _InitializeComponents(parentControl, _defaultLeftForeColor, _defaultLeftBackColor);
        }
        /// <summary>
        /// antBackColor is applied before antForeColor, so the fore color given here replaces the
        /// contrast color that the back color setter picks.
        /// </summary>
        public PelritoMarchingAnts_NativeWindow(Control parentControl, Color antForeColor, Color antBackColor)
        {
            _InitializeComponents(parentControl, antForeColor, antBackColor);
        }
        /// <summary>
        /// Master switch read by the mouse and timer handlers; it changes only through Enabled,
        /// which also erases both outlines.
        /// </summary>
        private bool _Enabled = true;
        private Control _dummyControl = new Control();

        // Window message constants
        internal const int WM_LBUTTONDOWN = 0x201;
        internal const int WM_LBUTTONUP = 0x202;
        internal const int WM_LBUTTONDBLCLK = 0x203;
        internal const int WM_RBUTTONDOWN = 0x204;
        internal const int WM_RBUTTONUP = 0x205;

        //  Fields and Properties
        private bool gblRunModeIs_DebugMode = false;
        /// <summary>
        /// Filled by reference from PelritoMarchingAnts._PelritoMarchingAnts_RunMode during
        /// initialization. While the design-mode flag is true, no pens are created and the handlers
        /// neither draw nor change the cursor.
        /// </summary>
        private bool gblRunModeIs_DesignMode = false;

        /// <summary>
        /// Requested animation for the left outline; DrawAntPath reports that the timer should run
        /// only when this is true and the fore and back colors differ.
        /// </summary>
        private bool leftMarchAnimate = true;
        /// <summary>
        /// -1 means the timer marches continuously. A positive value is the number of ticks left
        /// before the timer stops itself; InvalidateAntPaths uses this for a single redraw.
        /// </summary>
        private int leftMarchTimer_OneTick = -1;
        /// <summary>
        /// Added to leftMarchStep on each tick and flipped between +2 and -2, so the dash offset
        /// sweeps from 0 up to 102 and back.
        /// </summary>
        private int leftMarchDirection = 2;
        /// <summary>
        /// leftColor1 is the dashed fore color and leftColor2 the solid back color; the
        /// AntForeColor and AntBackColor setters rebuild the pens from them.
        /// </summary>
        private Color leftColor1 = Color.Red;
        private Color leftColor2 = Color.White;
        /// <summary>
        /// Corners of the drag in progress, in client coordinates. Point 1 is where the button went
        /// down and point 2 follows the mouse; both return to the ReallyEmptyPoint sentinel after
        /// each MouseUp.
        /// </summary>
        private Point leftPathPoint1 = new Point();
        private Point leftPathPoint2 = new Point();
        /// <summary>
        /// Corners of the last committed selection, written by DrawAntPath after normalizing so
        /// that point 1 is top-left. They survive EraseAntPath and are cleared only by
        /// ForgetAntPath.
        /// </summary>
        private Point leftPathPoint1Return = new Point();
        private Point leftPathPoint2Return = new Point();
        /// <summary>
        /// Right-button counterparts of the left fields, with the same meanings and defaults apart
        /// from the blue fore color.
        /// </summary>
        private bool rightMarchAnimate = true;
        private int rightMarchTimer_OneTick = -1;
        private int rightMarchDirection = 2;
        private Color rightColor1 = Color.Blue;
        private Color rightColor2 = Color.White;
        private Point rightPathPoint1 = new Point();
        private Point rightPathPoint2 = new Point();
        private Point rightPathPoint1Return = new Point();
        private Point rightPathPoint2Return = new Point();
        /// <summary>
        /// cursorOriginal is put back when selecting is switched off or the object is disposed.
        /// cursorMouseUp is shown while hovering and cursorMouseDown while a button is held.
        /// </summary>
        private Cursor cursorOriginal = Cursors.Default;
        private Cursor cursorMouseUp = Cursors.Default;
        private Cursor cursorMouseDown = Cursors.Default;


        //  DECLARE EVENTS
        public event ClickEventHandler ClickEvent;
        public event RegionDeselectEventHandler RegionDeselectEvent;
        public event RegionSelectEventHandler RegionSelectEvent;
        public event RightClickEventHandler RightClickEvent;
        public event RightRegionDeselectEventHandler RightRegionDeselectEvent;
        public event RightRegionSelectEventHandler RightRegionSelectEvent;

        //  private internal variables
        private bool leftActive = false;
        private bool leftMouseTracking = false;
        private System.ComponentModel.IContainer components;  //  Standard .NET designer variable.
        /// <summary>
        /// Each timer is created with components as its container, so disposing components also
        /// disposes the timers.
        /// </summary>
        private System.Windows.Forms.Timer leftMarchTimer;
        /// <summary>
        /// Dash offset handed to the dashed pen on each tick; ClearAntPath and AntsMarch reset it
        /// to 0.
        /// </summary>
        private int leftMarchStep = 0;
        /// <summary>
        /// leftPen1 draws the dashed fore color over leftPen2's solid back color along leftPath.
        /// The pens are recreated when a color changes, and the path is recreated for each new
        /// selection.
        /// </summary>
        private Pen leftPen1;
        private Pen leftPen2;
        private GraphicsPath leftPath;
        private Control _parentControl;
        /// <summary>
        /// Graphics created from the parent by CreateGraphics and reused for every direct draw. It
        /// is dropped on resize, on an Enabled change and when both sides go inactive, and
        /// _parentControlGfx_EnsureExists recreates it on demand.
        /// </summary>
        private Graphics _parentControlGfx;
        private bool rightActive = false;
        private bool rightMouseTracking = false;
        private System.Windows.Forms.Timer rightMarchTimer;
        private int rightMarchStep = 0;
        private Pen rightPen1;
        private Pen rightPen2;
        private GraphicsPath rightPath;
        /// <summary>
        /// Set as the first step of disposal, so a tick that is already queued draws nothing.
        /// </summary>
        private bool _thisDisposing = false;
        /// <summary>
        /// Button of the current press. WndProc and MouseDown set it and MouseUp clears it, and it
        /// decides which side's MouseUp branch runs.
        /// </summary>
        private MouseButtons mouseButtonDown;

        /// <summary>
        /// Takes over the parent's handle, picks the cursors, creates the two timers, hooks the
        /// parent's events and builds all four pens through the color properties. The run mode is
        /// read first because the color setters skip pen creation in design mode.
        /// </summary>
        private void _InitializeComponents(Control parentControl, Color antForeColor, Color antBackColor)
        {
            PelritoMarchingAnts._PelritoMarchingAnts_RunMode(ref gblRunModeIs_DebugMode, ref gblRunModeIs_DesignMode);

            _parentControl = parentControl;
            // A NativeWindow holds one handle at a time, so any earlier handle is released before
            // the parent's is assigned.
            if (!this.Handle.Equals(IntPtr.Zero))
            {
                ReleaseHandle();
            }
            this.AssignHandle(parentControl.Handle);
            // A busy cursor showing at construction is not kept as the one to put back; Default is
            // used instead.
            if (Cursor.Current == Cursors.AppStarting || Cursor.Current == Cursors.WaitCursor)
            {
                cursorOriginal = Cursors.Default;
            }
            else
            {
                cursorOriginal = Cursor.Current;
            }
            cursorMouseUp = cursorOriginal;
            cursorMouseDown = cursorOriginal;

            // Select-tool cursors for hovering and for dragging, loaded from embedded resources
            // through Images.GetResource.
            cursorMouseUp = Images.GetResource.GetResourceCursor("Images.RectangleSelectToolCursor.cur");
            cursorMouseDown = Images.GetResource.GetResourceCursor("Images.RectangleSelectToolCursorMouseDown.cur");

            // Both timers are added to this container and neither sets an Interval, so they tick
            // at the Windows Forms Timer default.
            components = new Container();
            leftMarchTimer = new Timer(components);
            leftMarchTimer.Tick += new EventHandler(leftMarchTimer_Tick);
            rightMarchTimer = new Timer(components);
            rightMarchTimer.Tick += new EventHandler(rightMarchTimer_Tick);
            // Each handler is removed before it is added, so it stays attached once even if the
            // same parent is wired again. Delegates for the same method on the same instance
            // compare equal.
            _parentControl.MouseEnter -= new EventHandler(_parentControl_MouseEnter);
            _parentControl.MouseEnter += new EventHandler(_parentControl_MouseEnter);
            _parentControl.MouseDown -= new MouseEventHandler(_parentControl_MouseDown);
            _parentControl.MouseDown += new MouseEventHandler(_parentControl_MouseDown);
            _parentControl.MouseUp -= new MouseEventHandler(_parentControl_MouseUp);
            _parentControl.MouseUp += new MouseEventHandler(_parentControl_MouseUp);
            _parentControl.MouseMove -= new MouseEventHandler(_parentControl_MouseMove);
            _parentControl.MouseMove += new MouseEventHandler(_parentControl_MouseMove);
            _parentControl.SizeChanged -= new EventHandler(_parentControl_SizeChanged);
            _parentControl.SizeChanged += new System.EventHandler(_parentControl_SizeChanged);
            _parentControlGfx = _parentControl.CreateGraphics();
            // Back colors are set first. Each back color setter also resets the fore color to a
            // contrasting one, so the fore color assignments that follow decide the final dash
            // colors.
            AntBackColor = antBackColor;
            AntForeColor = antForeColor;
            Right_AntBackColor = PelritoMarchingAnts_NativeWindow._defaultRightBackColor;
            Right_AntForeColor = PelritoMarchingAnts_NativeWindow._defaultRightForeColor;
        }

        /// <summary>
        /// Releases the timers, pens, paths, Graphics, event hooks and the subclassed handle
        /// through _CommonDispose.
        /// </summary>
        public void Dispose()
        {
            _CommonDispose(true);
        }

        //  Destructor: on the finalizer thread no control, timer or Graphics is touched; the pens,
        //  paths and Graphics free their own handles.
        ~PelritoMarchingAnts_NativeWindow()
        {
            _CommonDispose(false);
        }
        private void _CommonDispose(bool disposing)
        {
            _thisDisposing = true;
            if (!disposing)
                return;
            if (cursorOriginal != null)
            {
                // The original cursor is put back only outside design mode and only when the
                // parent is visible.
                if (!gblRunModeIs_DesignMode && _parentControl.Visible)
                {
                    _parentControl.Cursor = cursorOriginal;
                }
                cursorOriginal = null;
            }
            if (cursorMouseUp != null)
            {
                cursorMouseUp = null;
            }
            if (cursorMouseDown != null)
            {
                cursorMouseDown = null;
            }
            // Timers are stopped and unhooked before they are disposed, so no Tick can reach a
            // handler after the pens and paths below are gone.
            if (leftMarchTimer != null)
            {
                leftMarchTimer.Enabled = false;
                leftMarchTimer.Tick -= new EventHandler(leftMarchTimer_Tick);
                leftMarchTimer.Dispose();
                leftMarchTimer = null;
            }
            if (rightMarchTimer != null)
            {
                rightMarchTimer.Enabled = false;
                rightMarchTimer.Tick -= new EventHandler(rightMarchTimer_Tick);
                rightMarchTimer.Dispose();
                rightMarchTimer = null;
            }
            if (leftPath != null)
            {
                leftPath.Dispose();
                leftPath = null;
            }
            if (rightPath != null)
            {
                rightPath.Dispose();
                rightPath = null;
            }
            if (leftPen2 != null)
            {
                leftPen2.Dispose();
                leftPen2 = null;
            }
            if (leftPen1 != null)
            {
                leftPen1.Dispose();
                leftPen1 = null;
            }
            if (rightPen2 != null)
            {
                rightPen2.Dispose();
                rightPen2 = null;
            }
            if (rightPen1 != null)
            {
                rightPen1.Dispose();
                rightPen1 = null;
            }
            if (_parentControlGfx != null)
            {
                _parentControlGfx.Dispose();
                _parentControlGfx = null;
            }
            // Handlers are detached so the parent no longer calls into this object; a new delegate
            // for the same method removes the existing subscription.
            if (_parentControl != null)
            {
                _parentControl.MouseEnter -= new EventHandler(_parentControl_MouseEnter);
                _parentControl.MouseDown -= new MouseEventHandler(_parentControl_MouseDown);
                _parentControl.MouseUp -= new MouseEventHandler(_parentControl_MouseUp);
                _parentControl.MouseMove -= new MouseEventHandler(_parentControl_MouseMove);
                _parentControl.SizeChanged -= new EventHandler(_parentControl_SizeChanged);
                _parentControl = null;
            }
            // Removes this window from the parent's handle, so messages go straight to the control
            // again.
            ReleaseHandle();
            if (components != null)
                components.Dispose();
        }

        /// <summary>
        /// Draws one animation frame for the left outline. The solid back pen is drawn first to
        /// cover the previous dashes, then the dashed pen at offset leftMarchStep. If any condition
        /// fails, for example after ClearAntPath set leftPath to null, the timer just stops itself.
        /// </summary>
        private void leftMarchTimer_Tick(System.Object sender, System.EventArgs e)
        {
            if (!gblRunModeIs_DesignMode && _Enabled && !_thisDisposing && leftPath != null)
            {
                _parentControlGfx_EnsureExists();
                _parentControlGfx.DrawPath(leftPen2, leftPath);
                leftPen1.DashOffset = leftMarchStep;
                _parentControlGfx.DrawPath(leftPen1, leftPath);
                // One-shot mode set by InvalidateAntPaths. With the value 1, the frame is drawn,
                // the count drops to 0 and the timer stops, leaving the outline in place without
                // stepping the offset.
                if (leftMarchTimer_OneTick > 0)
                {
                    leftMarchTimer_OneTick -= 1;
                    if (leftMarchTimer_OneTick <= 0)
                    {
                        leftMarchTimer.Enabled = false;
                        return;
                    }
                }
                else
                {
                    // Continuous mode. The offset walks 0, 2, 4 … 100, 102, then the direction
                    // turns and it walks back down; when it passes below zero it is reset to 0 and
                    // turns again. The dash pattern repeats every 10 units, so each frame moves
                    // the dashes by 2.
                    leftMarchStep += leftMarchDirection;
                    if (leftMarchDirection > 0)
                    {
                        if (leftMarchStep > 100)
                        {
                            leftMarchDirection = -2;
                            return;
                        }
                    }
                    else if (leftMarchStep < 0)
                    {
                        leftMarchStep = 0;
                        leftMarchDirection = 2;
                        return;
                    }
                }
            }
            else if (leftMarchTimer != null)
            {
                leftMarchTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Same frame and offset logic as leftMarchTimer_Tick, applied to the right outline, pens
        /// and counters.
        /// </summary>
        private void rightMarchTimer_Tick(System.Object sender, System.EventArgs e)
        {
            if (!gblRunModeIs_DesignMode && _Enabled && !_thisDisposing && rightPath != null)
            {
                _parentControlGfx_EnsureExists();
                _parentControlGfx.DrawPath(rightPen2, rightPath);
                rightPen1.DashOffset = rightMarchStep;
                _parentControlGfx.DrawPath(rightPen1, rightPath);
                if (rightMarchTimer_OneTick > 0)
                {
                    rightMarchTimer_OneTick -= 1;
                    if (rightMarchTimer_OneTick <= 0)
                    {
                        rightMarchTimer.Enabled = false;
                        return;
                    }
                }
                else
                {
                    rightMarchStep += rightMarchDirection;
                    if (rightMarchDirection > 0)
                    {
                        if (rightMarchStep > 100)
                        {
                            rightMarchDirection = -2;
                            return;
                        }
                    }
                    else if (rightMarchStep < 0)
                    {
                        rightMarchStep = 0;
                        rightMarchDirection = 2;
                        return;
                    }
                }
            }
            else if (rightMarchTimer != null)
            {
                rightMarchTimer.Enabled = false;
            }
        }

        /// <summary>
        /// MouseDown
        /// </summary>
        private void _parentControl_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Starts a new drag for the side of the pressed button. Whatever selection that side
            // held is forgotten first, and the old rectangle is remembered only long enough to
            // decide whether a deselect event is due.
            if (gblRunModeIs_DesignMode || !_Enabled)
            {
                return;
            }
            // The drag cursor is shown for any button press, even when neither side is active.
            _parentControl.Cursor = cursorMouseDown;
            Point pt = new Point(e.X, e.Y);
            mouseButtonDown = e.Button;
            if (mouseButtonDown == MouseButtons.Left)
            {
                bool existingPath = false;
                if (leftActive)
                {
                    // True when the previous left selection has two set corners that differ in X
                    // or in Y. It must be read before ForgetAntPath clears those corners. The
                    // non-short-circuit operators evaluate every test but give the same result.
                    existingPath = !PelritoMarchingAnts.IsReallyEmptyPoint(leftPathPoint1Return) & !PelritoMarchingAnts.IsReallyEmptyPoint(leftPathPoint2Return) & (leftPathPoint1Return.X != leftPathPoint2Return.X | leftPathPoint1Return.Y != leftPathPoint2Return.Y);
                    // Clears the old selection, its path and its timer, and invalidates the
                    // control so that the old outline is painted over.
                    ForgetAntPath();
                    leftPathPoint1 = pt;
                    leftMouseTracking = true;
                }
                // ClickEvent fires on every left press, even when the left side is inactive, and
                // always before RegionDeselectEvent.
                if (ClickEvent != null)
                {
                    ClickEvent(this, pt);
                }
                if (existingPath)
                {
                    if (RegionDeselectEvent != null)
                    {
                        RegionDeselectEvent(this, pt);
                    }
                }
            }
            else if (mouseButtonDown == MouseButtons.Right)
            {
                bool existingPath = false;
                if (rightActive)
                {
                    // Right-side counterpart of the check above, taken before Right_ForgetAntPath
                    // clears the stored corners.
                    existingPath = !PelritoMarchingAnts.IsReallyEmptyPoint(rightPathPoint1Return) & !PelritoMarchingAnts.IsReallyEmptyPoint(rightPathPoint2Return) & (rightPathPoint1Return.X != rightPathPoint2Return.X | rightPathPoint1Return.Y != rightPathPoint2Return.Y);
                    Right_ForgetAntPath();
                    rightPathPoint1 = pt;
                    rightMouseTracking = true;
                }
                // RightClickEvent fires on every right press, before any RightRegionDeselectEvent.
                if (RightClickEvent != null)
                {
                    RightClickEvent(this, pt);
                }
                if (existingPath)
                {
                    if (RightRegionDeselectEvent != null)
                    {
                        RightRegionDeselectEvent(this, pt);
                    }
                }
            }
        }
        /// <summary>
        ///  MouseEnter
        /// </summary>
        /// <remarks>when parent control is visited, cursor is changed</remarks>
        private void _parentControl_MouseEnter(System.Object sender, System.EventArgs e)
        {
            // Shows the selection cursor while enabled; when disabled, puts back the cursor
            // captured at initialization.
            if (!gblRunModeIs_DesignMode)
            {
                if (_Enabled)
                {
                    _parentControl.Cursor = cursorMouseUp;
                }
                else if (_parentControl.Visible)
                {
                    _parentControl.Cursor = cursorOriginal;
                }
            }
        }
        /// <summary>
        ///  MouseMove
        /// </summary>
        private void _parentControl_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Nothing is drawn unless a drag is in progress on one of the sides.
            if (gblRunModeIs_DesignMode || !_Enabled || (!leftMouseTracking & !rightMouseTracking))
            {
                return;
            }
            Point pt = default(Point);
            pt.X = e.X;
            pt.Y = e.Y;
            // Clamps the point into the client rectangle, so a drag that leaves the control keeps
            // its rectangle on the control's edge. Example: with a 200×100 client area, a mouse at
            // (250, -5) becomes (200, 0).
            if (pt.Y < _parentControl.ClientRectangle.Top)
            {
                pt.Y = _parentControl.ClientRectangle.Top;
            }
            if (pt.X < _parentControl.ClientRectangle.Left)
            {
                pt.X = _parentControl.ClientRectangle.Left;
            }
            if (pt.Y > _parentControl.ClientRectangle.Bottom)
            {
                pt.Y = _parentControl.ClientRectangle.Bottom;
            }
            if (pt.X > _parentControl.ClientRectangle.Right)
            {
                pt.X = _parentControl.ClientRectangle.Right;
            }
            // The rubber band is XOR-drawn, so drawing the previous rectangle again erases it
            // before the new one is drawn. On the first move point 2 is still the sentinel, so
            // there is nothing to erase. The left drag wins if both sides are tracking.
            if (leftMouseTracking)
            {
                if (!PelritoMarchingAnts.IsReallyEmptyPoint(leftPathPoint2))
                {
                    DrawReversibleRectangle(leftPathPoint1, leftPathPoint2);
                }
                leftPathPoint2 = pt;
                DrawReversibleRectangle(leftPathPoint1, leftPathPoint2);
            }
            else if (rightMouseTracking)
            {
                if (!PelritoMarchingAnts.IsReallyEmptyPoint(rightPathPoint2))
                {
                    DrawReversibleRectangle(rightPathPoint1, rightPathPoint2);
                }
                rightPathPoint2 = pt;
                DrawReversibleRectangle(rightPathPoint1, rightPathPoint2);
            }
        }

        /// <summary>
        ///  MouseUp
        /// </summary>
        /// <remarks>left active ? if yes : draw path and update</remarks>
        private void _parentControl_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Uses the Enabled property, which returns _Enabled. When neither side is active, the
            // press ends here with only the cursor and the button reset.
            if (gblRunModeIs_DesignMode || !Enabled || (!leftActive && !rightActive))
            {
                if (!gblRunModeIs_DesignMode && Enabled)
                {
                    _parentControl.Cursor = cursorMouseUp;
                }
                mouseButtonDown = MouseButtons.None;
                return;
            }
            _parentControl.Cursor = cursorMouseUp;
            if (mouseButtonDown == MouseButtons.Left)
            {
                leftMouseTracking = false;
                mouseButtonDown = MouseButtons.None;
                // Stops the timer and disposes the old path before anything new is drawn; the
                // stored return corners are not touched here.
                ClearAntPath();
                // A selection is made only when the mouse moved, so point 2 was set, and the
                // corners differ in X or in Y. A click without movement, or a drag back to the
                // start point, leaves no selection.
                if (!PelritoMarchingAnts.IsReallyEmptyPoint(leftPathPoint1) && !PelritoMarchingAnts.IsReallyEmptyPoint(leftPathPoint2))
                {
                    if (leftPathPoint1.X != leftPathPoint2.X || leftPathPoint1.Y != leftPathPoint2.Y)
                    {
                        // Erases the last rubber-band frame by drawing it once more in XOR, then
                        // draws the ant outline. The timer runs only if DrawAntPath says the
                        // outline can march.
                        DrawReversibleRectangle(leftPathPoint1, leftPathPoint2);
                        _parentControlGfx_EnsureExists();
                        leftMarchTimer.Enabled = DrawAntPath(leftMarchAnimate, _parentControlGfx, ref leftPath, leftPen1, leftMarchStep, leftPen2, ref leftPathPoint1, ref leftPathPoint2, ref leftPathPoint1Return, ref leftPathPoint2Return, this, RegionSelectEvent, null);
                    }
                    else
                    {
                        // With no selection made, the control is repainted; InvalidateAntPaths
                        // also arms a single redraw for a right outline that the repaint would
                        // wipe.
                        InvalidateAntPaths();
                    }
                }
                else
                {
                    InvalidateAntPaths();
                }
                // The drag corners go back to the sentinel, so the next MouseMove does not try to
                // erase a stale frame.
                leftPathPoint1 = PelritoMarchingAnts.ReallyEmptyPoint();
                leftPathPoint2 = PelritoMarchingAnts.ReallyEmptyPoint();
            }
            else if (mouseButtonDown == MouseButtons.Right)
            {
                // Same handling for the right button, drawing into rightPath and raising
                // RightRegionSelectEvent.
                rightMouseTracking = false;
                mouseButtonDown = MouseButtons.None;
                ClearAntPath_Right();
                if (!PelritoMarchingAnts.IsReallyEmptyPoint(rightPathPoint1) && !PelritoMarchingAnts.IsReallyEmptyPoint(rightPathPoint2))
                {
                    if (rightPathPoint1.X != rightPathPoint2.X || rightPathPoint1.Y != rightPathPoint2.Y)
                    {
                        DrawReversibleRectangle(rightPathPoint1, rightPathPoint2);
                        _parentControlGfx_EnsureExists();
                        rightMarchTimer.Enabled = DrawAntPath(rightMarchAnimate, _parentControlGfx, ref rightPath, rightPen1, rightMarchStep, rightPen2, ref rightPathPoint1, ref rightPathPoint2, ref rightPathPoint1Return, ref rightPathPoint2Return, this, null, RightRegionSelectEvent);
                    }
                    else
                    {
                        InvalidateAntPaths();
                    }
                }
                else
                {
                    InvalidateAntPaths();
                }
                rightPathPoint1 = PelritoMarchingAnts.ReallyEmptyPoint();
                rightPathPoint2 = PelritoMarchingAnts.ReallyEmptyPoint();
            }
        }

        /// <summary>
        /// After a resize, the left selection is forgotten and the cached Graphics is dropped, so
        /// the next draw creates a new one from the resized control. The right selection keeps its
        /// stored corners.
        /// </summary>
        private void _parentControl_SizeChanged(System.Object sender, System.EventArgs e)
        {
            if (!gblRunModeIs_DesignMode)
            {
                ForgetAntPath();
                if (_parentControlGfx != null)
                {
                    _parentControlGfx.Dispose();
                    _parentControlGfx = null;
                }
            }
        }

        /// <summary>
        /// Draws the rubber band as a dashed XOR frame on the screen, so calling it twice with the
        /// same points restores the pixels. ControlPaint.DrawReversibleFrame works in screen
        /// coordinates, so the client points are converted and ordered top-left first.
        /// </summary>
        private void DrawReversibleRectangle(Point p1, Point p2)
        {
            Point ps1 = _parentControl.PointToScreen(p1);
            Point ps2 = _parentControl.PointToScreen(p2);
            NormalizedPoints(ref ps1, ref ps2);
            Rectangle rect = NormalizedRectangle(ps1, ps2);
            ControlPaint.DrawReversibleFrame(rect, Color.White, FrameStyle.Dashed);
        }

        /// <summary>
        /// Shared by both sides. It normalizes the corners in place and copies them into the
        /// caller's return corners. When the rectangle has positive width and height, it creates a
        /// new path and draws it in the back pen, then, if the colors differ, in the dashed fore
        /// pen. It returns true only if it drew dashes and animation was requested. thePath is
        /// overwritten, so callers clear the previous path first.
        /// </summary>
        private static bool DrawAntPath(bool attemptAnimation, Graphics theControlGfx, ref GraphicsPath thePath, Pen forePen, int antMarchStep, Pen backPen, ref Point pTL, ref Point pBR, ref Point retTL, ref Point retBR, PelritoMarchingAnts_NativeWindow self, RegionSelectEventHandler leftRegionSelectEvent, RightRegionSelectEventHandler rightRegionSelectEvent)
        {
            // One lock on the type object serializes this and the other static helpers across all
            // instances.
            lock (typeof(PelritoMarchingAnts_NativeWindow))
            {
                bool retAntsMarch = false;
                NormalizedPoints(ref pTL, ref pBR);
                Rectangle normRect = NormalizedRectangle(pTL, pBR);
                retTL = new Point(pTL.X, pTL.Y);
                retBR = new Point(pBR.X, pBR.Y);
                if (normRect.Height > 0 && normRect.Width > 0)
                {
                    thePath = new GraphicsPath();
                    thePath.AddRectangle(normRect);
                    theControlGfx.DrawPath(backPen, thePath);
                    if (forePen.Color != backPen.Color)
                    {
                        forePen.DashOffset = antMarchStep;
                        theControlGfx.DrawPath(forePen, thePath);
                        if (attemptAnimation)
                        {
                            retAntsMarch = true;
                        }
                    }
                }
                // The select event fires even when the rectangle was too thin to draw. Example:
                // corners (10, 10) and (10, 40) give width 0, so nothing is drawn, but the handler
                // receives X 10, Y 10, Width 0, Height 30.
                if (leftRegionSelectEvent != null)
                {
                    leftRegionSelectEvent(self, normRect);
                }
                else if (rightRegionSelectEvent != null)
                {
                    rightRegionSelectEvent(self, normRect);
                }
                return retAntsMarch;
            }
        }


        /// <summary>
        /// Reorders two corners in place so p1 is top-left and p2 bottom-right, swapping each axis
        /// independently. Points holding the sentinel are left alone. Example: (50, 10) and (20,
        /// 40) become (20, 10) and (50, 40).
        /// </summary>
        private static void NormalizedPoints(ref Point p1, ref Point p2)
        {
            lock (typeof(PelritoMarchingAnts_NativeWindow))
            {
                if (!PelritoMarchingAnts.IsReallyEmptyPoint(p1) & !PelritoMarchingAnts.IsReallyEmptyPoint(p2))
                {
                    if (p1.X > p2.X || p1.Y > p2.Y)
                    {
                        Point pTL = new Point(p1.X, p1.Y);
                        Point pBR = new Point(p2.X, p2.Y);
                        if (p1.X > p2.X)
                        {
                            pTL.X = p2.X;
                            pBR.X = p1.X;
                        }
                        if (p1.Y > p2.Y)
                        {
                            pTL.Y = p2.Y;
                            pBR.Y = p1.Y;
                        }
                        p1 = pTL;
                        p2 = pBR;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the rectangle spanned by two corners given in any order. Example: (50, 40) and
        /// (20, 10) give X 20, Y 10, Width 30, Height 30. If either corner is the sentinel, the
        /// result sits at p1 with width and height -1.
        /// </summary>
        private static Rectangle NormalizedRectangle(Point p1, Point p2)
        {
            lock (typeof(PelritoMarchingAnts_NativeWindow))
            {
                Rectangle normRect = new Rectangle();
                if (!PelritoMarchingAnts.IsReallyEmptyPoint(p1) & !PelritoMarchingAnts.IsReallyEmptyPoint(p2))
                {
                    if (p1.X < p2.X)
                    {
                        normRect.X = p1.X;
                        normRect.Width = p2.X - p1.X;
                    }
                    else
                    {
                        normRect.X = p2.X;
                        normRect.Width = p1.X - p2.X;
                    }
                    if (p1.Y < p2.Y)
                    {
                        normRect.Y = p1.Y;
                        normRect.Height = p2.Y - p1.Y;
                    }
                    else
                    {
                        normRect.Y = p2.Y;
                        normRect.Height = p1.Y - p2.Y;
                    }
                }
                else
                {
                    normRect.X = p1.X;
                    normRect.Y = p1.Y;
                    normRect.Width = -1;
                    normRect.Height = -1;
                }
                return normRect;
            }
        }

        /// <summary>
        /// Clamps a requested rectangle to the control. Right and bottom are capped at the client
        /// rectangle, and left and top are floored at 0 and kept no greater than right and bottom.
        /// </summary>
        private static Rectangle ValidateRectangle(Control theControl, Rectangle PathRect)
        {
            lock (typeof(PelritoMarchingAnts_NativeWindow))
            {
                int left = PathRect.Left;
                int top = PathRect.Top;
                int right = PathRect.Right;
                int bottom = PathRect.Bottom;
                if (right > theControl.ClientRectangle.Right)
                {
                    right = theControl.ClientRectangle.Right;
                }
                if (bottom > theControl.ClientRectangle.Bottom)
                {
                    bottom = theControl.ClientRectangle.Bottom;
                }
                if (left < 0)
                {
                    left = 0;
                }
                else if (left > right)
                {
                    left = right;
                }
                if (top < 0)
                {
                    top = 0;
                }
                else if (top > bottom)
                {
                    top = bottom;
                }
                return new Rectangle(right, top, left - right, bottom - top);
            }
        }

        /// <summary>
        /// Stops and clears the left outline and the drag corners, then repaints. The committed
        /// corners stay, so SelectedRect still reports them.
        /// </summary>
        public void EraseAntPath()
        {
            ClearAntPath();
            leftPathPoint1 = PelritoMarchingAnts.ReallyEmptyPoint();
            leftPathPoint2 = PelritoMarchingAnts.ReallyEmptyPoint();
            InvalidateAntPaths();
        }
        public void Right_EraseAntPath()
        {
            ClearAntPath_Right();
            rightPathPoint1 = PelritoMarchingAnts.ReallyEmptyPoint();
            rightPathPoint2 = PelritoMarchingAnts.ReallyEmptyPoint();
            InvalidateAntPaths();
        }
        /// <summary>
        /// Resets the left animation to its starting state and disposes the path; a pending tick
        /// then stops the timer instead of drawing.
        /// </summary>
        private void ClearAntPath()
        {
            leftMouseTracking = false;
            leftMarchTimer.Enabled = false;
            leftMarchTimer_OneTick = -1;
            leftMarchStep = 0;
            leftMarchDirection = 2;
            if (leftPath != null)
                leftPath.Dispose();
            leftPath = null;
        }

        private void ClearAntPath_Right()
        {
            rightMouseTracking = false;
            rightMarchTimer.Enabled = false;
            rightMarchTimer_OneTick = -1;
            rightMarchStep = 0;
            rightMarchDirection = 2;
            if (rightPath != null)
                rightPath.Dispose();
            rightPath = null;
        }

        /// <summary>
        /// Repaints the control and its children, which wipes outlines drawn straight onto it. For
        /// each side whose timer is stopped but which still holds a committed selection with
        /// distinct corners, one extra tick is armed to redraw the outline after the repaint. If
        /// that side's path was already cleared, the tick only stops the timer.
        /// </summary>
        private void InvalidateAntPaths()
        {
            _parentControl.Invalidate(true);
            if (!leftMarchTimer.Enabled && !PelritoMarchingAnts.IsReallyEmptyPoint(leftPathPoint1Return) && !PelritoMarchingAnts.IsReallyEmptyPoint(leftPathPoint2Return))
            {
                if (leftPathPoint1Return.X != leftPathPoint2Return.X || leftPathPoint1Return.Y != leftPathPoint2Return.Y)
                {
                    leftMarchTimer_OneTick = 1;
                    leftMarchTimer.Enabled = true;
                }
            }
            if (!rightMarchTimer.Enabled && !PelritoMarchingAnts.IsReallyEmptyPoint(rightPathPoint1Return) && !PelritoMarchingAnts.IsReallyEmptyPoint(rightPathPoint2Return))
            {
                if (rightPathPoint1Return.X != rightPathPoint2Return.X || rightPathPoint1Return.Y != rightPathPoint2Return.Y)
                {
                    rightMarchTimer_OneTick = 1;
                    rightMarchTimer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Lazily recreates the cached Graphics after a resize, an Enabled change or deactivation
        /// dropped it.
        /// </summary>
        private void _parentControlGfx_EnsureExists()
        {
            if (_parentControlGfx == null)
            {
                _parentControlGfx = _parentControl.CreateGraphics();
            }
        }

        /// <summary>
        /// Unlike EraseAntPath, this also clears the committed corners, so SelectedRect becomes the
        /// empty rectangle and InvalidateAntPaths arms no redraw for this side.
        /// </summary>
        public void ForgetAntPath()
        {
            leftPathPoint1Return = PelritoMarchingAnts.ReallyEmptyPoint();
            leftPathPoint2Return = PelritoMarchingAnts.ReallyEmptyPoint();
            EraseAntPath();
        }

        public void Right_ForgetAntPath()
        {
            rightPathPoint1Return = PelritoMarchingAnts.ReallyEmptyPoint();
            rightPathPoint2Return = PelritoMarchingAnts.ReallyEmptyPoint();
            Right_EraseAntPath();
        }

        /// <summary>
        /// Makes the fore color equal to the back color, so later DrawAntPath calls draw only the
        /// solid back pen and return false, leaving the outline still. A timer already running
        /// keeps ticking, but its recolored dashes match the back color.
        /// </summary>
        public void ExterminateAnts()
        {
            AntForeColor = AntBackColor;
        }

        public void Right_ExterminateAnts()
        {
            Right_AntForeColor = Right_AntBackColor;
        }

        /// <summary>
        /// Draws a left selection from code. It does nothing when the left side is inactive, in
        /// design mode, for Rectangle.Empty, or when bound to the placeholder control. The clamped
        /// rectangle's corners go through DrawAntPath, which orders them, so they need not arrive
        /// top-left first. Equal corners raise RegionDeselectEvent instead.
        /// </summary>
        public void SetAntPath(Rectangle PathRect)
        {
            if (!leftActive || gblRunModeIs_DesignMode || PathRect.IsEmpty || _parentControl == null || _parentControl == _dummyControl)
            {
                return;
            }
            Rectangle pathRect = ValidateRectangle(_parentControl, PathRect);
            // Clears the previous left outline and timer before the new corners are set; in the
            // drawing branch DrawAntPath replaces the committed corners.
            ClearAntPath();
            leftPathPoint1 = new Point(pathRect.Left, pathRect.Top);
            leftPathPoint2 = new Point(pathRect.Right, pathRect.Bottom);
            if (leftPathPoint1 == leftPathPoint2)
            {
                if (RegionDeselectEvent != null)
                {
                    RegionDeselectEvent(this, leftPathPoint1);
                }
            }
            else
            {
                _parentControlGfx_EnsureExists();
                leftMarchTimer.Enabled = DrawAntPath(leftMarchAnimate, _parentControlGfx, ref leftPath, leftPen1, leftMarchStep, leftPen2, ref leftPathPoint1, ref leftPathPoint2, ref leftPathPoint1Return, ref leftPathPoint2Return, this, RegionSelectEvent, null);
            }
        }

        /// <summary>
        /// Right-side version of SetAntPath, drawing into rightPath and raising the right events.
        /// </summary>
        public void Right_SetAntPath(Rectangle PathRect)
        {
            if (!rightActive || gblRunModeIs_DesignMode || PathRect.IsEmpty || _parentControl == null || _parentControl == _dummyControl)
            {
                return;
            }
            Rectangle pathRect = ValidateRectangle(_parentControl, PathRect);
            ClearAntPath_Right();
            rightPathPoint1 = new Point(pathRect.Left, pathRect.Top);
            rightPathPoint2 = new Point(pathRect.Right, pathRect.Bottom);
            if (rightPathPoint1 == rightPathPoint2)
            {
                if (RightRegionDeselectEvent != null)
                {
                    RightRegionDeselectEvent(this, rightPathPoint1);
                }
            }
            else
            {
                _parentControlGfx_EnsureExists();
                rightMarchTimer.Enabled = DrawAntPath(rightMarchAnimate, _parentControlGfx, ref rightPath, rightPen1, rightMarchStep, rightPen2, ref rightPathPoint1, ref rightPathPoint2, ref rightPathPoint1Return, ref rightPathPoint2Return, this, null, RightRegionSelectEvent);
            }
        }

        /// <summary>
        /// Switching a side on or off sets the cursor from the combined state of both sides. It
        /// also erases that side's outline while keeping its committed corners, and drops the
        /// cached Graphics once neither side is active.
        /// </summary>
        public bool AntsActive
        {
            get
            {
                return leftActive;
            }
            set
            {
                if (leftActive != value)
                {
                    leftActive = value;
                    if (!gblRunModeIs_DesignMode)
                    {
                        if (leftActive || rightActive)
                        {
                            _parentControl.Cursor = cursorMouseUp;
                        }
                        else if (_parentControl.Visible)
                        {
                            _parentControl.Cursor = cursorOriginal;
                        }
                        EraseAntPath();
                        if (!leftActive & !rightActive & _parentControlGfx != null)
                        {
                            _parentControlGfx.Dispose();
                            _parentControlGfx = null;
                        }
                    }
                }
            }
        }

        public bool Right_AntsActive
        {
            get
            {
                return rightActive;
            }
            set
            {
                if (rightActive != value)
                {
                    rightActive = value;
                    if (!gblRunModeIs_DesignMode)
                    {
                        if (leftActive || rightActive)
                        {
                            _parentControl.Cursor = cursorMouseUp;
                        }
                        else if (_parentControl.Visible)
                        {
                            _parentControl.Cursor = cursorOriginal;
                        }
                        Right_EraseAntPath();
                        if (!leftActive & !rightActive & _parentControlGfx != null)
                        {
                            _parentControlGfx.Dispose();
                            _parentControlGfx = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Setting the back color rebuilds the solid pen and then always sets the fore color to
        /// ControlsAdjust.IdealContrastColor of it, so a custom fore color must be set after the
        /// back color. In design mode only the color fields change.
        /// </summary>
        public Color AntBackColor
        {
            get
            {
                return leftColor2;
            }
            set
            {
                leftColor2 = value;
                if (!gblRunModeIs_DesignMode)
                {
                    if (leftPen2 != null)
                        leftPen2.Dispose();
                    leftPen2 = new Pen(leftColor2, 1);
                }
                AntForeColor = ControlsAdjust.IdealContrastColor(leftColor2);
            }
        }

        /// <summary>
        /// Right-side version of AntBackColor, resetting Right_AntForeColor to the contrasting
        /// color.
        /// </summary>
        public Color Right_AntBackColor
        {
            get
            {
                return rightColor2;
            }
            set
            {
                rightColor2 = value;
                if (!gblRunModeIs_DesignMode)
                {
                    if (rightPen2 != null)
                        rightPen2.Dispose();
                    rightPen2 = new Pen(rightColor2, 1);
                }
                Right_AntForeColor = ControlsAdjust.IdealContrastColor(rightColor2);
            }
        }

        /// <summary>
        /// Rebuilds the dashed pen with width 1 and a dash pattern of 6 on and 4 off, in pen-width
        /// units. An outline already on screen keeps its old colors until the next draw.
        /// </summary>
        public Color AntForeColor
        {
            get
            {
                return leftColor1;
            }
            set
            {
                leftColor1 = value;
                if (!gblRunModeIs_DesignMode)
                {
                    if (leftPen1 != null)
                        leftPen1.Dispose();
                    leftPen1 = new Pen(leftColor1, 1);
                    leftPen1.DashStyle = DashStyle.Dash;
                    leftPen1.DashPattern = new float[2] { 6, 4 };
                }
            }
        }

        public Color Right_AntForeColor
        {
            get
            {
                return rightColor1;
            }
            set
            {
                rightColor1 = value;
                if (!gblRunModeIs_DesignMode)
                {
                    if (rightPen1 != null)
                        rightPen1.Dispose();
                    rightPen1 = new Pen(rightColor1, 1);
                    rightPen1.DashStyle = DashStyle.Dash;
                    rightPen1.DashPattern = new float[2] { 6, 4 };
                }
            }
        }

        /// <summary>
        /// Any change restarts the animation in continuous mode from offset 0, moving forward. The
        /// timer runs only for a real parent control with a drawn path that has points; otherwise
        /// it is stopped.
        /// </summary>
        public bool AntsMarch
        {
            get
            {
                return leftMarchAnimate;
            }
            set
            {
                leftMarchAnimate = value;
                leftMarchTimer_OneTick = -1;
                leftMarchStep = 0;
                leftMarchDirection = 2;
                if (!gblRunModeIs_DesignMode && _parentControl != null && _parentControl != _dummyControl && leftMarchAnimate && leftPath != null && leftPath.PointCount > 0)
                {
                    leftMarchTimer.Enabled = true;
                }
                else
                {
                    leftMarchTimer.Enabled = false;
                }
            }
        }

        public bool Right_AntsMarch
        {
            get
            {
                return rightMarchAnimate;
            }
            set
            {
                rightMarchAnimate = value;
                rightMarchTimer_OneTick = -1;
                rightMarchStep = 0;
                rightMarchDirection = 2;
                if (!gblRunModeIs_DesignMode && _parentControl != null && _parentControl != _dummyControl && rightMarchAnimate && rightPath != null && rightPath.PointCount > 0)
                {
                    rightMarchTimer.Enabled = true;
                }
                else
                {
                    rightMarchTimer.Enabled = false;
                }
            }
        }

        /// <summary>
        /// True when the dashes would be invisible because both colors match.
        /// </summary>
        private bool AntsMarchFutile
        {
            get
            {
                if (AntForeColor == AntBackColor)
                {
                    return true;
                }
                return false;
            }
        }

        private bool Right_AntsMarchFutile
        {
            get
            {
                if (Right_AntForeColor == Right_AntBackColor)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// A change in either direction puts back the original cursor, erases both outlines while
        /// keeping their committed corners, and drops the cached Graphics. The selection cursor
        /// returns on the next MouseEnter or MouseUp while enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _Enabled;
            }
            set
            {
                if (_Enabled != value)
                {
                    _Enabled = value;
                    if (!gblRunModeIs_DesignMode)
                    {
                        if (_parentControl.Visible)
                        {
                            _parentControl.Cursor = cursorOriginal;
                        }
                        EraseAntPath();
                        Right_EraseAntPath();
                        if (_parentControlGfx != null)
                        {
                            _parentControlGfx.Dispose();
                            _parentControlGfx = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Committed corner as last written by DrawAntPath, or the sentinel after ForgetAntPath.
        /// </summary>
        public Point SelectedPointTL
        {
            get
            {
                return leftPathPoint1Return;
            }
        }

        public Point Right_SelectedPointTL
        {
            get
            {
                return rightPathPoint1Return;
            }
        }

        public Point SelectedPointBR
        {
            get
            {
                return leftPathPoint2Return;
            }
        }

        public Point Right_SelectedPointBR
        {
            get
            {
                return rightPathPoint2Return;
            }
        }

        /// <summary>
        /// Normalizes the stored corners in place, which leaves corners already ordered by
        /// DrawAntPath unchanged, then builds the rectangle. Without both corners it returns
        /// PelritoMarchingAnts.ReallyEmptyRectangle.
        /// </summary>
        public Rectangle SelectedRect
        {
            get
            {
                if (!PelritoMarchingAnts.IsReallyEmptyPoint(leftPathPoint1Return) & !PelritoMarchingAnts.IsReallyEmptyPoint(leftPathPoint2Return))
                {
                    NormalizedPoints(ref leftPathPoint1Return, ref leftPathPoint2Return);
                    return NormalizedRectangle(leftPathPoint1Return, leftPathPoint2Return);
                }
                else
                {
                    return PelritoMarchingAnts.ReallyEmptyRectangle();
                }
            }
        }

        /// <summary>
        /// Right-side version of SelectedRect, working on the right committed corners.
        /// </summary>
        public Rectangle Right_SelectedRect
        {
            get
            {
                if (!PelritoMarchingAnts.IsReallyEmptyPoint(rightPathPoint1Return) & !PelritoMarchingAnts.IsReallyEmptyPoint(rightPathPoint2Return))
                {
                    NormalizedPoints(ref rightPathPoint1Return, ref rightPathPoint2Return);
                    return NormalizedRectangle(rightPathPoint1Return, rightPathPoint2Return);
                }
                else
                {
                    return PelritoMarchingAnts.ReallyEmptyRectangle();
                }
            }
        }

        /// <summary>
        /// Watches the parent's button messages as they pass. A left or right press records the
        /// button before the control itself handles the message, and every message is passed on
        /// unchanged through base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            switch (message.Msg)
            {
                case WM_LBUTTONDOWN:
                    mouseButtonDown = MouseButtons.Left;
                    base.WndProc(ref message);
                    break;
                case WM_LBUTTONUP:
                    base.WndProc(ref message);
                    break;
                case WM_RBUTTONDOWN:
                    mouseButtonDown = MouseButtons.Right;
                    base.WndProc(ref message);
                    break;
                case WM_RBUTTONUP:
                    base.WndProc(ref message);
                    break;
                default:
                    base.WndProc(ref message);
                    break;
            }
        }
    }
}
