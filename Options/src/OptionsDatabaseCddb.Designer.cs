namespace Options
{
	partial class OptionsDatabaseCddb
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( OptionsDatabaseCddb ) );
			this.dbTypeAccess = new System.Windows.Forms.RadioButton();
			this.dbTypeMySQL = new System.Windows.Forms.RadioButton();
			this.dbTypeMSSQL = new System.Windows.Forms.RadioButton();
			this.dbName = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.dbFile = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnSelectDb = new System.Windows.Forms.Button();
			this.ofd = new System.Windows.Forms.OpenFileDialog();
			this.btnCreateDb = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.btnCompactDb = new System.Windows.Forms.Button();
			this.toolTip2 = new System.Windows.Forms.ToolTip( this.components );
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dbTypeAccess
			// 
			resources.ApplyResources( this.dbTypeAccess, "dbTypeAccess" );
			this.dbTypeAccess.Name = "dbTypeAccess";
			this.dbTypeAccess.TabStop = true;
			this.dbTypeAccess.UseVisualStyleBackColor = true;
			this.dbTypeAccess.Click += new System.EventHandler( this.dbTypeAccess_Click );
			// 
			// dbTypeMySQL
			// 
			resources.ApplyResources( this.dbTypeMySQL, "dbTypeMySQL" );
			this.dbTypeMySQL.Name = "dbTypeMySQL";
			this.dbTypeMySQL.TabStop = true;
			this.dbTypeMySQL.UseVisualStyleBackColor = true;
			this.dbTypeMySQL.Click += new System.EventHandler( this.dbTypeMySQL_Click );
			// 
			// dbTypeMSSQL
			// 
			resources.ApplyResources( this.dbTypeMSSQL, "dbTypeMSSQL" );
			this.dbTypeMSSQL.Name = "dbTypeMSSQL";
			this.dbTypeMSSQL.TabStop = true;
			this.dbTypeMSSQL.UseVisualStyleBackColor = true;
			this.dbTypeMSSQL.Click += new System.EventHandler( this.dbTypeMSSQL_Click );
			// 
			// dbName
			// 
			resources.ApplyResources( this.dbName, "dbName" );
			this.dbName.Name = "dbName";
			this.dbName.TextChanged += new System.EventHandler( this.dbName_TextChanged );
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add( this.dbTypeAccess );
			this.groupBox1.Controls.Add( this.dbTypeMySQL );
			this.groupBox1.Controls.Add( this.dbTypeMSSQL );
			resources.ApplyResources( this.groupBox1, "groupBox1" );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources( this.label1, "label1" );
			this.label1.Name = "label1";
			// 
			// dbFile
			// 
			resources.ApplyResources( this.dbFile, "dbFile" );
			this.dbFile.Name = "dbFile";
			this.dbFile.TextChanged += new System.EventHandler( this.dbFile_TextChanged );
			// 
			// label2
			// 
			resources.ApplyResources( this.label2, "label2" );
			this.label2.Name = "label2";
			// 
			// btnSelectDb
			// 
			resources.ApplyResources( this.btnSelectDb, "btnSelectDb" );
			this.btnSelectDb.Name = "btnSelectDb";
			this.btnSelectDb.UseVisualStyleBackColor = true;
			this.btnSelectDb.MouseLeave += new System.EventHandler( this.btnSelectDb_MouseLeave );
			this.btnSelectDb.Click += new System.EventHandler( this.btnSelectDb_Click );
			this.btnSelectDb.MouseHover += new System.EventHandler( this.btnSelectDb_MouseHover );
			this.btnSelectDb.MouseEnter += new System.EventHandler( this.btnSelectDb_MouseEnter );
			// 
			// ofd
			// 
			this.ofd.FileName = "openFileDialog1";
			this.ofd.RestoreDirectory = true;
			// 
			// btnCreateDb
			// 
			resources.ApplyResources( this.btnCreateDb, "btnCreateDb" );
			this.btnCreateDb.Name = "btnCreateDb";
			this.btnCreateDb.UseVisualStyleBackColor = true;
			this.btnCreateDb.Click += new System.EventHandler( this.btnCreateDb_Click );
			// 
			// listBox1
			// 
			this.listBox1.FormattingEnabled = true;
			resources.ApplyResources( this.listBox1, "listBox1" );
			this.listBox1.Name = "listBox1";
			this.listBox1.UseTabStops = false;
			// 
			// btnCompactDb
			// 
			resources.ApplyResources( this.btnCompactDb, "btnCompactDb" );
			this.btnCompactDb.Name = "btnCompactDb";
			this.btnCompactDb.UseVisualStyleBackColor = true;
			this.btnCompactDb.Click += new System.EventHandler( this.btnCompactDb_Click );
			// 
			// OptionsDatabase
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.btnCompactDb );
			this.Controls.Add( this.listBox1 );
			this.Controls.Add( this.btnCreateDb );
			this.Controls.Add( this.btnSelectDb );
			this.Controls.Add( this.label2 );
			this.Controls.Add( this.dbFile );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.groupBox1 );
			this.Controls.Add( this.dbName );
			this.Name = "OptionsDatabase";
			this.groupBox1.ResumeLayout( false );
			this.groupBox1.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.RadioButton dbTypeAccess;
		private System.Windows.Forms.RadioButton dbTypeMySQL;
		private System.Windows.Forms.RadioButton dbTypeMSSQL;
		private System.Windows.Forms.TextBox dbName;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox dbFile;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnSelectDb;
		private System.Windows.Forms.OpenFileDialog ofd;
		private System.Windows.Forms.Button btnCreateDb;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.ToolTip toolTip2;
		private System.Windows.Forms.Button btnCompactDb;
	}
}
