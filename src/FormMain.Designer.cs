namespace GCEPS
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    
    
	public partial class FormMain : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuStrip MenuStripMain;
		private System.Windows.Forms.Timer Timer3Sec;
		private System.Windows.Forms.ToolStripMenuItem MenuStripFile;
		private System.Windows.Forms.ToolStripMenuItem MenuStripFilePreferences;
		private System.Windows.Forms.ToolStripMenuItem MenuStripFileExit;
		private System.Windows.Forms.ToolStripMenuItem MenuStripHelp;
		private System.Windows.Forms.ToolStripMenuItem MenuStripHelpHelp;
		private System.Windows.Forms.ToolStripMenuItem MenuStripHelpAbout;
		private System.Windows.Forms.ToolTip ToolTipMain;
		private System.Windows.Forms.DataGridView DataGridViewFolder;
		private System.Windows.Forms.Button ButtonRemove;
		private System.Windows.Forms.Button ButtonAdd;

		//Required by the Windows Form Designer
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.MenuStripMain = new System.Windows.Forms.MenuStrip();
			this.MenuStripFile = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuStripFilePreferences = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuStripFileExit = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuStripHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuStripHelpHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuStripHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.Timer3Sec = new System.Windows.Forms.Timer(this.components);
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.DataGridViewFolder = new System.Windows.Forms.DataGridView();
			this.ButtonRemove = new System.Windows.Forms.Button();
			this.ButtonAdd = new System.Windows.Forms.Button();
			this.MenuStripMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.DataGridViewFolder)).BeginInit();
			this.SuspendLayout();
			// 
			// MenuStripMain
			// 
			this.MenuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuStripFile,
            this.MenuStripHelp});
			resources.ApplyResources(this.MenuStripMain, "MenuStripMain");
			this.MenuStripMain.Name = "MenuStripMain";
			this.MenuStripMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MenuStripMain_MouseClick);
			// 
			// MenuStripFile
			// 
			this.MenuStripFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuStripFilePreferences,
            this.toolStripSeparator1,
            this.MenuStripFileExit});
			this.MenuStripFile.Name = "MenuStripFile";
			resources.ApplyResources(this.MenuStripFile, "MenuStripFile");
			// 
			// MenuStripFilePreferences
			// 
			this.MenuStripFilePreferences.Name = "MenuStripFilePreferences";
			resources.ApplyResources(this.MenuStripFilePreferences, "MenuStripFilePreferences");
			this.MenuStripFilePreferences.Click += new System.EventHandler(this.MenuStripFilePreferences_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// MenuStripFileExit
			// 
			this.MenuStripFileExit.Name = "MenuStripFileExit";
			resources.ApplyResources(this.MenuStripFileExit, "MenuStripFileExit");
			this.MenuStripFileExit.Click += new System.EventHandler(this.MenuStripFileExit_Click);
			// 
			// MenuStripHelp
			// 
			this.MenuStripHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuStripHelpHelp,
            this.MenuStripHelpAbout});
			this.MenuStripHelp.Name = "MenuStripHelp";
			resources.ApplyResources(this.MenuStripHelp, "MenuStripHelp");
			// 
			// MenuStripHelpHelp
			// 
			this.MenuStripHelpHelp.Name = "MenuStripHelpHelp";
			resources.ApplyResources(this.MenuStripHelpHelp, "MenuStripHelpHelp");
			this.MenuStripHelpHelp.Click += new System.EventHandler(this.MenuStripHelpHelp_Click);
			// 
			// MenuStripHelpAbout
			// 
			this.MenuStripHelpAbout.Name = "MenuStripHelpAbout";
			resources.ApplyResources(this.MenuStripHelpAbout, "MenuStripHelpAbout");
			this.MenuStripHelpAbout.Click += new System.EventHandler(this.MenuStripHelpAbout_Click);
			// 
			// Timer3Sec
			// 
			this.Timer3Sec.Interval = 3000;
			this.Timer3Sec.Tick += new System.EventHandler(this.Timer3Sec_Tick);
			// 
			// DataGridViewFolder
			// 
			this.DataGridViewFolder.AllowDrop = true;
			this.DataGridViewFolder.AllowUserToAddRows = false;
			this.DataGridViewFolder.AllowUserToDeleteRows = false;
			resources.ApplyResources(this.DataGridViewFolder, "DataGridViewFolder");
			this.DataGridViewFolder.BackgroundColor = System.Drawing.SystemColors.Window;
			this.DataGridViewFolder.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DataGridViewFolder.GridColor = System.Drawing.SystemColors.Window;
			this.DataGridViewFolder.MultiSelect = false;
			this.DataGridViewFolder.Name = "DataGridViewFolder";
			this.DataGridViewFolder.RowHeadersVisible = false;
			this.DataGridViewFolder.RowTemplate.Height = 21;
			this.DataGridViewFolder.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.DataGridViewFolder.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridViewFolder_CellEnter);
			this.DataGridViewFolder.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridViewFolder_CellValueChanged);
			this.DataGridViewFolder.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridViewFolder_ColumnHeaderMouseClick);
			this.DataGridViewFolder.CurrentCellDirtyStateChanged += new System.EventHandler(this.DataGridViewFolder_CurrentCellDirtyStateChanged);
			this.DataGridViewFolder.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.DataGridViewFolder_EditingControlShowing);
			this.DataGridViewFolder.DragDrop += new System.Windows.Forms.DragEventHandler(this.DataGridViewFolder_DragDrop);
			this.DataGridViewFolder.DragEnter += new System.Windows.Forms.DragEventHandler(this.DataGridViewFolder_DragEnter);
			this.DataGridViewFolder.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DataGridViewFolder_MouseClick);
			// 
			// ButtonRemove
			// 
			resources.ApplyResources(this.ButtonRemove, "ButtonRemove");
			this.ButtonRemove.Name = "ButtonRemove";
			this.ButtonRemove.UseVisualStyleBackColor = true;
			this.ButtonRemove.Click += new System.EventHandler(this.ButtonRemove_Click);
			// 
			// ButtonAdd
			// 
			resources.ApplyResources(this.ButtonAdd, "ButtonAdd");
			this.ButtonAdd.Name = "ButtonAdd";
			this.ButtonAdd.UseVisualStyleBackColor = true;
			this.ButtonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
			// 
			// FormMain
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ButtonRemove);
			this.Controls.Add(this.ButtonAdd);
			this.Controls.Add(this.DataGridViewFolder);
			this.Controls.Add(this.MenuStripMain);
			this.MainMenuStrip = this.MenuStripMain;
			this.Name = "FormMain";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.MenuStripMain.ResumeLayout(false);
			this.MenuStripMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.DataGridViewFolder)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}
}
