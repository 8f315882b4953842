namespace GCEPS
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;


	public partial class FormPrinting : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label LabelPrinting;
		private System.Windows.Forms.Label LabelFileName;
		private System.Windows.Forms.ProgressBar ProgressBarPrint;
		private System.Windows.Forms.Button ButtonCancel;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPrinting));
			this.LabelPrinting = new System.Windows.Forms.Label();
			this.LabelFileName = new System.Windows.Forms.Label();
			this.ProgressBarPrint = new System.Windows.Forms.ProgressBar();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// LabelPrinting
			// 
			resources.ApplyResources(this.LabelPrinting, "LabelPrinting");
			this.LabelPrinting.Name = "LabelPrinting";
			// 
			// LabelFileName
			// 
			resources.ApplyResources(this.LabelFileName, "LabelFileName");
			this.LabelFileName.AutoEllipsis = true;
			this.LabelFileName.Name = "LabelFileName";
			// 
			// ProgressBarPrint
			// 
			resources.ApplyResources(this.ProgressBarPrint, "ProgressBarPrint");
			this.ProgressBarPrint.Name = "ProgressBarPrint";
			// 
			// ButtonCancel
			// 
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.UseVisualStyleBackColor = true;
			this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			// 
			// FormPrinting
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ButtonCancel;
			this.ControlBox = false;
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ProgressBarPrint);
			this.Controls.Add(this.LabelFileName);
			this.Controls.Add(this.LabelPrinting);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormPrinting";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPrinting_FormClosing);
			this.Load += new System.EventHandler(this.FormPrinting_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}
}
