/*
 * Shows one licence as a page of read-only text boxes, set out in pairs: one box holds the value
 * stored in the licence, the other holds the same value read from the running machine. The dialog
 * calls cTabPageSelected each time the page is shown. That call rereads the dialog's m_licString
 * and queries the system again, so the page always reflects the licence last read or loaded.
 * Nothing is written back from this page.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Licence
{
    /// <summary>
    /// Page "Data": shows the licence the dialog holds and, beside the values it is bound to,
    /// those of this computer.
    /// </summary>
    internal class LicenceData : UserControl
    {
        /// <summary>
        /// Designer container for non-visual components; Dispose releases it along with the
        /// control.
        /// </summary>
        private IContainer components = null;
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
        /// Each control takes its layout and text from the resources under its own name. Every
        /// value box is set ReadOnly, so the page can only display data.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenceData));
            this.labelLicence = new System.Windows.Forms.Label();
            this.labelComputerNow = new System.Windows.Forms.Label();
            this.labelLicensee = new System.Windows.Forms.Label();
            this.textBoxLicensee = new System.Windows.Forms.TextBox();
            this.labelLicenceKey = new System.Windows.Forms.Label();
            this.textBoxLicenceKey = new System.Windows.Forms.TextBox();
            this.labelProduct = new System.Windows.Forms.Label();
            this.textBoxProduct = new System.Windows.Forms.TextBox();
            this.labelFeatures = new System.Windows.Forms.Label();
            this.textBoxFeatures = new System.Windows.Forms.TextBox();
            this.labelChecks = new System.Windows.Forms.Label();
            this.textBoxChecks = new System.Windows.Forms.TextBox();
            this.labelDriveSerial = new System.Windows.Forms.Label();
            this.textBoxDriveSerial = new System.Windows.Forms.TextBox();
            this.textBoxDriveSerialNow = new System.Windows.Forms.TextBox();
            this.labelComputer = new System.Windows.Forms.Label();
            this.textBoxComputer = new System.Windows.Forms.TextBox();
            this.textBoxComputerNow = new System.Windows.Forms.TextBox();
            this.labelOrganization = new System.Windows.Forms.Label();
            this.textBoxOrganization = new System.Windows.Forms.TextBox();
            this.textBoxOrganizationNow = new System.Windows.Forms.TextBox();
            this.labelUser = new System.Windows.Forms.Label();
            this.textBoxUser = new System.Windows.Forms.TextBox();
            this.textBoxUserNow = new System.Windows.Forms.TextBox();
            this.labelWindowsSerial = new System.Windows.Forms.Label();
            this.textBoxWindowsSerial = new System.Windows.Forms.TextBox();
            this.textBoxWindowsSerialNow = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelLicence
            // 
            resources.ApplyResources(this.labelLicence, "labelLicence");
            this.labelLicence.Name = "labelLicence";
            // 
            // labelComputerNow
            // 
            resources.ApplyResources(this.labelComputerNow, "labelComputerNow");
            this.labelComputerNow.Name = "labelComputerNow";
            // 
            // labelLicensee
            // 
            resources.ApplyResources(this.labelLicensee, "labelLicensee");
            this.labelLicensee.Name = "labelLicensee";
            // 
            // textBoxLicensee
            // 
            resources.ApplyResources(this.textBoxLicensee, "textBoxLicensee");
            this.textBoxLicensee.ReadOnly = true;
            this.textBoxLicensee.Name = "textBoxLicensee";
            // 
            // labelLicenceKey
            // 
            resources.ApplyResources(this.labelLicenceKey, "labelLicenceKey");
            this.labelLicenceKey.Name = "labelLicenceKey";
            // 
            // textBoxLicenceKey
            // 
            resources.ApplyResources(this.textBoxLicenceKey, "textBoxLicenceKey");
            this.textBoxLicenceKey.ReadOnly = true;
            this.textBoxLicenceKey.Name = "textBoxLicenceKey";
            // 
            // labelProduct
            // 
            resources.ApplyResources(this.labelProduct, "labelProduct");
            this.labelProduct.Name = "labelProduct";
            // 
            // textBoxProduct
            // 
            resources.ApplyResources(this.textBoxProduct, "textBoxProduct");
            this.textBoxProduct.ReadOnly = true;
            this.textBoxProduct.Name = "textBoxProduct";
            // 
            // labelFeatures
            // 
            resources.ApplyResources(this.labelFeatures, "labelFeatures");
            this.labelFeatures.Name = "labelFeatures";
            // 
            // textBoxFeatures
            // 
            resources.ApplyResources(this.textBoxFeatures, "textBoxFeatures");
            this.textBoxFeatures.ReadOnly = true;
            this.textBoxFeatures.Name = "textBoxFeatures";
            // 
            // labelChecks
            // 
            resources.ApplyResources(this.labelChecks, "labelChecks");
            this.labelChecks.Name = "labelChecks";
            // 
            // textBoxChecks
            // 
            resources.ApplyResources(this.textBoxChecks, "textBoxChecks");
            this.textBoxChecks.ReadOnly = true;
            this.textBoxChecks.Name = "textBoxChecks";
            // 
            // labelDriveSerial
            // 
            resources.ApplyResources(this.labelDriveSerial, "labelDriveSerial");
            this.labelDriveSerial.Name = "labelDriveSerial";
            // 
            // textBoxDriveSerial
            // 
            resources.ApplyResources(this.textBoxDriveSerial, "textBoxDriveSerial");
            this.textBoxDriveSerial.ReadOnly = true;
            this.textBoxDriveSerial.Name = "textBoxDriveSerial";
            // 
            // textBoxDriveSerialNow
            // 
            resources.ApplyResources(this.textBoxDriveSerialNow, "textBoxDriveSerialNow");
            this.textBoxDriveSerialNow.ReadOnly = true;
            this.textBoxDriveSerialNow.Name = "textBoxDriveSerialNow";
            // 
            // labelComputer
            // 
            resources.ApplyResources(this.labelComputer, "labelComputer");
            this.labelComputer.Name = "labelComputer";
            // 
            // textBoxComputer
            // 
            resources.ApplyResources(this.textBoxComputer, "textBoxComputer");
            this.textBoxComputer.ReadOnly = true;
            this.textBoxComputer.Name = "textBoxComputer";
            // 
            // textBoxComputerNow
            // 
            resources.ApplyResources(this.textBoxComputerNow, "textBoxComputerNow");
            this.textBoxComputerNow.ReadOnly = true;
            this.textBoxComputerNow.Name = "textBoxComputerNow";
            // 
            // labelOrganization
            // 
            resources.ApplyResources(this.labelOrganization, "labelOrganization");
            this.labelOrganization.Name = "labelOrganization";
            // 
            // textBoxOrganization
            // 
            resources.ApplyResources(this.textBoxOrganization, "textBoxOrganization");
            this.textBoxOrganization.ReadOnly = true;
            this.textBoxOrganization.Name = "textBoxOrganization";
            // 
            // textBoxOrganizationNow
            // 
            resources.ApplyResources(this.textBoxOrganizationNow, "textBoxOrganizationNow");
            this.textBoxOrganizationNow.ReadOnly = true;
            this.textBoxOrganizationNow.Name = "textBoxOrganizationNow";
            // 
            // labelUser
            // 
            resources.ApplyResources(this.labelUser, "labelUser");
            this.labelUser.Name = "labelUser";
            // 
            // textBoxUser
            // 
            resources.ApplyResources(this.textBoxUser, "textBoxUser");
            this.textBoxUser.ReadOnly = true;
            this.textBoxUser.Name = "textBoxUser";
            // 
            // textBoxUserNow
            // 
            resources.ApplyResources(this.textBoxUserNow, "textBoxUserNow");
            this.textBoxUserNow.ReadOnly = true;
            this.textBoxUserNow.Name = "textBoxUserNow";
            // 
            // labelWindowsSerial
            // 
            resources.ApplyResources(this.labelWindowsSerial, "labelWindowsSerial");
            this.labelWindowsSerial.Name = "labelWindowsSerial";
            // 
            // textBoxWindowsSerial
            // 
            resources.ApplyResources(this.textBoxWindowsSerial, "textBoxWindowsSerial");
            this.textBoxWindowsSerial.ReadOnly = true;
            this.textBoxWindowsSerial.Name = "textBoxWindowsSerial";
            // 
            // textBoxWindowsSerialNow
            // 
            resources.ApplyResources(this.textBoxWindowsSerialNow, "textBoxWindowsSerialNow");
            this.textBoxWindowsSerialNow.ReadOnly = true;
            this.textBoxWindowsSerialNow.Name = "textBoxWindowsSerialNow";
            // 
            // LicenceData
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxWindowsSerialNow);
            this.Controls.Add(this.textBoxWindowsSerial);
            this.Controls.Add(this.labelWindowsSerial);
            this.Controls.Add(this.textBoxUserNow);
            this.Controls.Add(this.textBoxUser);
            this.Controls.Add(this.labelUser);
            this.Controls.Add(this.textBoxOrganizationNow);
            this.Controls.Add(this.textBoxOrganization);
            this.Controls.Add(this.labelOrganization);
            this.Controls.Add(this.textBoxComputerNow);
            this.Controls.Add(this.textBoxComputer);
            this.Controls.Add(this.labelComputer);
            this.Controls.Add(this.textBoxDriveSerialNow);
            this.Controls.Add(this.textBoxDriveSerial);
            this.Controls.Add(this.labelDriveSerial);
            this.Controls.Add(this.textBoxChecks);
            this.Controls.Add(this.labelChecks);
            this.Controls.Add(this.textBoxFeatures);
            this.Controls.Add(this.labelFeatures);
            this.Controls.Add(this.textBoxProduct);
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.textBoxLicenceKey);
            this.Controls.Add(this.labelLicenceKey);
            this.Controls.Add(this.textBoxLicensee);
            this.Controls.Add(this.labelLicensee);
            this.Controls.Add(this.labelComputerNow);
            this.Controls.Add(this.labelLicence);
            this.Name = "LicenceData";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelLicence;
        private System.Windows.Forms.Label labelComputerNow;
        private System.Windows.Forms.Label labelLicensee;
        private System.Windows.Forms.TextBox textBoxLicensee;
        private System.Windows.Forms.Label labelLicenceKey;
        private System.Windows.Forms.TextBox textBoxLicenceKey;
        private System.Windows.Forms.Label labelProduct;
        private System.Windows.Forms.TextBox textBoxProduct;
        private System.Windows.Forms.Label labelFeatures;
        private System.Windows.Forms.TextBox textBoxFeatures;
        private System.Windows.Forms.Label labelChecks;
        private System.Windows.Forms.TextBox textBoxChecks;
        private System.Windows.Forms.Label labelDriveSerial;
        private System.Windows.Forms.TextBox textBoxDriveSerial;
        private System.Windows.Forms.TextBox textBoxDriveSerialNow;
        private System.Windows.Forms.Label labelComputer;
        private System.Windows.Forms.TextBox textBoxComputer;
        private System.Windows.Forms.TextBox textBoxComputerNow;
        private System.Windows.Forms.Label labelOrganization;
        private System.Windows.Forms.TextBox textBoxOrganization;
        private System.Windows.Forms.TextBox textBoxOrganizationNow;
        private System.Windows.Forms.Label labelUser;
        private System.Windows.Forms.TextBox textBoxUser;
        private System.Windows.Forms.TextBox textBoxUserNow;
        private System.Windows.Forms.Label labelWindowsSerial;
        private System.Windows.Forms.TextBox textBoxWindowsSerial;
        private System.Windows.Forms.TextBox textBoxWindowsSerialNow;

        #endregion

        /// <summary>
        /// Supplies FunctionNames, which turns feature bits into readable names.
        /// </summary>
        private Licence m_cParent;
        /// <summary>
        /// The owning dialog. Its m_licString is read on every refill, so the page shows the
        /// licence current at that moment.
        /// </summary>
        private LicenceDialog m_cChild;

        /// <summary>
        /// Only stores the two references and builds the controls; the boxes stay empty until
        /// cTabPageSelected runs.
        /// </summary>
        internal LicenceData(LicenceDialog cChild, Licence cParent, LicenceDialog.MessageHandler OnMessage)
        {
            m_cParent = cParent;
            m_cChild = cChild;

            InitializeComponent();
        }

        //******************************************************************
        // cTabPageSelected
        //
        public void cTabPageSelected()
        {
            // Refills on every selection, so a licence loaded meanwhile on another page appears
            // here.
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
            // Taken from the dialog at call time rather than kept, so each call sees the latest
            // licence.
            LicenceString licString = m_cChild.m_licString;

            textBoxLicensee.Text = licString.licLicensee;
            textBoxLicenceKey.Text = licString.licLicenceKey;
            textBoxProduct.Text = licString.licProduct.ToString();

            // the licensed functions by name, bits beyond the names by number
            string strFeatures = "";
            // Walks all 32 bits of licFeatures. For example, licFeatures 0b1010 with two
            // FunctionNames gives "FunctionNames[1], #3". Bit 3 has no name, so its number is
            // shown. With no bits set the box is empty.
            for (int i = 0; i < 32; i++)
            {
                if ((licString.licFeatures & (1u << i)) == 0)
                    continue;
                // The separator goes in only between entries, never before the first.
                if (strFeatures != "")
                    strFeatures += ", ";
                strFeatures += (i < m_cParent.FunctionNames.Length) ? m_cParent.FunctionNames[i] : "#" + i.ToString();
            }
            textBoxFeatures.Text = strFeatures;
            // The raw check value is cast to licChecks so it appears by the enum's text form.
            textBoxChecks.Text = ((licChecks)licString.licCheck).ToString();

            textBoxDriveSerial.Text = licString.licBootDriveSerial;
            textBoxComputer.Text = licString.licComputer;
            textBoxOrganization.Text = licString.licOrganization;
            textBoxUser.Text = licString.licUsername;
            textBoxWindowsSerial.Text = licString.licWindowsSerial;

            // These are the same live queries cLizenzierungTest compares against. A differing pair
            // shows which bound check fails when its licChecks bit is set.
            textBoxDriveSerialNow.Text = SystemDrive.getSystemDriveSerial();
            textBoxComputerNow.Text = LicenceString.getCurrentComputer();
            textBoxOrganizationNow.Text = LicenceString.getOrganization(OsVersionInfo.GetOsVersionInfo());
            textBoxUserNow.Text = LicenceString.getCurrentUser();
            textBoxWindowsSerialNow.Text = LicenceString.getProductId(OsVersionInfo.GetOsVersionInfo());
        }
    }
}
