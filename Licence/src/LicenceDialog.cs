/*
 * Keeps a host application's licence: reads it from the registry, decrypts it with the licence key
 * stored beside it, and decides whether the running executable may start. The public constructor
 * wires a menu item and then initializes. Initialization reads the licence, builds the three pages
 * that share m_licString through this form, and tests it. If the test fails, the dialog is shown
 * modally and the licence is tested again. If it still fails, WM_QUIT is posted to end the message
 * loop. EncryptLicence and SaveLicenceToLocalMachine write the same registry shape that the
 * readers and VerifyLicenceKey expect.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Management;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Licence
{
    public class LicenceDialog : System.Windows.Forms.Form
    {
        #region Members

        /// <summary>
        /// Backing delegate for OnMessage. It is also handed to each page when the page is
        /// constructed.
        /// </summary>
        private MessageHandler m_OnMessage;
        private Licence m_cParent;
        /// <summary>
        /// Time taken by the last expiry check.
        /// </summary>
        private DateTime m_dt;

        internal LicenceData m_LicenceData;
        internal LicenceLoad m_LicenceLoad;
        internal LicenceFunc m_LicenceFunc;
        /// <summary>
        /// The one licence every page and cLizenzierungTest read. Decryption replaces it as a
        /// whole.
        /// </summary>
        internal LicenceString m_licString;

        private System.Windows.Forms.Button btnOkay;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControl1;
        /// <summary>
        /// These TabPage fields share names with the page classes. "this." selects the field, while
        /// "new" with the same name builds the class.
        /// </summary>
        private System.Windows.Forms.TabPage LicenceData;
        private System.Windows.Forms.TabPage LicenceLoad;
        private System.Windows.Forms.TabPage LicenceFunc;

        #endregion

        #region Constructor

        private System.ComponentModel.IContainer components = null;
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Posts a message to a window's queue without waiting for it to be handled.
        /// </summary>
        [DllImport("user32.dll", CharSet=CharSet.Auto)]
        public static extern IntPtr PostMessage(IntPtr hwnd, int msg, 
                                                IntPtr wparam, IntPtr lparam);
        /// <summary>
        /// Windows' WM_QUIT. When retrieved, it makes the thread's message loop end.
        /// </summary>
        static readonly int WM_QUIT = 0x0012;

		/// <summary>
		/// OK and Cancel carry DialogResult values, so a click ends ShowDialog with that result. As
		/// AcceptButton and CancelButton they also answer Enter and Esc.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenceDialog));
            this.btnOkay = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.LicenceData = new System.Windows.Forms.TabPage();
            this.LicenceLoad = new System.Windows.Forms.TabPage();
            this.LicenceFunc = new System.Windows.Forms.TabPage();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOkay
            // 
            this.btnOkay.AccessibleDescription = null;
            this.btnOkay.AccessibleName = null;
            resources.ApplyResources(this.btnOkay, "btnOkay");
            this.btnOkay.BackgroundImage = null;
            this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOkay.Font = null;
            this.btnOkay.Name = "btnOkay";
            this.btnOkay.UseVisualStyleBackColor = true;
            this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.AccessibleDescription = null;
            this.tabControl1.AccessibleName = null;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.BackgroundImage = null;
            this.tabControl1.Controls.Add(this.LicenceData);
            this.tabControl1.Controls.Add(this.LicenceLoad);
            this.tabControl1.Controls.Add(this.LicenceFunc);
            this.tabControl1.Font = null;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
            this.tabControl1.Deselected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Deselected);
            // 
            // LicenceData
            // 
            this.LicenceData.AccessibleDescription = null;
            this.LicenceData.AccessibleName = null;
            resources.ApplyResources(this.LicenceData, "LicenceData");
            this.LicenceData.BackgroundImage = null;
            this.LicenceData.Font = null;
            this.LicenceData.Name = "LicenceData";
            this.LicenceData.UseVisualStyleBackColor = true;
            // 
            // LicenceLoad
            // 
            this.LicenceLoad.AccessibleDescription = null;
            this.LicenceLoad.AccessibleName = null;
            resources.ApplyResources(this.LicenceLoad, "LicenceLoad");
            this.LicenceLoad.BackgroundImage = null;
            this.LicenceLoad.Font = null;
            this.LicenceLoad.Name = "LicenceLoad";
            this.LicenceLoad.UseVisualStyleBackColor = true;
            // 
            // LicenceFunc
            // 
            this.LicenceFunc.AccessibleDescription = null;
            this.LicenceFunc.AccessibleName = null;
            resources.ApplyResources(this.LicenceFunc, "LicenceFunc");
            this.LicenceFunc.BackgroundImage = null;
            this.LicenceFunc.Font = null;
            this.LicenceFunc.Name = "LicenceFunc";
            this.LicenceFunc.UseVisualStyleBackColor = true;
            // 
            // LicenceDialog
            // 
            this.AcceptButton = this.btnOkay;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOkay);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenceDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #endregion

        #region Events

        /// <summary>
        /// bError marks an error rather than a notice. bNonRemovable is optional and is passed
        /// through untouched.
        /// </summary>
        public delegate void MessageHandler(object sender, string strMessage, bool bError, params bool[] bNonRemovable);
        public event MessageHandler OnMessage
        {
            // Synchronized accessors lock the instance, so subscriptions from several threads
            // cannot lose a handler.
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
        /// Invokes nothing when there are no subscribers. Omitted bNonRemovable arrives as an empty
        /// array.
        /// </summary>
        private void FireMessage(object sender, string strMessage, bool bError, params bool[] bNonRemovable)
        {
            if (m_OnMessage != null)
                m_OnMessage.Invoke(sender, strMessage, bError, bNonRemovable);
        }

        /// <summary>
        /// Convenience overload that names this dialog as the sender.
        /// </summary>
        private void FireMessage(string strMessage, bool bError, params bool[] bNonRemovable)
        {
            this.FireMessage(this, strMessage, bError, bNonRemovable);
        }

        /// <summary>
        /// Builds the controls only; the public constructor chains here through this().
        /// </summary>
        private LicenceDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here. The handler is subscribed and m_cParent stored before
        /// initialization, because reading the licence needs RegistryKey and reports its errors
        /// through OnMessage.
        /// </summary>
        public LicenceDialog(Licence cParent, ToolStripMenuItem menuLizenzierung, Licence.MessageHandler OnMessage)
            : this()
        {
            menuLizenzierung.Click +=
                new System.EventHandler(this.menuLizenzierung_Click);
            this.m_OnMessage += new MessageHandler(OnMessage);

            m_cParent = cParent;
            
            // Initialization touches the registry and may show the dialog, so it is skipped when
            // DesignMode reports designer hosting.
            if (!this.DesignMode)
                this.cLizenzierungInitialize();
        }

        private void cLizenzierungInitialize()
        {
            // A fresh licence is created first, so the pages and the test still have a value if
            // reading fails.
            m_licString = new LicenceString(31u);

            // Read failures become error messages instead of exceptions, and initialization
            // carries on.
            try
            {
                //read the licence from the registry
                this.ReadLicenceFromLocalMachine(m_cParent.RegistryKey + @"\" + "Lic", ref m_licString);
            }
            catch (System.Exception e)
            {
                FireMessage( e.Message, true );
            }

            // Each page gets this dialog, whose m_licString it reads, and the parent. Setting
            // Parent places the page control inside its tab page.
            m_LicenceData = new LicenceData(this, m_cParent, this.m_OnMessage);
            m_LicenceData.Parent = this.LicenceData;
            m_LicenceLoad = new LicenceLoad(this, m_cParent, this.m_OnMessage);
            m_LicenceLoad.Parent = this.LicenceLoad;
            m_LicenceFunc = new LicenceFunc(this, m_cParent, this.m_OnMessage);
            m_LicenceFunc.Parent = this.LicenceFunc;

            // An empty key means no stored licence was found. This is reported as a notice, not an
            // error.
            if (m_licString.licLicenceKey == "")
                FireMessage( Resourcen.strDefaultLicence, false );

            // The dialog gives one chance to fix the licence. After a second failed test, WM_QUIT
            // is posted. Using Handle creates the window handle if it does not exist yet.
            if (!this.cLizenzierungTest())
            {
                this.cLizenzierungDisplay();
                if (!this.cLizenzierungTest())
                {
                    PostMessage(this.Handle, WM_QUIT, IntPtr.Zero, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// Shows the dialog centred over its owner. A licence that no longer passes afterwards ends
        /// the application the same way as at start-up.
        /// </summary>
        private void menuLizenzierung_Click(object sender, System.EventArgs e)
        {
            this.StartPosition = FormStartPosition.CenterParent;
            this.cLizenzierungDisplay();

            if (!this.cLizenzierungTest())
            {
                PostMessage(this.Handle, WM_QUIT, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Checks run in this order: product bit, feature bit for this executable, bound machine
        /// values, then expiry. The first failure returns false.
        /// </summary>
        public bool cLizenzierungTest()
		{
            bool ok;
            int i;

            // The product value must have bit value 2 set.
            if ((this.m_licString.licProduct & 2) != 2)
                return false;

            // The executable's file name without its extension is looked up among FunctionNames.
            String strAssembly = System.IO.Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);

            // i ends as the index of the first matching name. For example, with names {A, B, C}
            // and B.exe, i is 1, so bit value 2 of licFeatures is required.
            i = 0;
            foreach (String strFunction in m_cParent.FunctionNames)
                if (strAssembly != strFunction)
                    i++;
                else
                    break;

            uint uiFeature = (uint)(1 << i);
            // An executable that is not in the list, or an empty list, gets uiFeature equal to
            // licFeatures itself, so the mask test below always passes.
            if (i == m_cParent.FunctionNames.Length)
                uiFeature = m_licString.licFeatures;

            //check string for allowed modules/functions
            if ((this.m_licString.licFeatures & uiFeature) != uiFeature)
                return false;
            
            //check geräte
            if ((this.m_licString.licCheck & (uint)licChecks.Hdd) == (uint)licChecks.Hdd )
                if ((this.m_licString.licBootDriveSerial != SystemDrive.getSystemDriveSerial()))
                    return false;

            //check computer
            if ((this.m_licString.licCheck & (uint)licChecks.Computer) == (uint)licChecks.Computer)
                if ((this.m_licString.licComputer != LicenceString.getCurrentComputer()))
                    return false;

            //check organization
            if ((this.m_licString.licCheck & (uint)licChecks.Organization) == (uint)licChecks.Organization)
                if ((this.m_licString.licOrganization != LicenceString.getOrganization(OsVersionInfo.GetOsVersionInfo())))
                    return false;

            //check user
            if ((this.m_licString.licCheck & (uint)licChecks.User) == (uint)licChecks.User)
                if ((this.m_licString.licUsername != LicenceString.getCurrentUser()))
                    return false;
            
            //check product serial
            if ((this.m_licString.licCheck & (uint)licChecks.Serial) == (uint)licChecks.Serial)
                if ((this.m_licString.licWindowsSerial != LicenceString.getProductId(OsVersionInfo.GetOsVersionInfo())))
                    return false;

            //check valid until
            if ((this.m_licString.licCheck & (uint)licChecks.Date) == (uint)licChecks.Date)
            {
                // licDateYY is an offset from 2000, and year, month and day are compared in turn.
                // The stored day is still valid: with year and month equal and licDateDD equal to
                // today, the result is true; the next day it is false. i selects the date entry of
                // the same function found above.
                m_dt = System.DateTime.Now;
                if (this.m_licString.licDateFeatures[i].licDateYY + 2000 > m_dt.Year)
                    return true;
                if (this.m_licString.licDateFeatures[i].licDateYY + 2000 == m_dt.Year)
                    if (this.m_licString.licDateFeatures[i].licDateMM > m_dt.Month)
                        return true;
                if (this.m_licString.licDateFeatures[i].licDateYY + 2000 == m_dt.Year)
                    if (this.m_licString.licDateFeatures[i].licDateMM == m_dt.Month)
                        if (!(this.m_licString.licDateFeatures[i].licDateDD < m_dt.Day))
                            return true;
                return false;
            }
            return true;
        }

		/// <summary>
		/// Each pass refills all three pages so they show the current licence, then blocks in
		/// ShowDialog. OK and Cancel both end by retesting. Any other result shows the dialog
		/// again.
		/// </summary>
		public bool cLizenzierungDisplay()
		{
			while (true)
			{
                m_LicenceData.cTabPageSelected();
                m_LicenceLoad.cTabPageSelected();
                m_LicenceFunc.cTabPageSelected();
                // Puts focus on the Data page when the dialog opens.
                this.m_LicenceData.Select();
                System.Windows.Forms.DialogResult eresult = this.ShowDialog();

				if (eresult == System.Windows.Forms.DialogResult.Cancel)
					return this.cLizenzierungTest();
				if (eresult == System.Windows.Forms.DialogResult.OK)
					return this.cLizenzierungTest();
			}
		}

        //Button-Events
        private void btnOkay_Click(object sender, System.EventArgs e)
        {

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Refreshes only the page just selected. The indexes follow the order in which the tab
        /// pages were added in InitializeComponent.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            switch (e.TabPageIndex)
            {
                case (0):
                    this.m_LicenceData.Select();
                    this.m_LicenceData.cTabPageSelected();
                    break;

                case (1):
                    this.m_LicenceLoad.cTabPageSelected();
                    break;

                case (2):
                    this.m_LicenceFunc.cTabPageSelected();
                    break;
            }
        }

        /// <summary>
        /// Same index mapping as tabControl1_Selected, calling the deselect hook instead.
        /// </summary>
        private void tabControl1_Deselected(object sender, TabControlEventArgs e)
        {
            switch (e.TabPageIndex)
            {
                case (0):
                    this.m_LicenceData.cTabPageDeselected();
                    break;

                case (1):
                    this.m_LicenceLoad.cTabPageDeselected();
                    break;

                case (2):
                    this.m_LicenceFunc.cTabPageDeselected();
                    break;
            }
        }

        #endregion

        #region LocalMachine and CurrentUser

        /// <summary>
        /// Sets the key to "" first, so an empty key afterwards means no licence. The default value
        /// holds the licence key and "Data" holds the encrypted bytes. Decrypting with that key
        /// replaces the whole licString. If the key is missing under LocalMachine, CurrentUser is
        /// tried instead.
        /// </summary>
        private string ReadLicenceFromLocalMachine(string strRegistryKey, ref LicenceString licString)
        {
            licString.licLicenceKey = "";
            byte[] enc = new byte[768];

            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(strRegistryKey);
            // Reports shape problems as messages but never stops the read.
            VerifyLicenceKey(strRegistryKey, regKey);

            if (regKey != null)
            {
                // GetValue returns the given default when the value is absent.
                licString.licLicenceKey = (string)regKey.GetValue(@"", "");
                enc = (byte[])regKey.GetValue(@"Data", "");
                regKey.Close();

                //decrypt from enc to licString.licLicenceKey
                licString = DecryptLicence(enc, licString.licLicenceKey);
                return licString.licLicenceKey;
            }

            //Fall back to the current user
            licString.licLicenceKey = this.ReadLicenceFromCurrentUser(strRegistryKey, ref licString);
            return licString.licLicenceKey;
        }

        /// <summary>
        /// Same layout as the LocalMachine read, with no further fallback. When the key is missing,
        /// licString keeps an empty key and the rest of what the caller passed in.
        /// </summary>
        private string ReadLicenceFromCurrentUser(string strRegistryKey, ref LicenceString licString)
        {
            licString.licLicenceKey = "";
            byte[] enc = new byte[768];

            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strRegistryKey);

            VerifyLicenceKey(strRegistryKey, regKey);
            
            if (regKey != null)
            {
                licString.licLicenceKey = (string)regKey.GetValue(@"", "");
                enc = (byte[])regKey.GetValue(@"Data", "");
                regKey.Close();

                //decrypt enc
                licString = DecryptLicence(enc, licString.licLicenceKey);
            }
            return licString.licLicenceKey;
        }

        /// <summary>
        /// CreateSubKey opens or creates the key for writing. The default string and the binary
        /// "Data" are the two values VerifyLicenceKey expects. Registry errors propagate as
        /// exceptions; otherwise the method returns true.
        /// </summary>
        internal bool SaveLicenceToLocalMachine(string strRegistryKey, string licLicenceKey, byte[] encString)
        {
            RegistryKey regKey2 = Registry.LocalMachine.CreateSubKey(strRegistryKey);
            regKey2.SetValue(
                "",
                licLicenceKey,
                RegistryValueKind.String);
            regKey2.SetValue(
                "Data",
                encString,
                RegistryValueKind.Binary);
            return true;
        }

        /// <summary>
        /// The expected shape is exactly two values: the unnamed default as a string first, then
        /// "Data" as binary, in GetValueNames order. Any deviation is thrown inside and converted
        /// to an error message, so this method never throws or returns a status.
        /// </summary>
        private void VerifyLicenceKey(string strRegistryKey, RegistryKey regKey )
        {
            try
            {
                if (regKey == null)
                {
                    throw new ArgumentException(Resourcen.strRegistryKey + " " + strRegistryKey + " " + Resourcen.strDoesNotExist);
                }
                string[] names = regKey.GetValueNames();

                if (names.Length == 2)
                {
                    for (int i = 0; i < names.Length; i++)
                    {
                        RegistryValueKind type = regKey.GetValueKind(names[i]);

                        if ((i == 0) && (names[0] == "") && (type == RegistryValueKind.String))
                            continue;
                        if ((i == 1) && (names[1] == "Data") && (type == RegistryValueKind.Binary))
                            continue;

                        throw new ArgumentException(Resourcen.strRegistryValue + " " + names[i] + " " + Resourcen.strDoesNotExist);
                    }
                }
                else
                {
                    throw new ArgumentException(Resourcen.strRegistryValueNames + " " + strRegistryKey + " " + Resourcen.strDoNotMatch);
                }
            }
            catch (System.Exception e )
            {
                FireMessage( e.Message, true );
            }
        }
        #endregion

        #region Encrypted license maintenance
        //AES_Decrypt license string from enc to license struct

        public static LicenceString DecryptLicence(byte[] strLicenceData, string strLicenceKey)
        {
            string strMessage = "";
            bool bResult = AES_Decrypt(strLicenceData, strLicenceData, out strMessage, strLicenceKey);
            LicenceString licString = (LicenceString)LicenceString.RawDeserialize(strLicenceData);
            return licString;
        }

        private static bool AES_Decrypt(byte[] strLicenceDataIn, byte[] strLicenceDataOut, out string strMessage, string strKey)
        {
            strMessage = "";

            // Declare the RijndaelManaged object
            // used to decrypt the data.
            RijndaelManaged aesAlg = new RijndaelManaged();
            // Mode and padding must match AES_Encrypt exactly, or the deserialized struct is
            // garbage.
            aesAlg.Padding = PaddingMode.Zeros;
            aesAlg.Mode = CipherMode.CBC;

            // Use the largest legal block size
            aesAlg.BlockSize = aesAlg.LegalBlockSizes[0].MaxSize;

            // The key is the licence key's ASCII bytes padded with NUL to 32 characters. The
            // largest legal Rijndael block is 256 bits, so BloSize is 32 bytes and the 32-byte IV
            // matches it.
            aesAlg.Key = System.Text.Encoding.ASCII.GetBytes(strKey.PadRight(32, '\0'));
            int BloSize = aesAlg.BlockSize / 8;
            aesAlg.IV = System.Text.Encoding.ASCII.GetBytes("".PadRight(32, '\0'));

            // Create a decrytor to perform the stream transform.
            ICryptoTransform decryptor = aesAlg.CreateDecryptor();

            // Create the streams used for decryption.
            MemoryStream srcStream = new MemoryStream(strLicenceDataIn);
            MemoryStream outStream = new MemoryStream(strLicenceDataOut, true);
            CryptoStream csDecrypt = new CryptoStream(srcStream, decryptor, CryptoStreamMode.Read);
            // Input must be whole blocks; otherwise false is returned before anything is read. A
            // 768-byte input, for example, takes 24 block reads.
            if (srcStream.Length % BloSize != 0)
            {
                return false;
            }
            long READINTERVALL = srcStream.Length / BloSize;
            
            try
            {

                byte[] blockBasedBuffer = new byte[BloSize];

                // Read from the decrypting stream and 
                // Write to the memory stream.
                for (int i = 0; i < READINTERVALL; i++)
                {
                    // One 32-byte block per read, written at the same position of the fixed-size
                    // output stream.
                    csDecrypt.Read(blockBasedBuffer, 0, blockBasedBuffer.Length);
                    outStream.Write(blockBasedBuffer, 0, blockBasedBuffer.Length);
                }
            }
            finally
            {
                // Close the streams.
                csDecrypt.FlushFinalBlock();
                csDecrypt.Flush();
                csDecrypt.Close();
                srcStream.Close();
                outStream.Close();
            }
            return true;
        }

        /// <summary>
        /// Serializes the struct's raw bytes and encrypts them in the same array, which is
        /// returned. The ciphertext therefore has the serialized length, and the Data value is
        /// exactly that array.
        /// </summary>
        public static byte[] EncryptLicence (LicenceString licString, string strLicenceKey)
        {
            string strMessage = "";
            byte[] byLic = LicenceString.RawSerialize((object)licString);
            bool bResult = AES_Encrypt(byLic, byLic, out strMessage, strLicenceKey);
            return byLic;
        }

        private static bool AES_Encrypt(byte[] strLicenceDataIn, byte[] strLicenceDataOut, out string strMessage, string strKey)
        {
            strMessage = "";

            // Declare the RijndaelManaged object
            // used to encrypt the data.
            RijndaelManaged aesAlg = new RijndaelManaged();
            aesAlg.Padding = PaddingMode.Zeros;
            aesAlg.Mode = CipherMode.CBC;

            // Use the largest legal block size
            aesAlg.BlockSize = aesAlg.LegalBlockSizes[0].MaxSize;
            
            aesAlg.Key = System.Text.Encoding.ASCII.GetBytes(strKey.PadRight(32, '\0'));
            int BloSize = aesAlg.BlockSize / 8;
            // This is our IV.  
            aesAlg.IV = System.Text.Encoding.ASCII.GetBytes("".PadRight(32, '\0'));

            // Create an encryptor to perform the stream transform.
            ICryptoTransform encryptor = aesAlg.CreateEncryptor();

            // Create the streams used for encryption.
            MemoryStream srcStream = new MemoryStream(strLicenceDataIn);
            MemoryStream outStream = new MemoryStream(strLicenceDataOut, true);
            CryptoStream csEncrypt =
                new CryptoStream(outStream, encryptor, CryptoStreamMode.Write);
            // Rounds up to whole blocks, so a 768-byte serialization gives 24 blocks.
            long READINTERVALL = (srcStream.Length + BloSize - 1) / BloSize;
            try
            {
                //write to strLicenceDataOut

                byte[] blockBasedBuffer = new byte[BloSize];

                // Read from the source stream and 
                // Write to the encrypting stream.
                for (int i = 0; i < READINTERVALL; i++)
                {
                    int CountBytes = srcStream.Read(blockBasedBuffer, 0, blockBasedBuffer.Length);
                    // Every write is one full block, matching the block-sized reads in
                    // AES_Decrypt.
                    csEncrypt.Write(blockBasedBuffer, 0, blockBasedBuffer.Length);
                }
            }
            finally
            {
                // Close the streams.
                csEncrypt.FlushFinalBlock();
                csEncrypt.Flush();
                csEncrypt.Close();
                srcStream.Close();
                outStream.Close();
            }
            return true;
        }
        #endregion // Encrypted license maintenance
    }
}
