// Stand-in for the outside library Utils.MessageBoxExLib: a modal message box with the caller's own
// buttons; Show returns the Value of the button that was pressed.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Utils.MessageBoxExLib
{
    /// <summary>Hands out the message boxes; the name is not kept.</summary>
    public static class MessageBoxExManager
    {
        /// <summary>Creates a message box.</summary>
        public static MessageBoxEx CreateMessageBox(string name)
        {
            return new MessageBoxEx();
        }

        /// <summary>Does nothing: no message box is kept.</summary>
        public static void DeleteMessageBox(string name)
        {
        }
    }

    /// <summary>A button of a MessageBoxEx: its caption and the value Show returns for it.</summary>
    public class MessageBoxExButton
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }

    public class MessageBoxEx
    {
        private readonly ArrayList m_Buttons = new ArrayList();

        public string Caption { get; set; }
        public string Text { get; set; }
        public Font Font { get; set; }
        public MessageBoxIcon Icon { get; set; }

        public void AddButton(MessageBoxExButton button)
        {
            m_Buttons.Add(button);
        }

        /// <summary>
        /// Shows the box modally and returns the Value of the pressed button. The box has no close
        /// box, so it ends only through one of the buttons (null when there are none and it is closed).
        /// </summary>
        public string Show()
        {
            using (Form form = new Form())
            {
                string result = null;
                form.Text = Caption ?? "";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.ControlBox = m_Buttons.Count == 0;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = Form.ActiveForm != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                if (Font != null) form.Font = Font;

                const int margin = 12;
                int x = margin;
                Image iconImage = IconImage(Icon);
                if (iconImage != null)
                {
                    PictureBox picture = new PictureBox();
                    picture.Image = iconImage;
                    picture.SizeMode = PictureBoxSizeMode.AutoSize;
                    picture.Location = new Point(margin, margin);
                    form.Controls.Add(picture);
                    x += picture.Width + margin;
                }

                Label label = new Label();
                label.AutoSize = true;
                label.MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width * 2 / 3, 0);
                label.Text = Text ?? "";
                label.Location = new Point(x, margin);
                form.Controls.Add(label);
                Size textSize = label.GetPreferredSize(new Size(label.MaximumSize.Width, 0));
                label.Size = textSize;

                int top = margin + Math.Max(textSize.Height, iconImage != null ? iconImage.Height : 0) + margin;
                int buttonsWidth = 0;
                ArrayList buttons = new ArrayList();
                foreach (MessageBoxExButton b in m_Buttons)
                {
                    Button button = new Button();
                    button.Text = b.Text ?? "";
                    button.AutoSize = true;
                    button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    form.Controls.Add(button);
                    Size size = button.GetPreferredSize(Size.Empty);
                    button.Size = new Size(Math.Max(size.Width + 10, 80), Math.Max(size.Height, 26));
                    button.AutoSize = false;
                    MessageBoxExButton pressed = b;
                    button.Click += delegate { result = pressed.Value; form.Close(); };
                    buttons.Add(button);
                    buttonsWidth += button.Width + (buttons.Count > 1 ? 6 : 0);
                }

                int width = Math.Max(x + textSize.Width + margin, buttonsWidth + 2 * margin);
                int left = (width - buttonsWidth) / 2;
                int height = top;
                foreach (Button button in buttons)
                {
                    button.Location = new Point(left, top);
                    left += button.Width + 6;
                    height = Math.Max(height, top + button.Height);
                }
                if (buttons.Count > 0) form.AcceptButton = (Button)buttons[0];
                form.ClientSize = new Size(width, height + margin);

                form.ShowDialog();
                return result;
            }
        }

        private static Image IconImage(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error.ToBitmap();
                case MessageBoxIcon.Question: return SystemIcons.Question.ToBitmap();
                case MessageBoxIcon.Warning: return SystemIcons.Warning.ToBitmap();
                case MessageBoxIcon.Information: return SystemIcons.Information.ToBitmap();
                default: return null;
            }
        }
    }
}
