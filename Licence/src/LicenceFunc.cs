/*
 * Shows a licence summary page as a user control: for each set bit in the dialog's licFeatures it
 * reveals one row with the feature name, expiry date, usage count and a check box. Each time the
 * page is selected, InitActiveLicenceOptions hides every control and rebuilds the visible rows
 * from m_cChild.m_licString and m_cParent.FunctionNames. CheckLicenceDate and CheckLicenceCount
 * fill one row each. Toggling a check box copies its state into m_bFeatureM, and the registry
 * helpers read or write those flags, per function name, under the current user's Settings key.
 * Messages go out through OnMessage to the dialog handler passed to the constructor.
 */
using Licence.Properties;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Licence
{
    /// <summary>
    /// Reads two objects it does not own: the Licence parent supplies FunctionNames and
    /// RegistryKey, and the LicenceDialog supplies m_licString with the feature mask and
    /// per-feature date and count records.
    /// </summary>
    internal class LicenceFunc : UserControl
    {
        /// <summary>
        /// The accessors add to and remove from m_OnMessage directly, so FireMessage can test that
        /// field for null and invoke it without going through the event.
        /// </summary>
        public event MessageHandler OnMessage
        {
            // Synchronized locks the instance, so concurrent add and remove calls do not lose
            // handlers from the delegate field m_OnMessage.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_OnMessage += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_OnMessage -= value;
            }
        }
        /// <summary>
        /// The bNonRemovable flags are passed through unchanged to every handler. Neither
        /// FireMessage overload reads them.
        /// </summary>
        public delegate void MessageHandler(object sender, string strMessage, bool bError, params bool[] bNonRemovable);

        /// <summary>
        /// All attached handlers run in the order they were added. An exception thrown by a handler
        /// reaches the caller of FireMessage.
        /// </summary>
        private void FireMessage(object sender, string strMessage, bool bError, params bool[] bNonRemovable)
        {
            // Raising a message does nothing when no handler is attached.
            if (m_OnMessage != null)
            {
                m_OnMessage(sender, strMessage, bError, bNonRemovable);
            }
        }

        /// <summary>
        /// This overload uses the control itself as the sender. Because bNonRemovable is already a
        /// bool[], it is forwarded as the params array itself and is not wrapped in a new array.
        /// </summary>
        private void FireMessage(string strMessage, bool bError, params bool[] bNonRemovable)
        {
            FireMessage(this, strMessage, bError, bNonRemovable);
        }

        /// <summary>
        /// Designer container for non-visual components. InitializeComponent here does not assign
        /// it, so Dispose skips it while it stays null.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Disposing is true when called through Dispose() and false from a finalizer, and only the
        /// true case releases components. The base call disposes the child controls added to
        /// Controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds twelve rows of controls, numbered 00 to 12 in the tens place. Text, position and
        /// size come from the resource file through ApplyResources, keyed by each control name.
        /// Each check box gets its CheckState before CheckedChanged is attached, so building the
        /// controls does not run the handler while m_bFeatureM is still null. SuspendLayout and
        /// ResumeLayout with PerformLayout apply all the layout in one pass at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenceFunc));
            this.label004 = new System.Windows.Forms.Label();
            this.checkBox001 = new System.Windows.Forms.CheckBox();
            this.label003 = new System.Windows.Forms.Label();
            this.label002 = new System.Windows.Forms.Label();
            this.label001 = new System.Windows.Forms.Label();
            this.label014 = new System.Windows.Forms.Label();
            this.checkBox011 = new System.Windows.Forms.CheckBox();
            this.label013 = new System.Windows.Forms.Label();
            this.label012 = new System.Windows.Forms.Label();
            this.label011 = new System.Windows.Forms.Label();
            this.label024 = new System.Windows.Forms.Label();
            this.checkBox021 = new System.Windows.Forms.CheckBox();
            this.label023 = new System.Windows.Forms.Label();
            this.label022 = new System.Windows.Forms.Label();
            this.label021 = new System.Windows.Forms.Label();
            this.label034 = new System.Windows.Forms.Label();
            this.checkBox031 = new System.Windows.Forms.CheckBox();
            this.label033 = new System.Windows.Forms.Label();
            this.label032 = new System.Windows.Forms.Label();
            this.label031 = new System.Windows.Forms.Label();
            this.label044 = new System.Windows.Forms.Label();
            this.checkBox041 = new System.Windows.Forms.CheckBox();
            this.label043 = new System.Windows.Forms.Label();
            this.label042 = new System.Windows.Forms.Label();
            this.label041 = new System.Windows.Forms.Label();
            this.label054 = new System.Windows.Forms.Label();
            this.checkBox051 = new System.Windows.Forms.CheckBox();
            this.label053 = new System.Windows.Forms.Label();
            this.label052 = new System.Windows.Forms.Label();
            this.label051 = new System.Windows.Forms.Label();
            this.label064 = new System.Windows.Forms.Label();
            this.checkBox061 = new System.Windows.Forms.CheckBox();
            this.label063 = new System.Windows.Forms.Label();
            this.label062 = new System.Windows.Forms.Label();
            this.label061 = new System.Windows.Forms.Label();
            this.label074 = new System.Windows.Forms.Label();
            this.checkBox071 = new System.Windows.Forms.CheckBox();
            this.label073 = new System.Windows.Forms.Label();
            this.label072 = new System.Windows.Forms.Label();
            this.label071 = new System.Windows.Forms.Label();
            this.label084 = new System.Windows.Forms.Label();
            this.checkBox081 = new System.Windows.Forms.CheckBox();
            this.label083 = new System.Windows.Forms.Label();
            this.label082 = new System.Windows.Forms.Label();
            this.label081 = new System.Windows.Forms.Label();
            this.label094 = new System.Windows.Forms.Label();
            this.checkBox091 = new System.Windows.Forms.CheckBox();
            this.label093 = new System.Windows.Forms.Label();
            this.label092 = new System.Windows.Forms.Label();
            this.label091 = new System.Windows.Forms.Label();
            this.label104 = new System.Windows.Forms.Label();
            this.checkBox101 = new System.Windows.Forms.CheckBox();
            this.label103 = new System.Windows.Forms.Label();
            this.label102 = new System.Windows.Forms.Label();
            this.label101 = new System.Windows.Forms.Label();
            this.label114 = new System.Windows.Forms.Label();
            this.checkBox111 = new System.Windows.Forms.CheckBox();
            this.label113 = new System.Windows.Forms.Label();
            this.label112 = new System.Windows.Forms.Label();
            this.label111 = new System.Windows.Forms.Label();
            this.label124 = new System.Windows.Forms.Label();
            this.checkBox121 = new System.Windows.Forms.CheckBox();
            this.label123 = new System.Windows.Forms.Label();
            this.label122 = new System.Windows.Forms.Label();
            this.label121 = new System.Windows.Forms.Label();
            this.textBox121 = new TextBoxWithBackColor.BCTextBox();
            this.dateTimePicker121 = new DateTimePickerWithBackColor.BCDateTimePicker();
            this.dateTimePicker001 = new DateTimePickerWithBackColor.BCDateTimePicker();
            this.textBox111 = new TextBoxWithBackColor.BCTextBox();
            this.dateTimePicker111 = new DateTimePickerWithBackColor.BCDateTimePicker();
            this.textBox101 = new TextBoxWithBackColor.BCTextBox();
            this.dateTimePicker101 = new DateTimePickerWithBackColor.BCDateTimePicker();
            this.textBox091 = new TextBoxWithBackColor.BCTextBox();
            this.dateTimePicker091 = new DateTimePickerWithBackColor.BCDateTimePicker();
            this.textBox081 = new TextBoxWithBackColor.BCTextBox();
            this.dateTimePicker081 = new DateTimePickerWithBackColor.BCDateTimePicker();
            this.textBox071 = new TextBoxWithBackColor.BCTextBox();
            this.dateTimePicker071 = new DateTimePickerWithBackColor.BCDateTimePicker();
            this.textBox061 = new TextBoxWithBackColor.BCTextBox();
            this.dateTimePicker061 = new DateTimePickerWithBackColor.BCDateTimePicker();
            this.textBox051 = new TextBoxWithBackColor.BCTextBox();
            this.dateTimePicker051 = new DateTimePickerWithBackColor.BCDateTimePicker();
            this.textBox041 = new TextBoxWithBackColor.BCTextBox();
            this.dateTimePicker041 = new DateTimePickerWithBackColor.BCDateTimePicker();
            this.textBox031 = new TextBoxWithBackColor.BCTextBox();
            this.dateTimePicker031 = new DateTimePickerWithBackColor.BCDateTimePicker();
            this.textBox021 = new TextBoxWithBackColor.BCTextBox();
            this.dateTimePicker021 = new DateTimePickerWithBackColor.BCDateTimePicker();
            this.textBox011 = new TextBoxWithBackColor.BCTextBox();
            this.dateTimePicker011 = new DateTimePickerWithBackColor.BCDateTimePicker();
            this.textBox001 = new TextBoxWithBackColor.BCTextBox();
            this.SuspendLayout();
            // 
            // label004
            // 
            this.label004.AccessibleDescription = null;
            this.label004.AccessibleName = null;
            resources.ApplyResources(this.label004, "label004");
            this.label004.Font = null;
            this.label004.Name = "label004";
            // 
            // checkBox001
            // 
            this.checkBox001.AccessibleDescription = null;
            this.checkBox001.AccessibleName = null;
            resources.ApplyResources(this.checkBox001, "checkBox001");
            this.checkBox001.BackgroundImage = null;
            this.checkBox001.Checked = true;
            this.checkBox001.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBox001.Font = null;
            this.checkBox001.Name = "checkBox001";
            this.checkBox001.ThreeState = true;
            this.checkBox001.UseVisualStyleBackColor = true;
            this.checkBox001.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // label003
            // 
            this.label003.AccessibleDescription = null;
            this.label003.AccessibleName = null;
            resources.ApplyResources(this.label003, "label003");
            this.label003.Font = null;
            this.label003.Name = "label003";
            // 
            // label002
            // 
            this.label002.AccessibleDescription = null;
            this.label002.AccessibleName = null;
            resources.ApplyResources(this.label002, "label002");
            this.label002.Font = null;
            this.label002.Name = "label002";
            // 
            // label001
            // 
            this.label001.AccessibleDescription = null;
            this.label001.AccessibleName = null;
            resources.ApplyResources(this.label001, "label001");
            this.label001.Font = null;
            this.label001.Name = "label001";
            // 
            // label014
            // 
            this.label014.AccessibleDescription = null;
            this.label014.AccessibleName = null;
            resources.ApplyResources(this.label014, "label014");
            this.label014.Font = null;
            this.label014.Name = "label014";
            // 
            // checkBox011
            // 
            this.checkBox011.AccessibleDescription = null;
            this.checkBox011.AccessibleName = null;
            resources.ApplyResources(this.checkBox011, "checkBox011");
            this.checkBox011.BackgroundImage = null;
            this.checkBox011.Checked = true;
            this.checkBox011.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBox011.Font = null;
            this.checkBox011.Name = "checkBox011";
            this.checkBox011.ThreeState = true;
            this.checkBox011.UseVisualStyleBackColor = true;
            this.checkBox011.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // label013
            // 
            this.label013.AccessibleDescription = null;
            this.label013.AccessibleName = null;
            resources.ApplyResources(this.label013, "label013");
            this.label013.Font = null;
            this.label013.Name = "label013";
            // 
            // label012
            // 
            this.label012.AccessibleDescription = null;
            this.label012.AccessibleName = null;
            resources.ApplyResources(this.label012, "label012");
            this.label012.Font = null;
            this.label012.Name = "label012";
            // 
            // label011
            // 
            this.label011.AccessibleDescription = null;
            this.label011.AccessibleName = null;
            resources.ApplyResources(this.label011, "label011");
            this.label011.Font = null;
            this.label011.Name = "label011";
            // 
            // label024
            // 
            this.label024.AccessibleDescription = null;
            this.label024.AccessibleName = null;
            resources.ApplyResources(this.label024, "label024");
            this.label024.Font = null;
            this.label024.Name = "label024";
            // 
            // checkBox021
            // 
            this.checkBox021.AccessibleDescription = null;
            this.checkBox021.AccessibleName = null;
            resources.ApplyResources(this.checkBox021, "checkBox021");
            this.checkBox021.BackgroundImage = null;
            this.checkBox021.Checked = true;
            this.checkBox021.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBox021.Font = null;
            this.checkBox021.Name = "checkBox021";
            this.checkBox021.ThreeState = true;
            this.checkBox021.UseVisualStyleBackColor = true;
            this.checkBox021.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // label023
            // 
            this.label023.AccessibleDescription = null;
            this.label023.AccessibleName = null;
            resources.ApplyResources(this.label023, "label023");
            this.label023.Font = null;
            this.label023.Name = "label023";
            // 
            // label022
            // 
            this.label022.AccessibleDescription = null;
            this.label022.AccessibleName = null;
            resources.ApplyResources(this.label022, "label022");
            this.label022.Font = null;
            this.label022.Name = "label022";
            // 
            // label021
            // 
            this.label021.AccessibleDescription = null;
            this.label021.AccessibleName = null;
            resources.ApplyResources(this.label021, "label021");
            this.label021.Font = null;
            this.label021.Name = "label021";
            // 
            // label034
            // 
            this.label034.AccessibleDescription = null;
            this.label034.AccessibleName = null;
            resources.ApplyResources(this.label034, "label034");
            this.label034.Font = null;
            this.label034.Name = "label034";
            // 
            // checkBox031
            // 
            this.checkBox031.AccessibleDescription = null;
            this.checkBox031.AccessibleName = null;
            resources.ApplyResources(this.checkBox031, "checkBox031");
            this.checkBox031.BackgroundImage = null;
            this.checkBox031.Checked = true;
            this.checkBox031.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBox031.Font = null;
            this.checkBox031.Name = "checkBox031";
            this.checkBox031.ThreeState = true;
            this.checkBox031.UseVisualStyleBackColor = true;
            this.checkBox031.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // label033
            // 
            this.label033.AccessibleDescription = null;
            this.label033.AccessibleName = null;
            resources.ApplyResources(this.label033, "label033");
            this.label033.Font = null;
            this.label033.Name = "label033";
            // 
            // label032
            // 
            this.label032.AccessibleDescription = null;
            this.label032.AccessibleName = null;
            resources.ApplyResources(this.label032, "label032");
            this.label032.Font = null;
            this.label032.Name = "label032";
            // 
            // label031
            // 
            this.label031.AccessibleDescription = null;
            this.label031.AccessibleName = null;
            resources.ApplyResources(this.label031, "label031");
            this.label031.Font = null;
            this.label031.Name = "label031";
            // 
            // label044
            // 
            this.label044.AccessibleDescription = null;
            this.label044.AccessibleName = null;
            resources.ApplyResources(this.label044, "label044");
            this.label044.Font = null;
            this.label044.Name = "label044";
            // 
            // checkBox041
            // 
            this.checkBox041.AccessibleDescription = null;
            this.checkBox041.AccessibleName = null;
            resources.ApplyResources(this.checkBox041, "checkBox041");
            this.checkBox041.BackgroundImage = null;
            this.checkBox041.Checked = true;
            this.checkBox041.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBox041.Font = null;
            this.checkBox041.Name = "checkBox041";
            this.checkBox041.ThreeState = true;
            this.checkBox041.UseVisualStyleBackColor = true;
            this.checkBox041.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // label043
            // 
            this.label043.AccessibleDescription = null;
            this.label043.AccessibleName = null;
            resources.ApplyResources(this.label043, "label043");
            this.label043.Font = null;
            this.label043.Name = "label043";
            // 
            // label042
            // 
            this.label042.AccessibleDescription = null;
            this.label042.AccessibleName = null;
            resources.ApplyResources(this.label042, "label042");
            this.label042.Font = null;
            this.label042.Name = "label042";
            // 
            // label041
            // 
            this.label041.AccessibleDescription = null;
            this.label041.AccessibleName = null;
            resources.ApplyResources(this.label041, "label041");
            this.label041.Font = null;
            this.label041.Name = "label041";
            // 
            // label054
            // 
            this.label054.AccessibleDescription = null;
            this.label054.AccessibleName = null;
            resources.ApplyResources(this.label054, "label054");
            this.label054.Font = null;
            this.label054.Name = "label054";
            // 
            // checkBox051
            // 
            this.checkBox051.AccessibleDescription = null;
            this.checkBox051.AccessibleName = null;
            resources.ApplyResources(this.checkBox051, "checkBox051");
            this.checkBox051.BackgroundImage = null;
            this.checkBox051.Checked = true;
            this.checkBox051.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBox051.Font = null;
            this.checkBox051.Name = "checkBox051";
            this.checkBox051.ThreeState = true;
            this.checkBox051.UseVisualStyleBackColor = true;
            this.checkBox051.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // label053
            // 
            this.label053.AccessibleDescription = null;
            this.label053.AccessibleName = null;
            resources.ApplyResources(this.label053, "label053");
            this.label053.Font = null;
            this.label053.Name = "label053";
            // 
            // label052
            // 
            this.label052.AccessibleDescription = null;
            this.label052.AccessibleName = null;
            resources.ApplyResources(this.label052, "label052");
            this.label052.Font = null;
            this.label052.Name = "label052";
            // 
            // label051
            // 
            this.label051.AccessibleDescription = null;
            this.label051.AccessibleName = null;
            resources.ApplyResources(this.label051, "label051");
            this.label051.Font = null;
            this.label051.Name = "label051";
            // 
            // label064
            // 
            this.label064.AccessibleDescription = null;
            this.label064.AccessibleName = null;
            resources.ApplyResources(this.label064, "label064");
            this.label064.Font = null;
            this.label064.Name = "label064";
            // 
            // checkBox061
            // 
            this.checkBox061.AccessibleDescription = null;
            this.checkBox061.AccessibleName = null;
            resources.ApplyResources(this.checkBox061, "checkBox061");
            this.checkBox061.BackgroundImage = null;
            this.checkBox061.Checked = true;
            this.checkBox061.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBox061.Font = null;
            this.checkBox061.Name = "checkBox061";
            this.checkBox061.ThreeState = true;
            this.checkBox061.UseVisualStyleBackColor = true;
            this.checkBox061.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // label063
            // 
            this.label063.AccessibleDescription = null;
            this.label063.AccessibleName = null;
            resources.ApplyResources(this.label063, "label063");
            this.label063.Font = null;
            this.label063.Name = "label063";
            // 
            // label062
            // 
            this.label062.AccessibleDescription = null;
            this.label062.AccessibleName = null;
            resources.ApplyResources(this.label062, "label062");
            this.label062.Font = null;
            this.label062.Name = "label062";
            // 
            // label061
            // 
            this.label061.AccessibleDescription = null;
            this.label061.AccessibleName = null;
            resources.ApplyResources(this.label061, "label061");
            this.label061.Font = null;
            this.label061.Name = "label061";
            // 
            // label074
            // 
            this.label074.AccessibleDescription = null;
            this.label074.AccessibleName = null;
            resources.ApplyResources(this.label074, "label074");
            this.label074.Font = null;
            this.label074.Name = "label074";
            // 
            // checkBox071
            // 
            this.checkBox071.AccessibleDescription = null;
            this.checkBox071.AccessibleName = null;
            resources.ApplyResources(this.checkBox071, "checkBox071");
            this.checkBox071.BackgroundImage = null;
            this.checkBox071.Checked = true;
            this.checkBox071.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBox071.Font = null;
            this.checkBox071.Name = "checkBox071";
            this.checkBox071.ThreeState = true;
            this.checkBox071.UseVisualStyleBackColor = true;
            this.checkBox071.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // label073
            // 
            this.label073.AccessibleDescription = null;
            this.label073.AccessibleName = null;
            resources.ApplyResources(this.label073, "label073");
            this.label073.Font = null;
            this.label073.Name = "label073";
            // 
            // label072
            // 
            this.label072.AccessibleDescription = null;
            this.label072.AccessibleName = null;
            resources.ApplyResources(this.label072, "label072");
            this.label072.Font = null;
            this.label072.Name = "label072";
            // 
            // label071
            // 
            this.label071.AccessibleDescription = null;
            this.label071.AccessibleName = null;
            resources.ApplyResources(this.label071, "label071");
            this.label071.Font = null;
            this.label071.Name = "label071";
            // 
            // label084
            // 
            this.label084.AccessibleDescription = null;
            this.label084.AccessibleName = null;
            resources.ApplyResources(this.label084, "label084");
            this.label084.Font = null;
            this.label084.Name = "label084";
            // 
            // checkBox081
            // 
            this.checkBox081.AccessibleDescription = null;
            this.checkBox081.AccessibleName = null;
            resources.ApplyResources(this.checkBox081, "checkBox081");
            this.checkBox081.BackgroundImage = null;
            this.checkBox081.Checked = true;
            this.checkBox081.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBox081.Font = null;
            this.checkBox081.Name = "checkBox081";
            this.checkBox081.ThreeState = true;
            this.checkBox081.UseVisualStyleBackColor = true;
            this.checkBox081.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // label083
            // 
            this.label083.AccessibleDescription = null;
            this.label083.AccessibleName = null;
            resources.ApplyResources(this.label083, "label083");
            this.label083.Font = null;
            this.label083.Name = "label083";
            // 
            // label082
            // 
            this.label082.AccessibleDescription = null;
            this.label082.AccessibleName = null;
            resources.ApplyResources(this.label082, "label082");
            this.label082.Font = null;
            this.label082.Name = "label082";
            // 
            // label081
            // 
            this.label081.AccessibleDescription = null;
            this.label081.AccessibleName = null;
            resources.ApplyResources(this.label081, "label081");
            this.label081.Font = null;
            this.label081.Name = "label081";
            // 
            // label094
            // 
            this.label094.AccessibleDescription = null;
            this.label094.AccessibleName = null;
            resources.ApplyResources(this.label094, "label094");
            this.label094.Font = null;
            this.label094.Name = "label094";
            // 
            // checkBox091
            // 
            this.checkBox091.AccessibleDescription = null;
            this.checkBox091.AccessibleName = null;
            resources.ApplyResources(this.checkBox091, "checkBox091");
            this.checkBox091.BackgroundImage = null;
            this.checkBox091.Checked = true;
            this.checkBox091.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBox091.Font = null;
            this.checkBox091.Name = "checkBox091";
            this.checkBox091.ThreeState = true;
            this.checkBox091.UseVisualStyleBackColor = true;
            this.checkBox091.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // label093
            // 
            this.label093.AccessibleDescription = null;
            this.label093.AccessibleName = null;
            resources.ApplyResources(this.label093, "label093");
            this.label093.Font = null;
            this.label093.Name = "label093";
            // 
            // label092
            // 
            this.label092.AccessibleDescription = null;
            this.label092.AccessibleName = null;
            resources.ApplyResources(this.label092, "label092");
            this.label092.Font = null;
            this.label092.Name = "label092";
            // 
            // label091
            // 
            this.label091.AccessibleDescription = null;
            this.label091.AccessibleName = null;
            resources.ApplyResources(this.label091, "label091");
            this.label091.Font = null;
            this.label091.Name = "label091";
            // 
            // label104
            // 
            this.label104.AccessibleDescription = null;
            this.label104.AccessibleName = null;
            resources.ApplyResources(this.label104, "label104");
            this.label104.Font = null;
            this.label104.Name = "label104";
            // 
            // checkBox101
            // 
            this.checkBox101.AccessibleDescription = null;
            this.checkBox101.AccessibleName = null;
            resources.ApplyResources(this.checkBox101, "checkBox101");
            this.checkBox101.BackgroundImage = null;
            this.checkBox101.Checked = true;
            this.checkBox101.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBox101.Font = null;
            this.checkBox101.Name = "checkBox101";
            this.checkBox101.ThreeState = true;
            this.checkBox101.UseVisualStyleBackColor = true;
            this.checkBox101.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // label103
            // 
            this.label103.AccessibleDescription = null;
            this.label103.AccessibleName = null;
            resources.ApplyResources(this.label103, "label103");
            this.label103.Font = null;
            this.label103.Name = "label103";
            // 
            // label102
            // 
            this.label102.AccessibleDescription = null;
            this.label102.AccessibleName = null;
            resources.ApplyResources(this.label102, "label102");
            this.label102.Font = null;
            this.label102.Name = "label102";
            // 
            // label101
            // 
            this.label101.AccessibleDescription = null;
            this.label101.AccessibleName = null;
            resources.ApplyResources(this.label101, "label101");
            this.label101.Font = null;
            this.label101.Name = "label101";
            // 
            // label114
            // 
            this.label114.AccessibleDescription = null;
            this.label114.AccessibleName = null;
            resources.ApplyResources(this.label114, "label114");
            this.label114.Font = null;
            this.label114.Name = "label114";
            // 
            // checkBox111
            // 
            this.checkBox111.AccessibleDescription = null;
            this.checkBox111.AccessibleName = null;
            resources.ApplyResources(this.checkBox111, "checkBox111");
            this.checkBox111.BackgroundImage = null;
            this.checkBox111.Checked = true;
            this.checkBox111.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBox111.Font = null;
            this.checkBox111.Name = "checkBox111";
            this.checkBox111.ThreeState = true;
            this.checkBox111.UseVisualStyleBackColor = true;
            this.checkBox111.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // label113
            // 
            this.label113.AccessibleDescription = null;
            this.label113.AccessibleName = null;
            resources.ApplyResources(this.label113, "label113");
            this.label113.Font = null;
            this.label113.Name = "label113";
            // 
            // label112
            // 
            this.label112.AccessibleDescription = null;
            this.label112.AccessibleName = null;
            resources.ApplyResources(this.label112, "label112");
            this.label112.Font = null;
            this.label112.Name = "label112";
            // 
            // label111
            // 
            this.label111.AccessibleDescription = null;
            this.label111.AccessibleName = null;
            resources.ApplyResources(this.label111, "label111");
            this.label111.Font = null;
            this.label111.Name = "label111";
            // 
            // label124
            // 
            this.label124.AccessibleDescription = null;
            this.label124.AccessibleName = null;
            resources.ApplyResources(this.label124, "label124");
            this.label124.Font = null;
            this.label124.Name = "label124";
            // 
            // checkBox121
            // 
            this.checkBox121.AccessibleDescription = null;
            this.checkBox121.AccessibleName = null;
            resources.ApplyResources(this.checkBox121, "checkBox121");
            this.checkBox121.BackgroundImage = null;
            this.checkBox121.Checked = true;
            this.checkBox121.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBox121.Font = null;
            this.checkBox121.Name = "checkBox121";
            this.checkBox121.ThreeState = true;
            this.checkBox121.UseVisualStyleBackColor = true;
            this.checkBox121.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // label123
            // 
            this.label123.AccessibleDescription = null;
            this.label123.AccessibleName = null;
            resources.ApplyResources(this.label123, "label123");
            this.label123.Font = null;
            this.label123.Name = "label123";
            // 
            // label122
            // 
            this.label122.AccessibleDescription = null;
            this.label122.AccessibleName = null;
            resources.ApplyResources(this.label122, "label122");
            this.label122.Font = null;
            this.label122.Name = "label122";
            // 
            // label121
            // 
            this.label121.AccessibleDescription = null;
            this.label121.AccessibleName = null;
            resources.ApplyResources(this.label121, "label121");
            this.label121.Font = null;
            this.label121.Name = "label121";
            // 
            // textBox121
            // 
            this.textBox121.AccessibleDescription = null;
            this.textBox121.AccessibleName = null;
            resources.ApplyResources(this.textBox121, "textBox121");
            this.textBox121.BackColor = System.Drawing.SystemColors.Control;
            this.textBox121.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.textBox121.BackgroundImage = null;
            this.textBox121.Font = null;
            this.textBox121.Name = "textBox121";
            this.textBox121.ReadOnly = true;
            // 
            // dateTimePicker121
            // 
            this.dateTimePicker121.AccessibleDescription = null;
            this.dateTimePicker121.AccessibleName = null;
            resources.ApplyResources(this.dateTimePicker121, "dateTimePicker121");
            this.dateTimePicker121.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.dateTimePicker121.BackgroundImage = null;
            this.dateTimePicker121.CalendarFont = null;
            this.dateTimePicker121.Cursor = System.Windows.Forms.Cursors.Default;
            this.dateTimePicker121.Font = null;
            this.dateTimePicker121.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker121.Name = "dateTimePicker121";
            // 
            // dateTimePicker001
            // 
            this.dateTimePicker001.AccessibleDescription = null;
            this.dateTimePicker001.AccessibleName = null;
            resources.ApplyResources(this.dateTimePicker001, "dateTimePicker001");
            this.dateTimePicker001.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.dateTimePicker001.BackgroundImage = null;
            this.dateTimePicker001.CalendarFont = null;
            this.dateTimePicker001.Cursor = System.Windows.Forms.Cursors.Default;
            this.dateTimePicker001.Font = null;
            this.dateTimePicker001.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker001.Name = "dateTimePicker001";
            // 
            // textBox111
            // 
            this.textBox111.AccessibleDescription = null;
            this.textBox111.AccessibleName = null;
            resources.ApplyResources(this.textBox111, "textBox111");
            this.textBox111.BackColor = System.Drawing.SystemColors.Control;
            this.textBox111.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.textBox111.BackgroundImage = null;
            this.textBox111.Font = null;
            this.textBox111.Name = "textBox111";
            this.textBox111.ReadOnly = true;
            // 
            // dateTimePicker111
            // 
            this.dateTimePicker111.AccessibleDescription = null;
            this.dateTimePicker111.AccessibleName = null;
            resources.ApplyResources(this.dateTimePicker111, "dateTimePicker111");
            this.dateTimePicker111.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.dateTimePicker111.BackgroundImage = null;
            this.dateTimePicker111.CalendarFont = null;
            this.dateTimePicker111.Cursor = System.Windows.Forms.Cursors.Default;
            this.dateTimePicker111.Font = null;
            this.dateTimePicker111.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker111.Name = "dateTimePicker111";
            // 
            // textBox101
            // 
            this.textBox101.AccessibleDescription = null;
            this.textBox101.AccessibleName = null;
            resources.ApplyResources(this.textBox101, "textBox101");
            this.textBox101.BackColor = System.Drawing.SystemColors.Control;
            this.textBox101.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.textBox101.BackgroundImage = null;
            this.textBox101.Font = null;
            this.textBox101.Name = "textBox101";
            this.textBox101.ReadOnly = true;
            // 
            // dateTimePicker101
            // 
            this.dateTimePicker101.AccessibleDescription = null;
            this.dateTimePicker101.AccessibleName = null;
            resources.ApplyResources(this.dateTimePicker101, "dateTimePicker101");
            this.dateTimePicker101.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.dateTimePicker101.BackgroundImage = null;
            this.dateTimePicker101.CalendarFont = null;
            this.dateTimePicker101.Cursor = System.Windows.Forms.Cursors.Default;
            this.dateTimePicker101.Font = null;
            this.dateTimePicker101.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker101.Name = "dateTimePicker101";
            // 
            // textBox091
            // 
            this.textBox091.AccessibleDescription = null;
            this.textBox091.AccessibleName = null;
            resources.ApplyResources(this.textBox091, "textBox091");
            this.textBox091.BackColor = System.Drawing.SystemColors.Control;
            this.textBox091.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.textBox091.BackgroundImage = null;
            this.textBox091.Font = null;
            this.textBox091.Name = "textBox091";
            this.textBox091.ReadOnly = true;
            // 
            // dateTimePicker091
            // 
            this.dateTimePicker091.AccessibleDescription = null;
            this.dateTimePicker091.AccessibleName = null;
            resources.ApplyResources(this.dateTimePicker091, "dateTimePicker091");
            this.dateTimePicker091.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.dateTimePicker091.BackgroundImage = null;
            this.dateTimePicker091.CalendarFont = null;
            this.dateTimePicker091.Cursor = System.Windows.Forms.Cursors.Default;
            this.dateTimePicker091.Font = null;
            this.dateTimePicker091.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker091.Name = "dateTimePicker091";
            // 
            // textBox081
            // 
            this.textBox081.AccessibleDescription = null;
            this.textBox081.AccessibleName = null;
            resources.ApplyResources(this.textBox081, "textBox081");
            this.textBox081.BackColor = System.Drawing.SystemColors.Control;
            this.textBox081.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.textBox081.BackgroundImage = null;
            this.textBox081.Font = null;
            this.textBox081.Name = "textBox081";
            this.textBox081.ReadOnly = true;
            // 
            // dateTimePicker081
            // 
            this.dateTimePicker081.AccessibleDescription = null;
            this.dateTimePicker081.AccessibleName = null;
            resources.ApplyResources(this.dateTimePicker081, "dateTimePicker081");
            this.dateTimePicker081.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.dateTimePicker081.BackgroundImage = null;
            this.dateTimePicker081.CalendarFont = null;
            this.dateTimePicker081.Cursor = System.Windows.Forms.Cursors.Default;
            this.dateTimePicker081.Font = null;
            this.dateTimePicker081.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker081.Name = "dateTimePicker081";
            // 
            // textBox071
            // 
            this.textBox071.AccessibleDescription = null;
            this.textBox071.AccessibleName = null;
            resources.ApplyResources(this.textBox071, "textBox071");
            this.textBox071.BackColor = System.Drawing.SystemColors.Control;
            this.textBox071.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.textBox071.BackgroundImage = null;
            this.textBox071.Font = null;
            this.textBox071.Name = "textBox071";
            this.textBox071.ReadOnly = true;
            // 
            // dateTimePicker071
            // 
            this.dateTimePicker071.AccessibleDescription = null;
            this.dateTimePicker071.AccessibleName = null;
            resources.ApplyResources(this.dateTimePicker071, "dateTimePicker071");
            this.dateTimePicker071.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.dateTimePicker071.BackgroundImage = null;
            this.dateTimePicker071.CalendarFont = null;
            this.dateTimePicker071.Cursor = System.Windows.Forms.Cursors.Default;
            this.dateTimePicker071.Font = null;
            this.dateTimePicker071.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker071.Name = "dateTimePicker071";
            // 
            // textBox061
            // 
            this.textBox061.AccessibleDescription = null;
            this.textBox061.AccessibleName = null;
            resources.ApplyResources(this.textBox061, "textBox061");
            this.textBox061.BackColor = System.Drawing.SystemColors.Control;
            this.textBox061.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.textBox061.BackgroundImage = null;
            this.textBox061.Font = null;
            this.textBox061.Name = "textBox061";
            this.textBox061.ReadOnly = true;
            // 
            // dateTimePicker061
            // 
            this.dateTimePicker061.AccessibleDescription = null;
            this.dateTimePicker061.AccessibleName = null;
            resources.ApplyResources(this.dateTimePicker061, "dateTimePicker061");
            this.dateTimePicker061.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.dateTimePicker061.BackgroundImage = null;
            this.dateTimePicker061.CalendarFont = null;
            this.dateTimePicker061.Cursor = System.Windows.Forms.Cursors.Default;
            this.dateTimePicker061.Font = null;
            this.dateTimePicker061.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker061.Name = "dateTimePicker061";
            // 
            // textBox051
            // 
            this.textBox051.AccessibleDescription = null;
            this.textBox051.AccessibleName = null;
            resources.ApplyResources(this.textBox051, "textBox051");
            this.textBox051.BackColor = System.Drawing.SystemColors.Control;
            this.textBox051.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.textBox051.BackgroundImage = null;
            this.textBox051.Font = null;
            this.textBox051.Name = "textBox051";
            this.textBox051.ReadOnly = true;
            // 
            // dateTimePicker051
            // 
            this.dateTimePicker051.AccessibleDescription = null;
            this.dateTimePicker051.AccessibleName = null;
            resources.ApplyResources(this.dateTimePicker051, "dateTimePicker051");
            this.dateTimePicker051.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.dateTimePicker051.BackgroundImage = null;
            this.dateTimePicker051.CalendarFont = null;
            this.dateTimePicker051.Cursor = System.Windows.Forms.Cursors.Default;
            this.dateTimePicker051.Font = null;
            this.dateTimePicker051.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker051.Name = "dateTimePicker051";
            // 
            // textBox041
            // 
            this.textBox041.AccessibleDescription = null;
            this.textBox041.AccessibleName = null;
            resources.ApplyResources(this.textBox041, "textBox041");
            this.textBox041.BackColor = System.Drawing.SystemColors.Control;
            this.textBox041.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.textBox041.BackgroundImage = null;
            this.textBox041.Font = null;
            this.textBox041.Name = "textBox041";
            this.textBox041.ReadOnly = true;
            // 
            // dateTimePicker041
            // 
            this.dateTimePicker041.AccessibleDescription = null;
            this.dateTimePicker041.AccessibleName = null;
            resources.ApplyResources(this.dateTimePicker041, "dateTimePicker041");
            this.dateTimePicker041.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.dateTimePicker041.BackgroundImage = null;
            this.dateTimePicker041.CalendarFont = null;
            this.dateTimePicker041.Cursor = System.Windows.Forms.Cursors.Default;
            this.dateTimePicker041.Font = null;
            this.dateTimePicker041.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker041.Name = "dateTimePicker041";
            // 
            // textBox031
            // 
            this.textBox031.AccessibleDescription = null;
            this.textBox031.AccessibleName = null;
            resources.ApplyResources(this.textBox031, "textBox031");
            this.textBox031.BackColor = System.Drawing.SystemColors.Control;
            this.textBox031.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.textBox031.BackgroundImage = null;
            this.textBox031.Font = null;
            this.textBox031.Name = "textBox031";
            this.textBox031.ReadOnly = true;
            // 
            // dateTimePicker031
            // 
            this.dateTimePicker031.AccessibleDescription = null;
            this.dateTimePicker031.AccessibleName = null;
            resources.ApplyResources(this.dateTimePicker031, "dateTimePicker031");
            this.dateTimePicker031.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.dateTimePicker031.BackgroundImage = null;
            this.dateTimePicker031.CalendarFont = null;
            this.dateTimePicker031.Cursor = System.Windows.Forms.Cursors.Default;
            this.dateTimePicker031.Font = null;
            this.dateTimePicker031.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker031.Name = "dateTimePicker031";
            // 
            // textBox021
            // 
            this.textBox021.AccessibleDescription = null;
            this.textBox021.AccessibleName = null;
            resources.ApplyResources(this.textBox021, "textBox021");
            this.textBox021.BackColor = System.Drawing.SystemColors.Control;
            this.textBox021.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.textBox021.BackgroundImage = null;
            this.textBox021.Name = "textBox021";
            this.textBox021.ReadOnly = true;
            // 
            // dateTimePicker021
            // 
            this.dateTimePicker021.AccessibleDescription = null;
            this.dateTimePicker021.AccessibleName = null;
            resources.ApplyResources(this.dateTimePicker021, "dateTimePicker021");
            this.dateTimePicker021.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.dateTimePicker021.BackgroundImage = null;
            this.dateTimePicker021.CalendarFont = null;
            this.dateTimePicker021.Cursor = System.Windows.Forms.Cursors.Default;
            this.dateTimePicker021.Font = null;
            this.dateTimePicker021.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker021.Name = "dateTimePicker021";
            // 
            // textBox011
            // 
            this.textBox011.AccessibleDescription = null;
            this.textBox011.AccessibleName = null;
            resources.ApplyResources(this.textBox011, "textBox011");
            this.textBox011.BackColor = System.Drawing.SystemColors.Control;
            this.textBox011.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.textBox011.BackgroundImage = null;
            this.textBox011.Font = null;
            this.textBox011.Name = "textBox011";
            this.textBox011.ReadOnly = true;
            // 
            // dateTimePicker011
            // 
            this.dateTimePicker011.AccessibleDescription = null;
            this.dateTimePicker011.AccessibleName = null;
            resources.ApplyResources(this.dateTimePicker011, "dateTimePicker011");
            this.dateTimePicker011.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.dateTimePicker011.BackgroundImage = null;
            this.dateTimePicker011.CalendarFont = null;
            this.dateTimePicker011.Cursor = System.Windows.Forms.Cursors.Default;
            this.dateTimePicker011.Font = null;
            this.dateTimePicker011.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker011.Name = "dateTimePicker011";
            // 
            // textBox001
            // 
            this.textBox001.AccessibleDescription = null;
            this.textBox001.AccessibleName = null;
            resources.ApplyResources(this.textBox001, "textBox001");
            this.textBox001.BackColor = System.Drawing.SystemColors.Control;
            this.textBox001.BackDisabledColor = System.Drawing.SystemColors.Control;
            this.textBox001.BackgroundImage = null;
            this.textBox001.Font = null;
            this.textBox001.Name = "textBox001";
            this.textBox001.ReadOnly = true;
            // 
            // LicenceFunc
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.label124);
            this.Controls.Add(this.checkBox121);
            this.Controls.Add(this.textBox121);
            this.Controls.Add(this.label123);
            this.Controls.Add(this.dateTimePicker121);
            this.Controls.Add(this.label122);
            this.Controls.Add(this.label121);
            this.Controls.Add(this.dateTimePicker001);
            this.Controls.Add(this.label114);
            this.Controls.Add(this.checkBox111);
            this.Controls.Add(this.textBox111);
            this.Controls.Add(this.label113);
            this.Controls.Add(this.dateTimePicker111);
            this.Controls.Add(this.label112);
            this.Controls.Add(this.label111);
            this.Controls.Add(this.label104);
            this.Controls.Add(this.checkBox101);
            this.Controls.Add(this.textBox101);
            this.Controls.Add(this.label103);
            this.Controls.Add(this.dateTimePicker101);
            this.Controls.Add(this.label102);
            this.Controls.Add(this.label101);
            this.Controls.Add(this.label094);
            this.Controls.Add(this.checkBox091);
            this.Controls.Add(this.textBox091);
            this.Controls.Add(this.label093);
            this.Controls.Add(this.dateTimePicker091);
            this.Controls.Add(this.label092);
            this.Controls.Add(this.label091);
            this.Controls.Add(this.label084);
            this.Controls.Add(this.checkBox081);
            this.Controls.Add(this.textBox081);
            this.Controls.Add(this.label083);
            this.Controls.Add(this.dateTimePicker081);
            this.Controls.Add(this.label082);
            this.Controls.Add(this.label081);
            this.Controls.Add(this.label074);
            this.Controls.Add(this.checkBox071);
            this.Controls.Add(this.textBox071);
            this.Controls.Add(this.label073);
            this.Controls.Add(this.dateTimePicker071);
            this.Controls.Add(this.label072);
            this.Controls.Add(this.label071);
            this.Controls.Add(this.label064);
            this.Controls.Add(this.checkBox061);
            this.Controls.Add(this.textBox061);
            this.Controls.Add(this.label063);
            this.Controls.Add(this.dateTimePicker061);
            this.Controls.Add(this.label062);
            this.Controls.Add(this.label061);
            this.Controls.Add(this.label054);
            this.Controls.Add(this.checkBox051);
            this.Controls.Add(this.textBox051);
            this.Controls.Add(this.label053);
            this.Controls.Add(this.dateTimePicker051);
            this.Controls.Add(this.label052);
            this.Controls.Add(this.label051);
            this.Controls.Add(this.label044);
            this.Controls.Add(this.checkBox041);
            this.Controls.Add(this.textBox041);
            this.Controls.Add(this.label043);
            this.Controls.Add(this.dateTimePicker041);
            this.Controls.Add(this.label042);
            this.Controls.Add(this.label041);
            this.Controls.Add(this.label034);
            this.Controls.Add(this.checkBox031);
            this.Controls.Add(this.textBox031);
            this.Controls.Add(this.label033);
            this.Controls.Add(this.dateTimePicker031);
            this.Controls.Add(this.label032);
            this.Controls.Add(this.label031);
            this.Controls.Add(this.label024);
            this.Controls.Add(this.checkBox021);
            this.Controls.Add(this.textBox021);
            this.Controls.Add(this.label023);
            this.Controls.Add(this.dateTimePicker021);
            this.Controls.Add(this.label022);
            this.Controls.Add(this.label021);
            this.Controls.Add(this.label014);
            this.Controls.Add(this.checkBox011);
            this.Controls.Add(this.textBox011);
            this.Controls.Add(this.label013);
            this.Controls.Add(this.dateTimePicker011);
            this.Controls.Add(this.label012);
            this.Controls.Add(this.label011);
            this.Controls.Add(this.label004);
            this.Controls.Add(this.checkBox001);
            this.Controls.Add(this.textBox001);
            this.Controls.Add(this.label003);
            this.Controls.Add(this.label002);
            this.Controls.Add(this.label001);
            this.Font = null;
            this.Name = "LicenceFunc";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// The fields come in groups of seven per row, matching the controls created in
        /// InitializeComponent. Only the rows 00 to 04 are filled in by InitActiveLicenceOptions.
        /// </summary>
        private System.Windows.Forms.Label label004;
        private System.Windows.Forms.CheckBox checkBox001;
        private TextBoxWithBackColor.BCTextBox textBox001;
        private System.Windows.Forms.Label label003;
        private DateTimePickerWithBackColor.BCDateTimePicker dateTimePicker001;
        private System.Windows.Forms.Label label002;
        private System.Windows.Forms.Label label001;
        private System.Windows.Forms.Label label014;
        private System.Windows.Forms.CheckBox checkBox011;
        private TextBoxWithBackColor.BCTextBox textBox011;
        private System.Windows.Forms.Label label013;
        private DateTimePickerWithBackColor.BCDateTimePicker dateTimePicker011;
        private System.Windows.Forms.Label label012;
        private System.Windows.Forms.Label label011;
        private System.Windows.Forms.Label label024;
        private System.Windows.Forms.CheckBox checkBox021;
        private TextBoxWithBackColor.BCTextBox textBox021;
        private System.Windows.Forms.Label label023;
        private DateTimePickerWithBackColor.BCDateTimePicker dateTimePicker021;
        private System.Windows.Forms.Label label022;
        private System.Windows.Forms.Label label021;
        private System.Windows.Forms.Label label034;
        private System.Windows.Forms.CheckBox checkBox031;
        private TextBoxWithBackColor.BCTextBox textBox031;
        private System.Windows.Forms.Label label033;
        private DateTimePickerWithBackColor.BCDateTimePicker dateTimePicker031;
        private System.Windows.Forms.Label label032;
        private System.Windows.Forms.Label label031;
        private System.Windows.Forms.Label label044;
        private System.Windows.Forms.CheckBox checkBox041;
        private TextBoxWithBackColor.BCTextBox textBox041;
        private System.Windows.Forms.Label label043;
        private DateTimePickerWithBackColor.BCDateTimePicker dateTimePicker041;
        private System.Windows.Forms.Label label042;
        private System.Windows.Forms.Label label041;
        private System.Windows.Forms.Label label054;
        private System.Windows.Forms.CheckBox checkBox051;
        private TextBoxWithBackColor.BCTextBox textBox051;
        private System.Windows.Forms.Label label053;
        private DateTimePickerWithBackColor.BCDateTimePicker dateTimePicker051;
        private System.Windows.Forms.Label label052;
        private System.Windows.Forms.Label label051;
        private System.Windows.Forms.Label label064;
        private System.Windows.Forms.CheckBox checkBox061;
        private TextBoxWithBackColor.BCTextBox textBox061;
        private System.Windows.Forms.Label label063;
        private DateTimePickerWithBackColor.BCDateTimePicker dateTimePicker061;
        private System.Windows.Forms.Label label062;
        private System.Windows.Forms.Label label061;
        private System.Windows.Forms.Label label074;
        private System.Windows.Forms.CheckBox checkBox071;
        private TextBoxWithBackColor.BCTextBox textBox071;
        private System.Windows.Forms.Label label073;
        private DateTimePickerWithBackColor.BCDateTimePicker dateTimePicker071;
        private System.Windows.Forms.Label label072;
        private System.Windows.Forms.Label label071;
        private System.Windows.Forms.Label label084;
        private System.Windows.Forms.CheckBox checkBox081;
        private TextBoxWithBackColor.BCTextBox textBox081;
        private System.Windows.Forms.Label label083;
        private DateTimePickerWithBackColor.BCDateTimePicker dateTimePicker081;
        private System.Windows.Forms.Label label082;
        private System.Windows.Forms.Label label081;
        private System.Windows.Forms.Label label094;
        private System.Windows.Forms.CheckBox checkBox091;
        private TextBoxWithBackColor.BCTextBox textBox091;
        private System.Windows.Forms.Label label093;
        private DateTimePickerWithBackColor.BCDateTimePicker dateTimePicker091;
        private System.Windows.Forms.Label label092;
        private System.Windows.Forms.Label label091;
        private System.Windows.Forms.Label label104;
        private System.Windows.Forms.CheckBox checkBox101;
        private TextBoxWithBackColor.BCTextBox textBox101;
        private System.Windows.Forms.Label label103;
        private DateTimePickerWithBackColor.BCDateTimePicker dateTimePicker101;
        private System.Windows.Forms.Label label102;
        private System.Windows.Forms.Label label101;
        private System.Windows.Forms.Label label114;
        private System.Windows.Forms.CheckBox checkBox111;
        private TextBoxWithBackColor.BCTextBox textBox111;
        private System.Windows.Forms.Label label113;
        private DateTimePickerWithBackColor.BCDateTimePicker dateTimePicker111;
        private System.Windows.Forms.Label label112;
        private System.Windows.Forms.Label label111;
        private System.Windows.Forms.Label label124;
        private System.Windows.Forms.CheckBox checkBox121;
        private TextBoxWithBackColor.BCTextBox textBox121;
        private System.Windows.Forms.Label label123;
        private DateTimePickerWithBackColor.BCDateTimePicker dateTimePicker121;
        private System.Windows.Forms.Label label122;
        private System.Windows.Forms.Label label121;

        #endregion

        /// <summary>
        /// Backing delegate for OnMessage. The constructor already puts the dialog's handler in it,
        /// so messages reach the dialog without any later subscription.
        /// </summary>
        private MessageHandler m_OnMessage;

        private Licence m_cParent;
        /// <summary>
        /// The only source of licence data on this page. Both licFeatures and the licDateFeatures
        /// array are read again on every refresh, so changes the dialog makes to m_licString show
        /// up the next time the page is selected.
        /// </summary>
        private LicenceDialog m_cChild;
        /// <summary>
        /// One flag per row, indexed by bit position (row i uses element i-1). It stays null until
        /// the first InitActiveLicenceOptions run, so CheckedChanged, ReadFromRegistry and
        /// SaveToRegistry rely on that call having happened first.
        /// </summary>
        private bool[] m_bFeatureM;

        /// <summary>
        /// The parent and child references are stored before InitializeComponent, so they are
        /// already set when any later method reads them.
        /// </summary>
        internal LicenceFunc(LicenceDialog cChild, Licence cParent, LicenceDialog.MessageHandler OnMessage)
        {
            m_cParent = cParent;
            m_cChild = cChild;

            // The dialog's handler is wrapped in this control's delegate type before
            // InitializeComponent runs.
            m_OnMessage += new LicenceFunc.MessageHandler(OnMessage);

            InitializeComponent();

            // DesignMode reads the control's Site, which a designer assigns only after
            // construction, so this test is false here.
            if (!DesignMode)
                cLicenceFunctionsInitialize();
        }

        /// <summary>
        /// Has no body. All licence data is loaded when the page is selected, not when the control
        /// is constructed.
        /// </summary>
        private void cLicenceFunctionsInitialize()
        {
        }

        //******************************************************************
        // cTabPageSelected
        //
        public void cTabPageSelected()
        {
            // Each time the page is selected, the rows are rebuilt and the feature array is
            // reallocated, so earlier toggles held in the array are dropped.
            FillLicenceIntoTextBoxes();
        }

        //******************************************************************
        // cTabPageDeselected
        //
        public void cTabPageDeselected()
        {
        }

        //******************************************************************
        // FillLicenceIntoTextBoxes
        //
        internal void FillLicenceIntoTextBoxes()
        {
            // Kept internal so other classes in the assembly can force the same full rebuild that
            // selecting the tab page performs.
            InitActiveLicenceOptions();
        }

        //******************************************************************
        // InitActiveLicenceOptions
        //
        private void InitActiveLicenceOptions()
        {
            // hide all controls
            foreach (Control control in Controls)
            {
                // Every control is hidden first, so rows whose feature bit is clear stay hidden on
                // each refresh.
                control.Visible = false;
            }

            // count number of alternative functions
            int nCount = 0;
            // Works on a copy because the loop shifts it down to zero. The field itself keeps its
            // value for the per-row masks further down.
            uint dwFeatureM = m_cChild.m_licString.licFeatures;
            // Counts the set bits across all 32 bits of licFeatures by testing bit 0 and shifting
            // right once per pass.
            for (int i = 1; i <= 32; i++)
            {
                // Masking with 1 leaves only the lowest bit, so the comparison is true exactly
                // when that bit is set. Example: 0x80000001 passes on the first pass and on the
                // last, giving a count of 2.
                if ((dwFeatureM & 0x00000001) == 1)
                    nCount++;

                // dwFeatureM is unsigned, so the shift fills with zeros and the top bit is counted
                // only once. After 32 passes the value is 0.
                dwFeatureM >>= 1;
            }
            // The array must cover every row the loop below may visit, so it takes whichever is
            // larger: the number of set bits or the number of names. Example: licFeatures 0x0B has
            // 3 set bits, and with 5 names nCount is 5.
            nCount = Math.Max(nCount, m_cParent.FunctionNames.Length);
            // This is allocated before any CheckLicenceDate call because changing a check box
            // state there can raise CheckedChanged, which writes into this array.
            m_bFeatureM = new bool[nCount];

            // Row numbers start at 1, while bits, names and date records start at 0, which is why
            // every case indexes with i - 1.
            for (int i = 1; i <= nCount; i++)
            {
                // Row i is shown only when bit i-1 of licFeatures is set, whatever the bit count
                // above was. Row i uses the controls whose tens digit is i-1: labelX1 for the
                // name, labelX2 for the date caption, dateTimePickerX1, textBoxX1 with labelX3 and
                // labelX4 for the count, and checkBoxX1.
                switch (i)
                {
                    // Each case masks a single bit and compares the result with that bit's own
                    // value, so the row appears only when its bit is set. Example: licFeatures
                    // 0x05 shows rows 1 and 3 and leaves rows 2, 4 and 5 hidden.
                    case 1:
                        if ((m_cChild.m_licString.licFeatures & 0x00000001) == 1)
                        {
                            // FunctionNames, licDateFeatures and m_bFeatureM share the bit
                            // position as their index, so name, date and flag for one feature line
                            // up.
                            label001.Text = m_cParent.FunctionNames[i - 1];
                            label001.Visible = true;
                            label002.Visible = true;
                            dateTimePicker001.Visible = true;
                            // CheckLicenceCount sets the visibility of the text box and both count
                            // labels, and returns the text to show. It does not assign the Text
                            // property itself, so the result is stored here.
                            textBox001.Text = CheckLicenceCount(m_cChild.m_licString.licDateFeatures[i - 1], ref textBox001, ref label003, ref label004);
                            // The validity result returned by CheckLicenceDate is not used here.
                            // The method records its effect in the check box state. Passing the
                            // array element by reference lets it read the row's current flag.
                            CheckLicenceDate((i - 1), m_cChild.m_licString.licDateFeatures[i - 1], ref dateTimePicker001, ref checkBox001, ref m_bFeatureM[i - 1]);
                        }
                        break;
                    // Same steps as row 1, but for bit 1 (mask value 2) and the 01 controls.
                    case 2:
                        if ((m_cChild.m_licString.licFeatures & 0x00000002) == 2)
                        {
                            label011.Text = m_cParent.FunctionNames[i - 1];
                            label011.Visible = true;
                            label012.Visible = true;
                            dateTimePicker011.Visible = true;
                            textBox011.Text = CheckLicenceCount(m_cChild.m_licString.licDateFeatures[i - 1], ref textBox011, ref label013, ref label014);
                            CheckLicenceDate((i - 1), m_cChild.m_licString.licDateFeatures[i - 1], ref dateTimePicker011, ref checkBox011, ref m_bFeatureM[i - 1]);
                        }
                        break;
                    // Bit 2 (mask value 4) drives the 02 controls.
                    case 3:
                        if ((m_cChild.m_licString.licFeatures & 0x00000004) == 4)
                        {
                            label021.Text = m_cParent.FunctionNames[i - 1];
                            label021.Visible = true;
                            label022.Visible = true;
                            dateTimePicker021.Visible = true;
                            textBox021.Text = CheckLicenceCount(m_cChild.m_licString.licDateFeatures[i - 1], ref textBox021, ref label023, ref label024);
                            CheckLicenceDate((i - 1), m_cChild.m_licString.licDateFeatures[i - 1], ref dateTimePicker021, ref checkBox021, ref m_bFeatureM[i - 1]);
                        }
                        break;
                    // Bit 3 (mask value 8) drives the 03 controls.
                    case 4:
                        if ((m_cChild.m_licString.licFeatures & 0x00000008) == 8)
                        {
                            label031.Text = m_cParent.FunctionNames[i - 1];
                            label031.Visible = true;
                            label032.Visible = true;
                            dateTimePicker031.Visible = true;
                            textBox031.Text = CheckLicenceCount(m_cChild.m_licString.licDateFeatures[i - 1], ref textBox031, ref label033, ref label034);
                            CheckLicenceDate((i - 1), m_cChild.m_licString.licDateFeatures[i - 1], ref dateTimePicker031, ref checkBox031, ref m_bFeatureM[i - 1]);
                        }
                        break;
                    // Bit 4 is 0x10, so the masked value is compared with 16. This row uses the 04
                    // controls.
                    case 5:
                        if ((m_cChild.m_licString.licFeatures & 0x00000010) == 16)
                        {
                            label041.Text = m_cParent.FunctionNames[i - 1];
                            label041.Visible = true;
                            label042.Visible = true;
                            dateTimePicker041.Visible = true;
                            textBox041.Text = CheckLicenceCount(m_cChild.m_licString.licDateFeatures[i - 1], ref textBox041, ref label043, ref label044);
                            CheckLicenceDate((i - 1), m_cChild.m_licString.licDateFeatures[i - 1], ref dateTimePicker041, ref checkBox041, ref m_bFeatureM[i - 1]);
                        }
                        break;
                    // Rows 6 to 32 have no controls and show nothing.
                    case 6:
                        break;
                    case 7:
                        break;
                    case 8:
                        break;
                    case 9:
                        break;
                    case 10:
                        break;
                    case 11:
                        break;
                    case 12:
                        break;
                    case 13:
                        break;
                    case 14:
                        break;
                    case 15:
                        break;
                    case 16:
                        break;
                    case 17:
                        break;
                    case 18:
                        break;
                    case 19:
                        break;
                    case 20:
                        break;
                    case 21:
                        break;
                    case 22:
                        break;
                    case 23:
                        break;
                    case 24:
                        break;
                    case 25:
                        break;
                    case 26:
                        break;
                    case 27:
                        break;
                    case 28:
                        break;
                    case 29:
                        break;
                    case 30:
                        break;
                    case 31:
                        break;
                    case 32:
                        break;
                }
            }
        }

        //******************************************************************
        // CheckLicenceDate
        //
        bool CheckLicenceDate(int i, licDateCount licDateCount, ref DateTimePickerWithBackColor.BCDateTimePicker dateTimePicker, ref CheckBox checkBox, ref bool bFunctionM)
        {
            // Starts as not valid. Only the comparisons below or a failed date can turn it to
            // valid.
            bool ret = false;
            // Uses the local clock, and only year, month and day are compared, so a feature
            // expires when the local date passes the expiry day, not at a given time of day.
            DateTime currentdate = DateTime.Now;

            // The three tests only ever set ret to true, so their order does not matter. With the
            // same year and month, the feature is valid up to and including the expiry day itself.
            if (licDateCount.licDateYY + 2000 > currentdate.Year)
                ret = true;
            // Example with today being March 10 in year 2000 + 5: a stored month of 4 is valid
            // here, and a stored month of 3 falls through to the day test below.
            if (licDateCount.licDateYY + 2000 == currentdate.Year)
                if (licDateCount.licDateMM > currentdate.Month)
                    ret = true;
            // Continuing the example: with month 3, a stored day of 10 is still valid and a stored
            // day of 9 is expired.
            if (licDateCount.licDateYY + 2000 == currentdate.Year)
                if (licDateCount.licDateMM == currentdate.Month)
                    if (licDateCount.licDateDD >= currentdate.Day)
                        ret = true;

            // The picker always shows the stored date, whether the feature is valid or expired,
            // unless the date cannot be built.
            try
            {
                // The year is stored as an offset from 2000, so a stored year of 7 becomes 2007.
                dateTimePicker.Value = new DateTime(licDateCount.licDateYY + 2000, (int)licDateCount.licDateMM, (int)licDateCount.licDateDD);
            }
            catch
            {
                // day does not exist e.g 30.02.
                dateTimePicker.Value = dateTimePicker.MaxDate;
                // Any exception from building or assigning the date shows MaxDate and counts the
                // feature as valid, whatever the comparisons above gave. Examples are day 30 in
                // February, month 0, or a value outside the picker's range.
                ret = true;
            }

            // Only valid features reach the two-state path, so an expired feature can never be
            // shown as plainly checked or unchecked.
            if (ret)
            {
                // A valid feature can only be toggled between checked and unchecked.
                checkBox.ThreeState = false;
                // bFunctionM refers to an element of the array just allocated in
                // InitActiveLicenceOptions. Here it is therefore always false, and a valid feature
                // starts unchecked.
                if (bFunctionM)
                    checkBox.CheckState = CheckState.Checked;
                else
                    checkBox.CheckState = CheckState.Unchecked;
            }
            else
            {
                // Expired features stay indeterminate, and with AutoCheck off a click cannot
                // change the state.
                checkBox.CheckState = CheckState.Indeterminate;
                // With AutoCheck off, a click leaves the Indeterminate state in place, so
                // CheckedChanged is not raised by the user for this row.
                checkBox.AutoCheck = false;
                // Replaces the resource text of the check box with the not-licensed string from
                // Resourcen.
                checkBox.Text = Resourcen.strNotLicenced;
            }

            // Returns true for a valid feature and false for an expired one. A date that fails to
            // build also counts as valid.
            return ret;
        }

        //******************************************************************
        // CheckLicenceCount
        //
        string CheckLicenceCount(licDateCount licDateCount, ref TextBoxWithBackColor.BCTextBox textBox, ref Label label1, ref Label label2)
        {
            // An empty string marks the not-limited case for the visibility tests below.
            string strRet = "";

            // A count of 0 means the usage is not limited. In that case the box and both count
            // labels are hidden, and the returned text is the not-limited string.
            if (licDateCount.licCount != 0)
                strRet = licDateCount.licCount.ToString();

            // Example: licCount 25 gives "25", which shows the box and both labels. A count of 0
            // hides all three.
            textBox.Visible = (strRet == "" ? false : true);
            label1.Visible = (strRet == "" ? false : true);
            label2.Visible = (strRet == "" ? false : true);
            if (strRet == "")
            {
                // Left alignment is applied only in the not-limited case, before the fallback text
                // is returned.
                textBox.TextAlign = HorizontalAlignment.Left;
                strRet = Resourcen.strNotLimited;
            }

            // Returns the count as decimal text, or Resourcen.strNotLimited when the count is 0.
            return strRet;
        }

        //******************************************************************
        // CheckedChanged
        //
        void CheckedChanged(object sender, EventArgs e)
        {
            // Rows are matched by the designer Name, so renaming a check box breaks the mapping.
            // Only the first four rows update the array.
            if (((CheckBox)sender).Name == "checkBox001")
            {
                // Checked is true for both the Checked and the Indeterminate state.
                m_bFeatureM[0] = ((CheckBox)sender).Checked;
            }
            else if (((CheckBox)sender).Name == "checkBox011")
            {
                // Same mapping for the row 01 box, which writes element 1.
                m_bFeatureM[1] = ((CheckBox)sender).Checked;
            }
            else if (((CheckBox)sender).Name == "checkBox021")
            {
                // The row 02 box writes element 2.
                m_bFeatureM[2] = ((CheckBox)sender).Checked;
            }
            else if (((CheckBox)sender).Name == "checkBox031")
            {
                // The row 03 box writes element 3. The cast above assumes the sender is a
                // CheckBox, which holds because InitializeComponent attaches this handler only to
                // check boxes.
                m_bFeatureM[3] = ((CheckBox)sender).Checked;
            }
        }

        //******************************************************************
        // ReadFromRegistry
        //
        private bool ReadFromRegistry(int i)
        {
            // Stays 0 when the Settings key is missing, so the feature reads as disabled.
            int nValue = 0;
            // Settings live under HKEY_CURRENT_USER, in the Settings subkey of the parent's
            // RegistryKey.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(m_cParent.RegistryKey + "\\Settings");

            if (key != null)
            {
                // The value name is the feature's function name, so two features with the same
                // name share one registry value. The default 0 covers a key that exists but lacks
                // the value.
                nValue = (int)key.GetValue(m_cParent.FunctionNames[i], 0);

                // Closed right after the single read, so no registry handle stays open between
                // calls.
                key.Close();
            }

            // Only a stored value of 1 enables the feature. A missing key or value reads as 0 and
            // disables it. The cast requires a DWORD value. The result is also written into the
            // array.
            return (m_bFeatureM[i] = (nValue == 1) ? true : false);
        }

        //******************************************************************
        // SaveToRegistry
        //
        private void SaveToRegistry(int i)
        {
            // CreateSubKey opens the key, or creates it when missing, so saving needs no prior
            // read.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(m_cParent.RegistryKey + "\\Settings");

            // A bool stored as DWORD is written as 1 or 0, which matches the value
            // ReadFromRegistry treats as enabled.
            key.SetValue(m_cParent.FunctionNames[i], m_bFeatureM[i], RegistryValueKind.DWord);

            // Closing releases the handle opened by CreateSubKey. Each save opens and closes the
            // key again.
            key.Close();
        }
    }
}
