namespace WinFormM
{
	public partial class StorageOptions
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter1;
		
		protected override void Dispose(bool disposing)
		{
			if (disposing) { if (components != null) { components.Dispose(); } }
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StorageOptions));
            treeView1 = new System.Windows.Forms.TreeView();
            splitter1 = new System.Windows.Forms.Splitter();
            panel1 = new System.Windows.Forms.Panel();
            SuspendLayout();
            // 
            // treeView1
            // 
            resources.ApplyResources(treeView1, "treeView1");
            treeView1.HideSelection = false;
            treeView1.Name = "treeView1";
            treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] { ((System.Windows.Forms.TreeNode)(resources.GetObject("treeView1.Nodes"))), ((System.Windows.Forms.TreeNode)(resources.GetObject("treeView1.Nodes1"))), ((System.Windows.Forms.TreeNode)(resources.GetObject("treeView1.Nodes2"))), ((System.Windows.Forms.TreeNode)(resources.GetObject("treeView1.Nodes3"))), ((System.Windows.Forms.TreeNode)(resources.GetObject("treeView1.Nodes4"))) });
            treeView1.AfterSelect += treeView1_AfterSelect;
            // 
            // splitter1
            // 
            resources.ApplyResources(splitter1, "splitter1");
            splitter1.Name = "splitter1";
            splitter1.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panel1);
            Controls.Add(splitter1);
            Controls.Add(treeView1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "StorageOptions";
            Activated += StorageOptions_Activated;
            FormClosed += StorageOptions_FormClosed;
            ResumeLayout(false);
        }
	}
}
