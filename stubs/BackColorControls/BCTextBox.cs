// Stand-in for the control library TextBoxWithBackColor (BCTextBox): a standard TextBox whose
// background takes the colour BackDisabledColor while the box is disabled.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TextBoxWithBackColor
{
    public class BCTextBox : TextBox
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

        // While disabled the box reports and paints the disabled colour; the colour set for the
        // enabled state is kept by the base class and returns once the box is enabled again.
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
