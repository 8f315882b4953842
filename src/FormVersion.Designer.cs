namespace GCEPS
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;


	public partial class FormVersion : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label LabelProductName;
		private System.Windows.Forms.Label LabelVersion;
		private System.Windows.Forms.Button ButtonOK;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVersion));
			this.LabelProductName = new System.Windows.Forms.Label();
			this.LabelVersion = new System.Windows.Forms.Label();
			this.ButtonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// LabelProductName
			// 
			resources.ApplyResources(this.LabelProductName, "LabelProductName");
			this.LabelProductName.Name = "LabelProductName";
			// 
			// LabelVersion
			// 
			resources.ApplyResources(this.LabelVersion, "LabelVersion");
			this.LabelVersion.Name = "LabelVersion";
			// 
			// ButtonOK
			// 
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.UseVisualStyleBackColor = true;
			// 
			// FormVersion
			// 
			this.AcceptButton = this.ButtonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ButtonOK;
			this.Controls.Add(this.ButtonOK);
			this.Controls.Add(this.LabelVersion);
			this.Controls.Add(this.LabelProductName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormVersion";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FormVersion_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}
}
