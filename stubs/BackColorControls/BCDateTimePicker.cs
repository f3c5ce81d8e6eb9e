// Stand-in for the control library DateTimePickerWithBackColor (BCDateTimePicker): a standard
// DateTimePicker whose background takes the colour BackDisabledColor while it is disabled.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DateTimePickerWithBackColor
{
    public class BCDateTimePicker : DateTimePicker
    {
        private Color m_backDisabledColor = SystemColors.Control;

        public Color BackDisabledColor
        {
            get { return m_backDisabledColor; }
            set
            {
                m_backDisabledColor = value;
                Invalidate();
            }
        }

        // While disabled the picker reports and paints the disabled colour; the colour set for
        // the enabled state is kept by the base class and returns once it is enabled again.
        public override Color BackColor
        {
            get { return Enabled ? base.BackColor : m_backDisabledColor; }
            set { base.BackColor = value; }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }
    }
}
