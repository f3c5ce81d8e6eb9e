// Stand-in for the outside library IPLab (its image dialogs): small modal forms, each with the
// controls for its values and OK/Cancel, handing back the AForge filter configured with those values.
using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Imaging.Filters;

namespace IPLab
{
    /// <summary>
    /// A fixed dialog with labelled number fields stacked above OK and Cancel.
    /// </summary>
    public class FilterForm : Form
    {
        private Button m_buttonOk;
        private Button m_buttonCancel;
        private int m_nextTop = 12;
        private Bitmap m_image;

        public FilterForm(string caption)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoScaleMode = AutoScaleMode.Font;

            m_buttonOk = new Button();
            m_buttonOk.Text = "OK";
            m_buttonOk.DialogResult = DialogResult.OK;
            m_buttonOk.Size = new Size(80, 25);
            m_buttonCancel = new Button();
            m_buttonCancel.Text = "Cancel";
            m_buttonCancel.DialogResult = DialogResult.Cancel;
            m_buttonCancel.Size = new Size(80, 25);
            Controls.Add(m_buttonOk);
            Controls.Add(m_buttonCancel);
            AcceptButton = m_buttonOk;
            CancelButton = m_buttonCancel;
            PlaceButtons();
        }

        /// <summary>The image the filter is meant for.</summary>
        public Bitmap Image
        {
            // The image is only stored and handed back here, and nothing in this stub shows it.
            // IPLab's filter dialogs show a preview of the filter applied to the image.
            get { return m_image; }
            set { m_image = value; }
        }

        /// <summary>Adds a label and a number field below the previous ones.</summary>
        protected NumericUpDown AddField(string label, decimal minimum, decimal maximum, decimal value, int decimals, decimal increment)
        {
            Label text = new Label();
            text.Text = label;
            text.Location = new Point(12, m_nextTop + 3);
            text.Size = new Size(130, 20);
            NumericUpDown field = new NumericUpDown();
            field.DecimalPlaces = decimals;
            field.Increment = increment;
            field.Minimum = minimum;
            field.Maximum = maximum;
            field.Value = value;
            field.Location = new Point(150, m_nextTop);
            field.Size = new Size(90, 20);
            Controls.Add(text);
            Controls.Add(field);
            m_nextTop += 30;
            PlaceButtons();
            return field;
        }

        /// <summary>Adds a check box below the previous fields.</summary>
        protected CheckBox AddCheckBox(string text, bool check)
        {
            CheckBox box = new CheckBox();
            box.Text = text;
            box.Checked = check;
            box.Location = new Point(12, m_nextTop);
            box.Size = new Size(228, 20);
            Controls.Add(box);
            m_nextTop += 30;
            PlaceButtons();
            return box;
        }

