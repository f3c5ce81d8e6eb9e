// Stand-in for the outside library ToolStripNumericUpDown: a tool strip item hosting a NumericUpDown.
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ToolStripNumericUpDown
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    public class ToolStripNumericUpDown : ToolStripControlHost
    {
        public ToolStripNumericUpDown()
            : base(new NumericUpDown())
        {
        }

        /// <summary>The hosted NumericUpDown.</summary>
        public NumericUpDown NumericUpDownControl
        {
            get { return Control as NumericUpDown; }
        }

        /// <summary>Raised when the hosted control's value changes; the sender is the NumericUpDown.</summary>
        public event EventHandler ValueChanged;

        protected override void OnSubscribeControlEvents(Control control)
        {
            base.OnSubscribeControlEvents(control);
            ((NumericUpDown)control).ValueChanged += new EventHandler(HostedValueChanged);
        }

        protected override void OnUnsubscribeControlEvents(Control control)
        {
            base.OnUnsubscribeControlEvents(control);
            ((NumericUpDown)control).ValueChanged -= new EventHandler(HostedValueChanged);
        }

        private void HostedValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null) ValueChanged(sender, e);
        }
    }
}
