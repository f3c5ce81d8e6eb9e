using SpecImage.cColorEditor;

namespace WinFormM
{
    partial class ColorEditorDialog
    {
        private cColorEditorAlpha colorEditorAlpha1;
        private System.Windows.Forms.Button button1;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorEditorDialog));
            this.button1 = new System.Windows.Forms.Button();
            this.colorEditorAlpha1 = new cColorEditorAlpha();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.AccessibleDescription = null;
            this.button1.AccessibleName = null;
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackgroundImage = null;
            this.button1.Font = null;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // colorEditorAlpha1
            // 
            this.colorEditorAlpha1.AccessibleDescription = null;
            this.colorEditorAlpha1.AccessibleName = null;
            resources.ApplyResources(this.colorEditorAlpha1, "colorEditorAlpha1");
            this.colorEditorAlpha1.BackColor = System.Drawing.SystemColors.Control;
            this.colorEditorAlpha1.BackgroundImage = null;
            this.colorEditorAlpha1.Color = System.Drawing.Color.FromArgb(255, 128, 0);
            this.colorEditorAlpha1.FixedSize = false;
            this.colorEditorAlpha1.Font = null;
            this.colorEditorAlpha1.Name = "colorEditorAlpha1";
            this.colorEditorAlpha1.ToolTipText = "";
            // 
            // ColorEditorDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.colorEditorAlpha1);
            this.Font = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColorEditorDialog";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ColorEditorDialog_Load);
            this.Activated += new System.EventHandler(this.ColorEditorDialog_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ColorEditorDialog_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
