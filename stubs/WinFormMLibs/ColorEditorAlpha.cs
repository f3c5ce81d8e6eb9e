// Stand-in for the outside library SpecImage.cColorEditor: cColorEditorAlpha, a user control that picks a
// colour together with its alpha (swatch over a checkerboard, A/R/G/B spinners, "..." opens the colour dialog).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SpecImage.cColorEditor
{
    [DefaultEvent("ColorChanged")]
    [DefaultProperty("Color")]
    public class cColorEditorAlpha : UserControl
    {
        private Color m_Color = Color.Black;
        private bool m_FixedSize;
        private string m_ToolTipText = "";
        private bool m_Updating;

        private readonly TableLayoutPanel m_Layout = new TableLayoutPanel();
        private readonly Panel m_Swatch = new Panel();
        private readonly Button m_Pick = new Button();
        private readonly NumericUpDown[] m_Channels = new NumericUpDown[4];
        private readonly ToolTip m_ToolTip = new ToolTip();

        /// <summary>Raised when the user changes the colour (not when Color is set by code).</summary>
        public event EventHandler ColorChanged;

        public cColorEditorAlpha()
        {
            string[] names = { "A", "R", "G", "B" };
            m_Layout.Dock = DockStyle.Fill;
            m_Layout.ColumnCount = 3;
            m_Layout.RowCount = names.Length + 1;
            m_Layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            m_Layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            m_Layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            for (int i = 0; i < names.Length; i++)
            {
                m_Layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            m_Layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));

            for (int i = 0; i < names.Length; i++)
            {
                Label label = new Label();
                label.Text = names[i];
                label.AutoSize = true;
                label.Anchor = AnchorStyles.Left;
                NumericUpDown channel = new NumericUpDown();
                channel.Minimum = 0;
                channel.Maximum = 255;
                channel.Width = 60;
                channel.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                channel.ValueChanged += new EventHandler(Channel_ValueChanged);
                m_Channels[i] = channel;
                m_Layout.Controls.Add(label, 0, i);
                m_Layout.Controls.Add(channel, 1, i);
            }

            m_Pick.Text = "...";
            m_Pick.Width = 30;
            m_Pick.Click += new EventHandler(Pick_Click);
            m_Layout.Controls.Add(m_Pick, 2, 0);

            m_Swatch.Dock = DockStyle.Fill;
            m_Swatch.MinimumSize = new Size(20, 20);
            m_Swatch.BorderStyle = BorderStyle.FixedSingle;
            m_Swatch.Paint += new PaintEventHandler(Swatch_Paint);
            m_Swatch.DoubleClick += new EventHandler(Pick_Click);
            m_Layout.Controls.Add(m_Swatch, 0, names.Length);
            m_Layout.SetColumnSpan(m_Swatch, 3);

            m_Layout.Visible = false;
            Controls.Add(m_Layout);
            UpdateChannels();
        }

        /// <summary>The colour, with its alpha.</summary>
        public Color Color
        {
            get { return m_Color; }
            set
            {
                m_Color = value;
                UpdateChannels();
                m_Swatch.Invalidate();
            }
        }

        /// <summary>Only stored: the editor fills any size (the project sets it to false).</summary>
        [DefaultValue(false)]
        public bool FixedSize
        {
            get { return m_FixedSize; }
            set { m_FixedSize = value; }
        }

        /// <summary>Tool tip of the colour swatch.</summary>
        [DefaultValue("")]
        public string ToolTipText
        {
            get { return m_ToolTipText; }
            set
            {
                m_ToolTipText = value ?? "";
                m_ToolTip.SetToolTip(m_Swatch, m_ToolTipText);
            }
        }

        /// <summary>Shows the editor (spinners, colour dialog button and swatch) and puts the focus on it.</summary>
        public void ShowEditor()
        {
            m_Layout.Visible = true;
            m_Channels[0].Select();
        }

        protected virtual void OnColorChanged(EventArgs e)
        {
            if (ColorChanged != null) ColorChanged(this, e);
        }

        private void UpdateChannels()
        {
            m_Updating = true;
            try
            {
                m_Channels[0].Value = m_Color.A;
                m_Channels[1].Value = m_Color.R;
                m_Channels[2].Value = m_Color.G;
                m_Channels[3].Value = m_Color.B;
            }
            finally
            {
                m_Updating = false;
            }
        }

        private void ChangeColor(Color color)
        {
            Color = color;
            OnColorChanged(EventArgs.Empty);
        }

        private void Channel_ValueChanged(object sender, EventArgs e)
        {
            if (m_Updating) return;
            ChangeColor(Color.FromArgb((int)m_Channels[0].Value, (int)m_Channels[1].Value, (int)m_Channels[2].Value, (int)m_Channels[3].Value));
        }

        private void Pick_Click(object sender, EventArgs e)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.FullOpen = true;
                dialog.Color = Color.FromArgb(255, m_Color);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // the dialog picks the RGB part; the alpha stays
                    ChangeColor(Color.FromArgb(m_Color.A, dialog.Color));
                }
            }
        }

        private void Swatch_Paint(object sender, PaintEventArgs e)
        {
            Rectangle r = m_Swatch.ClientRectangle;
            // checkerboard behind the colour shows its transparency
            using (HatchBrush checker = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.LightGray, Color.White))
            {
                e.Graphics.FillRectangle(checker, r);
            }
            using (SolidBrush brush = new SolidBrush(m_Color))
            {
                e.Graphics.FillRectangle(brush, r);
            }
        }
    }
}
