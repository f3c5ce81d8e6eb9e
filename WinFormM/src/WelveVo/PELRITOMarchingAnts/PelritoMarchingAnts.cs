/*
 * Adds rubber-band rectangle selection to a Windows Forms control by creating a native-window
 * helper on that control and re-raising the helper's six left- and right-button click, select and
 * deselect events with this component as sender. Each constructor first records the run mode and
 * then builds the helper. With no control argument, the helper is bound to a private placeholder
 * Control, so the delegating properties always have an object to call. Setting AntAttachedControl
 * outside Visual Studio disposes the current helper and builds a new one with default colors, so
 * settings made on the old helper do not carry over.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace WelveVo.PELRITOMarchingAnts
{
	 [ToolboxItem(true)]
	 [DefaultEvent("RegionSelectEvent")]
	 [Description("PelritoMarchingAnts -- A component to draw, based on user mouse activity, a 'rubber-band' rectangle (with 'marching ants') on the surface of a control and then raise an event with the rectangle as argument.")]
	 [ToolboxBitmap(typeof(PelritoMarchingAnts), "PelritoMarchingAnts.bmp")]


	public class PelritoMarchingAnts : System.ComponentModel.Component
	{
		/// <summary>
		/// Set from Debugger.IsAttached by every constructor; this class does not read it after
		/// that.
		/// </summary>
		private bool gblRunModeIs_DebugMode;
		/// <summary>
		/// True only when the host process is named devenv; the AntAttachedControl setter reads it
		/// to skip rebinding the helper while in the designer.
		/// </summary>
		private bool gblRunModeIs_DesignMode;

		/// <summary>
		/// The control currently handed to the helper, either the placeholder or a real control;
		/// _CommonDispose resets it to null.
		/// </summary>
		private System.Windows.Forms.Control _parentControl;

		/// <summary>
		/// Placeholder target, created by the field initializer so it already exists when the
		/// constructor bodies pass it to _Initialize_nativeWindow; it is never disposed or replaced
		/// here.
		/// </summary>
		private Control _dummyControl = new Control();
		/// <summary>
		/// Every passthrough member dereferences this field, which is null only between
		/// _CommonDispose and the next initialization, or after the component is disposed.
		/// </summary>
		private PelritoMarchingAnts_NativeWindow _nativeWindow;
      
		//some events we'll expose...
		[Category("PelritoMarchingAnts Left-button Events")]
		[Description("Occurs when the user left-clicks on the control attached to the PelritoMarchingAnts component.")]
		public event ClickEventHandler ClickEvent;

		[Category("PelritoMarchingAnts Left-button Events")]
		[Description("Occurs when the selected region of the control attached to the PelritoMarchingAnts component is deselected.")]
		public event RegionDeselectEventHandler RegionDeselectEvent;

		[Category("PelritoMarchingAnts Left-button Events")]
		[Description("Occurs when a region of the control attached to the PelritoMarchingAnts component is selected.")]
		public event RegionSelectEventHandler RegionSelectEvent;

		[Category("PelritoMarchingAnts Right-button Events")]
		[Description("Occurs when the user right-clicks on the control attached to the PelritoMarchingAnts component.")]
		public event RightClickEventHandler RightClickEvent;

		[Category("PelritoMarchingAnts Right-button Events")]
		[Description("Occurs when the right-button-selected region of the control attached to the PelritoMarchingAnts component is deselected.")]
		public event RightRegionDeselectEventHandler RightRegionDeselectEvent;

		[Category("PelritoMarchingAnts Right-button Events")]
		[Description("Occurs when a region of the control attached to the PelritoMarchingAnts component is selected via the right-button.")]
		public event RightRegionSelectEventHandler RightRegionSelectEvent;

		/// <summary>
		/// Adding itself to the container lets the container's disposal reach Dispose(true) for
		/// this component.
		/// </summary>
		public PelritoMarchingAnts(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			_PelritoMarchingAnts_RunMode(ref gblRunModeIs_DebugMode,ref gblRunModeIs_DesignMode);

			_Initialize_nativeWindow(_dummyControl,PelritoMarchingAnts_NativeWindow._defaultLeftForeColor,PelritoMarchingAnts_NativeWindow._defaultLeftBackColor);
		}

		/// <summary>
		/// Without a container, this component is disposed only by an explicit Dispose call or by
		/// the finalizer.
		/// </summary>
		public PelritoMarchingAnts()
		{
			_PelritoMarchingAnts_RunMode(ref gblRunModeIs_DebugMode,ref gblRunModeIs_DesignMode);

			_Initialize_nativeWindow(_dummyControl,PelritoMarchingAnts_NativeWindow._defaultLeftForeColor,PelritoMarchingAnts_NativeWindow._defaultLeftBackColor);
		}

		/// <summary>
		/// Alternate constructor that accepts the control arg
		/// to which 'marching-ants' functionality is to be added.
		/// </summary>
		/// <param name="parentControl">The control to which {marching-ants} functionality is to be added.</param>
		public PelritoMarchingAnts(System.Windows.Forms.PictureBox parentControl)
		{
			// The run mode is recorded before the helper exists, matching the other constructors.
			_PelritoMarchingAnts_RunMode(ref gblRunModeIs_DebugMode,ref gblRunModeIs_DesignMode);

			// Binds directly to the given PictureBox with the default left-button colors;
			// AntAttachedControl stays null here, so its getter does not report this control.
			_Initialize_nativeWindow(parentControl,PelritoMarchingAnts_NativeWindow._defaultLeftForeColor,PelritoMarchingAnts_NativeWindow._defaultLeftBackColor);
		}

		/// <summary>
		/// Alternate constructor that adds {marching_ants} functionality to the
		/// parentControl, using the colors specified.
		/// </summary>
		public PelritoMarchingAnts(System.Windows.Forms.PictureBox parentControl, System.Drawing.Color antForeColor, System.Drawing.Color antBackColor)
		{
			// Same order as the other constructors; only the left-button colors come from the
			// arguments.
			_PelritoMarchingAnts_RunMode(ref gblRunModeIs_DebugMode,ref gblRunModeIs_DesignMode);

			// The caller's colors become the helper's left-button fore and back colors.
			_Initialize_nativeWindow(parentControl,antForeColor,antBackColor);
		}

		/// <summary>
		/// Initializes the nativeWindow class in which the 'marching-ants' functionality is implemented.
		/// In addition, attaches event handlers to the native-window class's various events.
		/// </summary>
		private void _Initialize_nativeWindow(Control parentControl, Color antForeColor, Color antBackColor)
		{
			// Recorded first because the helper is built from this field, and _CommonDispose later
			// clears it.
			_parentControl = parentControl;
			_nativeWindow = new PelritoMarchingAnts_NativeWindow(_parentControl,antForeColor,antBackColor);

			//set both the left and right ants-colors, to allow for a rubber-band path...
			_nativeWindow.Right_AntBackColor = PelritoMarchingAnts_NativeWindow._defaultRightBackColor;
			// The right-button colors are always reset to the defaults here, whichever constructor
			// or setter calls this method.
			_nativeWindow.Right_AntForeColor = PelritoMarchingAnts_NativeWindow._defaultRightForeColor;

			// Each subscription has a matching unsubscription in _CommonDispose; a new delegate
			// with the same target and method compares equal, so the later -= removes it.
			_nativeWindow.ClickEvent += new ClickEventHandler(_nativeWindow_ClickEvent);
			_nativeWindow.RegionDeselectEvent += new RegionDeselectEventHandler(_nativeWindow_RegionDeselectEvent);
			_nativeWindow.RegionSelectEvent += new RegionSelectEventHandler(_nativeWindow_RegionSelectEvent);
			_nativeWindow.RightClickEvent += new RightClickEventHandler(_nativeWindow_RightClickEvent);
			_nativeWindow.RightRegionDeselectEvent += new RightRegionDeselectEventHandler(_nativeWindow_RightRegionDeselectEvent);
			_nativeWindow.RightRegionSelectEvent += new RightRegionSelectEventHandler(_nativeWindow_RightRegionSelectEvent);
		}

		#region debug and design mode determination...

		/// <summary>
		/// Attempt to determine whether this component is running
		///  in [Debug] mode and/or [Design] mode.
		/// </summary>
		internal static void _PelritoMarchingAnts_RunMode(ref bool _RunModeIs_DebugMode, ref bool _RunModeIs_DesignMode)
		{
			// Reflects only whether a debugger was attached when the component was constructed.
			_RunModeIs_DebugMode = System.Diagnostics.Debugger.IsAttached;

			_RunModeIs_DesignMode = false;
			// The comparison is case-insensitive through ToLower, so both "devenv" and "DEVENV"
			// set design mode; any other process name leaves it false.
			if (Process.GetCurrentProcess().ProcessName.ToLower() == "devenv")
			{
				_RunModeIs_DesignMode = true;
			}
		}

		#endregion

		#region disposing...

		/// <summary>
		///  Ensures proper disposal of class's native-window resource.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Helper teardown touches managed objects, so it runs only on the disposing path and
			// not from the finalizer.
			if (disposing)
			{
				_CommonDispose();
			}
			// The base class still runs on both paths so the Component's own cleanup happens.
			base.Dispose(disposing);
		}

		/// <summary>
		///  Ensures proper disposal of class's native-window resource.
		/// </summary>
		~PelritoMarchingAnts()
		{
			// Runs on the finalizer thread, where the native window's control may not be touched:
			// the not-disposing path leaves the native window to its own finalizer.
			Dispose(false);
		}

		/// <summary>
		/// Ensure proper native-window resource disposal.
		/// </summary>
		private void _CommonDispose()
		{
			// The null check lets this run more than once, from Dispose and when the attached
			// control changes, without a second disposal of the native window.
			if(_nativeWindow != null)
			{
				// Detaching first means the old helper no longer holds references to this
				// component's handlers, so late events from it cannot be forwarded.
				_nativeWindow.ClickEvent -= new ClickEventHandler(_nativeWindow_ClickEvent);
				_nativeWindow.RegionDeselectEvent -= new RegionDeselectEventHandler(_nativeWindow_RegionDeselectEvent);
				_nativeWindow.RegionSelectEvent -= new RegionSelectEventHandler(_nativeWindow_RegionSelectEvent);
				_nativeWindow.RightClickEvent -= new RightClickEventHandler(_nativeWindow_RightClickEvent);
				_nativeWindow.RightRegionDeselectEvent -= new RightRegionDeselectEventHandler(_nativeWindow_RightRegionDeselectEvent);
				_nativeWindow.RightRegionSelectEvent -= new RightRegionSelectEventHandler(_nativeWindow_RightRegionSelectEvent);

				// Setting the field to null right after disposal makes a repeated call skip this
				// block.
				_nativeWindow.Dispose();
				_nativeWindow = null;
			}

			// Only the helper's target is cleared; _AttachedControl keeps its value, so the
			// property getter still reports it.
			if(_parentControl != null)
			{
				_parentControl = null;
			}
		}

		#endregion

		#region event routines...
		/// <summary>
		/// Forwards with this component as sender so subscribers never see the helper; with no
		/// subscribers the event is dropped.
		/// </summary>
		private void _nativeWindow_ClickEvent(object sender, System.Drawing.Point ClickedPoint)
		{
			//Raise the [marching_ants-class-owned] ClickEvent...
			if(this.ClickEvent != null) this.ClickEvent(this, ClickedPoint);
		}

		/// <summary>
		/// The point comes from the helper unchanged.
		/// </summary>
		private void _nativeWindow_RegionDeselectEvent(object sender, System.Drawing.Point ClickedPoint)
		{
			//Raise the [marching_ants-class-owned] RegionDeselectEvent...
			if(this.RegionDeselectEvent != null) this.RegionDeselectEvent(this, ClickedPoint);
		}

		/// <summary>
		/// The rectangle comes from the helper unchanged, in the attached control's client
		/// coordinates as the helper reports them.
		/// </summary>
		private void _nativeWindow_RegionSelectEvent(object sender, System.Drawing.Rectangle SelectedRect)
		{
			//Raise the [marching_ants-class-owned] RegionSelectEvent...
			if(this.RegionSelectEvent != null) this.RegionSelectEvent(this, SelectedRect);
		}

		/// <summary>
		/// Right-button counterpart of the click forwarder, with the same null check.
		/// </summary>
		private void _nativeWindow_RightClickEvent(object sender, System.Drawing.Point ClickedPoint)
		{
			//Raise the [marching_ants-class-owned] RightClickEvent...
			if(this.RightClickEvent != null) this.RightClickEvent(this, ClickedPoint);
		}
		/// <summary>
		/// Right-button counterpart of the deselect forwarder.
		/// </summary>
		private void _nativeWindow_RightRegionDeselectEvent(object sender, System.Drawing.Point ClickedPoint)
		{
			//Raise the [marching_ants-class-owned] RightRegionDeselectEvent...
			if(this.RightRegionDeselectEvent != null) this.RightRegionDeselectEvent(this, ClickedPoint);
		}

		/// <summary>
		/// Right-button counterpart of the select forwarder; left and right selections are reported
		/// through separate events.
		/// </summary>
		private void _nativeWindow_RightRegionSelectEvent(object sender, System.Drawing.Rectangle SelectedRect)
		{
			//Raise the [marching_ants-class-owned] RightRegionSelectEvent...
			if(this.RightRegionSelectEvent != null) this.RightRegionSelectEvent(this, SelectedRect);
		}
		#endregion

		#region public-method passthroughs to native window ant methods...

		/// <summary>
		/// Each passthrough below requires that the component has not been disposed, because
		/// disposal sets _nativeWindow to null.
		/// </summary>
		public void EraseAntPath()
		{
			_nativeWindow.EraseAntPath();
		}

		public void Right_EraseAntPath()
		{
			_nativeWindow.Right_EraseAntPath();
		}

		/// <summary>
		/// Forwards unchanged to the current helper; after AntAttachedControl is set, that is the
		/// new helper bound to the newly attached control.
		/// </summary>
		public void ForgetAntPath()
		{
			_nativeWindow.ForgetAntPath();
		}

		public void Right_ForgetAntPath()
		{
			_nativeWindow.Right_ForgetAntPath();
		}

		/// <summary>
		/// Left-button call; Right_ExterminateAnts is the separate right-button counterpart.
		/// </summary>
		public void ExterminateAnts()
		{
			_nativeWindow.ExterminateAnts();
		}

		public void Right_ExterminateAnts()
		{
			_nativeWindow.Right_ExterminateAnts();
		}

		/// <summary>
		/// Add an ant-path [in native client coordinates!].
		/// In other words, this routine can be used to manually update the PelritoMarchingAnts
		/// area without requiring user interaction.
		/// </summary>
		public void SetAntPath(System.Drawing.Rectangle PathRect)
		{
			// The rectangle goes through untouched, so callers must already have converted it to
			// the attached control's client coordinates.
			_nativeWindow.SetAntPath(PathRect);
		}

		/// <summary>
		/// Add an ant-path [in native client coordinates!].
		/// In other words, this routine can be used to manually update the PelritoMarchingAnts right-button
		/// area without requiring user interaction.
		/// </summary>
		public void Right_SetAntPath(System.Drawing.Rectangle PathRect)
		{
			// Same as SetAntPath, but for the right-button path.
			_nativeWindow.Right_SetAntPath(PathRect);
		}

		#endregion

		#region AntAttached_control prebinder...

		/// <summary>
		/// Backing field for AntAttachedControl; it is set even in design mode, so the getter
		/// always returns the last value assigned.
		/// </summary>
		private System.Windows.Forms.Control _AttachedControl;

		[Category("PelritoMarchingAnts AttachedControl")]
		[Description("The control to which the PelritoMarchingAnts component is to be attached.")]
		[DefaultValue(null)]

		public System.Windows.Forms.Control AntAttachedControl
		{
			get{ return _AttachedControl; }
			set
			{
				// Stored before the design-mode check, so the designer still sees the chosen
				// value.
				_AttachedControl = value;

				// Inside devenv, the helper stays bound to its current target instead of
				// subclassing a control on the design surface.
				if(!gblRunModeIs_DesignMode)
				{
					// The old helper must be torn down first; otherwise it would stay alive with
					// its handlers attached and keep raising events alongside the new one.
					_CommonDispose();
				
					// A null value falls back to the placeholder, so the passthrough properties
					// keep working instead of failing on a missing helper.
					if(_AttachedControl == null)
					{
						//user wants pelritoMarchingAnts component to discontinue all functionality...
						//...so, re-initialize to the "dummy" control...
						_Initialize_nativeWindow(_dummyControl,PelritoMarchingAnts_NativeWindow._defaultLeftForeColor,PelritoMarchingAnts_NativeWindow._defaultLeftBackColor);
					}
					else
					{
						//re-initialize to the new control...
						_Initialize_nativeWindow(_AttachedControl,PelritoMarchingAnts_NativeWindow._defaultLeftForeColor,PelritoMarchingAnts_NativeWindow._defaultLeftBackColor);
					}
				}
			}
		}

		#endregion

		#region property routines...

		/// <summary>
		/// Turn on or off the pelritoMarchingAnts left-button selection functionality...
		/// </summary>
		[Category("PelritoMarchingAnts Left-button Properties")]
		[DefaultValue(false)]
		[Description("Determines whether the PelritoMarchingAnts component is presently active for the mouse left-button.  The applies to the 'RegionSelectEvent' and 'RegionDeselectEvent' events; the 'ClickEvent' event enabled whenever the .Enable property is true.")]
		public bool AntsActive
		{
			// Reads and writes the current helper, so a value set before AntAttachedControl
			// changes is lost when the helper is rebuilt.
			get{ return _nativeWindow.AntsActive; }
			set{ _nativeWindow.AntsActive = value; }
		}

		/// <summary>
		/// Turn on or off the pelritoMarchingAnts right-button selection functionality...
		/// </summary>
		[Category("PelritoMarchingAnts Right-button Properties")]
		[DefaultValue(false)]
		[Description("Determines whether the PelritoMarchingAnts component is presently active for the mouse right-button.  The applies to the 'RightRegionSelectEvent' and 'RightRegionDeselectEvent' events; the 'RightClickEvent' event enabled whenever the .Enable property is true.")]
		public bool Right_AntsActive
		{
			get{ return _nativeWindow.Right_AntsActive; }
			set{ _nativeWindow.Right_AntsActive = value; }
		}

		[Category("PelritoMarchingAnts Left-button Properties")]
		[Description("The backround color of the path for the 'marching ants' determined by the mouse left-button.")]
		[DefaultValue(typeof(System.Drawing.Color), "White")]
		public System.Drawing.Color AntBackColor
		{
			// The setter affects only the current helper; rebinding restores the default color.
			get{ return _nativeWindow.AntBackColor; }
			set{ _nativeWindow.AntBackColor = value; }
		}

		[Category("PelritoMarchingAnts Right-button Properties")]
		[DefaultValue(typeof(System.Drawing.Color), "White")]
		[Description("The backround color of the path for the 'marching ants' determined by the mouse right-button.")]
		public System.Drawing.Color Right_AntBackColor
		{
			get{ return _nativeWindow.Right_AntBackColor; }
			set{ _nativeWindow.Right_AntBackColor = value; }
		}

		[Category("PelritoMarchingAnts Left-button Properties")]
		[DefaultValue(typeof(System.Drawing.Color), "Red")]
		[Description("The foreround color of the 'marching ants' determined by the mouse left-button.")]
		public System.Drawing.Color AntForeColor
		{
			get{ return _nativeWindow.AntForeColor; }
			set{ _nativeWindow.AntForeColor = value; }
		}

		[Category("PelritoMarchingAnts Right-button Properties")]
		[DefaultValue(typeof(System.Drawing.Color), "Blue")]
		[Description("The foreround color of the 'marching ants' determined by the mouse right-button.")]
		public System.Drawing.Color Right_AntForeColor
		{
			get{ return _nativeWindow.Right_AntForeColor; }
			set{ _nativeWindow.Right_AntForeColor = value; }
		}

		[Category("PelritoMarchingAnts Left-button Properties")]
		[DefaultValue(true)]
		[Description("Determines whether the 'marching ants' are (presently) animated.")]
		public bool AntsMarch
		{
			get{ return _nativeWindow.AntsMarch; }
			set{ _nativeWindow.AntsMarch = value; }
		}

		[Category("PelritoMarchingAnts Right-button Properties")]
		[DefaultValue(true)]
		[Description("Determines whether the right-button 'marching ants' are (presently) animated.")]
		public bool Right_AntsMarch
		{
			get{ return _nativeWindow.Right_AntsMarch; }
			set{ _nativeWindow.Right_AntsMarch = value; }
		}

		[Category("PelritoMarchingAnts Behavior")]
		[DefaultValue(true)]
		[Description("Determines whether the PelritoMarchingAnts component is enabled/active.")]
		public bool Enabled
		{
			// Applies to both buttons, according to the descriptions of the AntsActive properties,
			// which cover only selection events.
			get{ return _nativeWindow.Enabled; }
			set{ _nativeWindow.Enabled = value; }
		}

		[Category("PelritoMarchingAnts Left-button Properties")]
		[Description("The top-left point selected with the PelritoMarchingAnts component via the mouse left-button.")]
		public System.Drawing.Point SelectedPointTL
		{
			// Read-only; the value comes from the helper, which produced the last left-button
			// selection.
			get{ return _nativeWindow.SelectedPointTL; }
		}

		[Category("PelritoMarchingAnts Right-button Properties")]
		[Description("The top-left point selected with the PelritoMarchingAnts component via the mouse right-button.")]
		public System.Drawing.Point Right_SelectedPointTL
		{
			get{ return _nativeWindow.Right_SelectedPointTL; }
		}

		[Category("PelritoMarchingAnts Left-button Properties")]
		[Description("The bottom-right point selected with the PelritoMarchingAnts component via the mouse left-button.")]
		public System.Drawing.Point SelectedPointBR
		{
			get{ return _nativeWindow.SelectedPointBR; }
		}

		[Category("PelritoMarchingAnts Right-button Properties")]
		[Description("The bottom-right point selected with the PelritoMarchingAnts component via the mouse right-button.")]
		public System.Drawing.Point Right_SelectedPointBR
		{
			get{ return _nativeWindow.Right_SelectedPointBR; }
		}

		[Category("PelritoMarchingAnts Left-button Properties")]
		[Description("The rectangle selected with the PelritoMarchingAnts component via the mouse left-button.")]
		public System.Drawing.Rectangle SelectedRect
		{
			// Read-only snapshot from the current helper; a rebinding starts a new helper with its
			// own selection state.
			get{ return _nativeWindow.SelectedRect; }
		}

		[Category("PelritoMarchingAnts Right-button Properties")]
		[Description("The rectangle selected with the PelritoMarchingAnts component via the mouse right-button.")]
		public System.Drawing.Rectangle  Right_SelectedRect
		{
			get{ return _nativeWindow.Right_SelectedRect; }
		}

		public static System.Drawing.Point ReallyEmptyPoint()
		{
			// Point.Empty is (0,0), which is a valid client point, so (-1,-1) serves as the
			// "nothing selected" marker.
			return new Point(-1,-1);
		}
		
		public static bool IsReallyEmptyPoint(Point pt)
		{
			// Both coordinates must be negative: (-3,-7) counts as empty, while (-1,5) does not.
			if(pt.X < 0 && pt.Y < 0)
			{
				return true;
			}
			return false;
		}

		public static System.Drawing.Rectangle ReallyEmptyRectangle()
		{
			// For this sentinel, Right is X + Width = -1 + -1 = -2.
			return new Rectangle(-1, -1, -1, -1);
		}

		public static bool IsReallyEmptyRectangle(Rectangle rec)
		{
			// Tested through Right rather than X: the sentinel gives Right -2, Top -1, Width -1
			// and Height -1, all negative, so it returns true. Rectangle(5,-1,-1,-1) has Right 4
			// and returns false.
			if(rec.Right < 0 && rec.Top < 0 && rec.Width < 0 && rec.Height < 0)
			{
				return true;
			}
			return false;
		}
		
		#endregion // property routines...
	}
}
