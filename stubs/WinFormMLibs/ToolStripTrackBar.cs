// Stand-in for the outside library ToolStripTrackBar: a tool strip item hosting a TrackBar.
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ToolStripTrackBar
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    public class ToolStripTrackBar : ToolStripControlHost
    {
        public ToolStripTrackBar()
            : base(new TrackBar())
        {
            TrackBar trackBar = (TrackBar)Control;
            trackBar.AutoSize = false;
        }

        /// <summary>The hosted TrackBar.</summary>
        public TrackBar TrackBarControl
        {
            get { return Control as TrackBar; }
        }

        /// <summary>Raised when the hosted control's value changes; the sender is the TrackBar.</summary>
        public event EventHandler ValueChanged;

        protected override void OnSubscribeControlEvents(Control control)
        {
            base.OnSubscribeControlEvents(control);
            ((TrackBar)control).ValueChanged += new EventHandler(HostedValueChanged);
        }

        protected override void OnUnsubscribeControlEvents(Control control)
        {
            base.OnUnsubscribeControlEvents(control);
            ((TrackBar)control).ValueChanged -= new EventHandler(HostedValueChanged);
        }

        private void HostedValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null) ValueChanged(sender, e);
        }
    }
}