        private void PlaceButtons()
        {
            m_buttonOk.Location = new Point(72, m_nextTop + 10);
            m_buttonCancel.Location = new Point(160, m_nextTop + 10);
            ClientSize = new Size(252, m_nextTop + 47);
        }
    }

    /// <summary>Resize: new width and height, by default keeping the aspect ratio of OriginalSize.</summary>
    public class ResizeForm : FilterForm
    {
        private Size m_originalSize = new Size(1, 1);
        private NumericUpDown m_width;
        private NumericUpDown m_height;
        private CheckBox m_keepRatio;
        private bool m_updating;

        public ResizeForm() : base("Resize")
        {
            m_width = AddField("Width (pixels):", 1, 100000, 1, 0, 1);
            m_height = AddField("Height (pixels):", 1, 100000, 1, 0, 1);
            m_keepRatio = AddCheckBox("Keep aspect ratio", true);
            AddField("Percent:", 1, 10000, 100, 0, 10).ValueChanged += Percent_ValueChanged;
            m_width.ValueChanged += Width_ValueChanged;
            m_height.ValueChanged += Height_ValueChanged;
        }

        public Size OriginalSize
        {
            get { return m_originalSize; }
            set
            {
                m_originalSize = value;
                m_updating = true;
                m_width.Value = Math.Max(1, Math.Min(value.Width, (int)m_width.Maximum));
                m_height.Value = Math.Max(1, Math.Min(value.Height, (int)m_height.Maximum));
                m_updating = false;
            }
        }

        public IFilter Filter
        {
            get { return new ResizeBilinear((int)m_width.Value, (int)m_height.Value); }
        }

        private void Width_ValueChanged(object sender, EventArgs e)
        {
            if (m_updating || !m_keepRatio.Checked)
                return;
            m_updating = true;
            decimal height = Math.Round(m_width.Value * m_originalSize.Height / m_originalSize.Width);
            m_height.Value = Math.Max(m_height.Minimum, Math.Min(m_height.Maximum, height));
            m_updating = false;
        }

        private void Height_ValueChanged(object sender, EventArgs e)
        {
            if (m_updating || !m_keepRatio.Checked)
                return;
            m_updating = true;
            decimal width = Math.Round(m_height.Value * m_originalSize.Width / m_originalSize.Height);
            m_width.Value = Math.Max(m_width.Minimum, Math.Min(m_width.Maximum, width));
            m_updating = false;
        }

        private void Percent_ValueChanged(object sender, EventArgs e)
        {
            decimal percent = ((NumericUpDown)sender).Value;
            m_updating = true;
            m_width.Value = Math.Max(m_width.Minimum, Math.Min(m_width.Maximum, Math.Round(m_originalSize.Width * percent / 100)));
            m_height.Value = Math.Max(m_height.Minimum, Math.Min(m_height.Maximum, Math.Round(m_originalSize.Height * percent / 100)));
            m_updating = false;
        }
    }

    /// <summary>Contrast: factor -100 (flat grey) .. 100 (double).</summary>
    public class ContrastForm : FilterForm
    {
        private NumericUpDown m_factor;

        public ContrastForm() : base("Contrast")
        {
            m_factor = AddField("Factor (-100..100):", -100, 100, 10, 0, 5);
        }

        public IFilter Filter
        {
            get { return new ContrastCorrection((int)m_factor.Value); }
        }
    }

    /// <summary>Brightness: value added to each channel, -255..255.</summary>
    public class BrightnessForm : FilterForm
    {
        private NumericUpDown m_adjust;

        public BrightnessForm() : base("Brightness")
        {
            m_adjust = AddField("Adjust (-255..255):", -255, 255, 10, 0, 5);
        }

        public IFilter Filter
        {
            get { return new BrightnessCorrection((int)m_adjust.Value); }
        }
    }

    /// <summary>Saturation: change in percent, -100 (grey) .. 100.</summary>
    public class SaturationForm : FilterForm
    {
        private NumericUpDown m_adjust;

        public SaturationForm() : base("Saturation")
        {
            m_adjust = AddField("Adjust (%):", -100, 100, 10, 0, 5);
        }

        public IFilter Filter
        {
            get { return new SaturationCorrection((double)m_adjust.Value / 100); }
        }
    }

    /// <summary>HSL filtering: the hue, saturation and luminance ranges whose pixels are kept.</summary>
    public class HSLFilteringForm : FilterForm
    {
        private NumericUpDown m_hueMin, m_hueMax;
        private NumericUpDown m_saturationMin, m_saturationMax;
        private NumericUpDown m_luminanceMin, m_luminanceMax;

        public HSLFilteringForm() : base("HSL filtering")
        {
            m_hueMin = AddField("Hue from (0..359):", 0, 359, 0, 0, 1);
            m_hueMax = AddField("Hue to (0..359):", 0, 359, 359, 0, 1);
            m_saturationMin = AddField("Saturation from (%):", 0, 100, 0, 0, 1);
            m_saturationMax = AddField("Saturation to (%):", 0, 100, 100, 0, 1);
            m_luminanceMin = AddField("Luminance from (%):", 0, 100, 0, 0, 1);
            m_luminanceMax = AddField("Luminance to (%):", 0, 100, 100, 0, 1);
        }

        public IFilter Filter
        {
            get
            {
                return new HSLFiltering((int)m_hueMin.Value, (int)m_hueMax.Value,
                    (double)m_saturationMin.Value / 100, (double)m_saturationMax.Value / 100,
                    (double)m_luminanceMin.Value / 100, (double)m_luminanceMax.Value / 100);
            }
        }
    }

    /// <summary>Hue modifier: the hue (0..359) every pixel gets.</summary>
    public class HueModifierForm : FilterForm
    {
        private NumericUpDown m_hue;

        public HueModifierForm() : base("Hue modifier")
        {
            m_hue = AddField("Hue (0..359):", 0, 359, 0, 0, 1);
        }

        public IFilter Filter
        {
            get { return new HueModifier((int)m_hue.Value); }
        }
    }

    /// <summary>Gamma: 0.1 .. 5.0, above 1 brightens the mid-tones.</summary>
    public class GammaForm : FilterForm
    {
        private NumericUpDown m_gamma;

        public GammaForm() : base("Gamma correction")
        {
            m_gamma = AddField("Gamma (0.1..5.0):", 0.1m, 5.0m, 1.0m, 1, 0.1m);
        }

        public IFilter Filter
        {
            get { return new GammaCorrection((double)m_gamma.Value); }
        }
    }
}
