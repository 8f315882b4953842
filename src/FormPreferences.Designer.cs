namespace GCEPS
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;


	public partial class FormPreferences : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label LabelMonitorDuration;
		private System.Windows.Forms.NumericUpDown NumericUpDownMonitorDuration;
		private System.Windows.Forms.Label LabelSeconds;
		private System.Windows.Forms.Label LabelOutputPath;
		private System.Windows.Forms.TextBox TextBoxOutputPath;
		private System.Windows.Forms.Button ButtonBrowse;
		private System.Windows.Forms.GroupBox GroupBoxSourceImage;
		private System.Windows.Forms.RadioButton RadioButtonTrash;
		private System.Windows.Forms.RadioButton RadioButtonDelete;
		private System.Windows.Forms.RadioButton RadioButtonOverwrite;
		private System.Windows.Forms.RadioButton RadioButtonAutoAppend;
		private System.Windows.Forms.Button ButtonOK;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPreferences));
			this.LabelMonitorDuration = new System.Windows.Forms.Label();
			this.NumericUpDownMonitorDuration = new System.Windows.Forms.NumericUpDown();
			this.LabelSeconds = new System.Windows.Forms.Label();
			this.LabelOutputPath = new System.Windows.Forms.Label();
			this.TextBoxOutputPath = new System.Windows.Forms.TextBox();
			this.ButtonBrowse = new System.Windows.Forms.Button();
			this.GroupBoxSourceImage = new System.Windows.Forms.GroupBox();
			this.RadioButtonTrash = new System.Windows.Forms.RadioButton();
			this.RadioButtonDelete = new System.Windows.Forms.RadioButton();
			this.RadioButtonOverwrite = new System.Windows.Forms.RadioButton();
			this.RadioButtonAutoAppend = new System.Windows.Forms.RadioButton();
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ButtonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.NumericUpDownMonitorDuration)).BeginInit();
			this.GroupBoxSourceImage.SuspendLayout();
			this.SuspendLayout();
			// 
			// LabelMonitorDuration
			// 
			resources.ApplyResources(this.LabelMonitorDuration, "LabelMonitorDuration");
			this.LabelMonitorDuration.Name = "LabelMonitorDuration";
			// 
			// NumericUpDownMonitorDuration
			// 
			resources.ApplyResources(this.NumericUpDownMonitorDuration, "NumericUpDownMonitorDuration");
			this.NumericUpDownMonitorDuration.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
			this.NumericUpDownMonitorDuration.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.NumericUpDownMonitorDuration.Name = "NumericUpDownMonitorDuration";
			this.NumericUpDownMonitorDuration.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
			// 
			// LabelSeconds
			// 
			resources.ApplyResources(this.LabelSeconds, "LabelSeconds");
			this.LabelSeconds.Name = "LabelSeconds";
			// 
			// LabelOutputPath
			// 
			resources.ApplyResources(this.LabelOutputPath, "LabelOutputPath");
			this.LabelOutputPath.Name = "LabelOutputPath";
			// 
			// TextBoxOutputPath
			// 
			resources.ApplyResources(this.TextBoxOutputPath, "TextBoxOutputPath");
			this.TextBoxOutputPath.Name = "TextBoxOutputPath";
			this.TextBoxOutputPath.ReadOnly = true;
			// 
			// ButtonBrowse
			// 
			resources.ApplyResources(this.ButtonBrowse, "ButtonBrowse");
			this.ButtonBrowse.Name = "ButtonBrowse";
			this.ButtonBrowse.UseVisualStyleBackColor = true;
			this.ButtonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
			// 
			// GroupBoxSourceImage
			// 
			resources.ApplyResources(this.GroupBoxSourceImage, "GroupBoxSourceImage");
			this.GroupBoxSourceImage.Controls.Add(this.RadioButtonTrash);
			this.GroupBoxSourceImage.Controls.Add(this.RadioButtonDelete);
			this.GroupBoxSourceImage.Controls.Add(this.RadioButtonOverwrite);
			this.GroupBoxSourceImage.Controls.Add(this.RadioButtonAutoAppend);
			this.GroupBoxSourceImage.Name = "GroupBoxSourceImage";
			this.GroupBoxSourceImage.TabStop = false;
			// 
			// RadioButtonTrash
			// 
			resources.ApplyResources(this.RadioButtonTrash, "RadioButtonTrash");
			this.RadioButtonTrash.Name = "RadioButtonTrash";
			this.RadioButtonTrash.TabStop = true;
			this.RadioButtonTrash.UseVisualStyleBackColor = true;
			// 
			// RadioButtonDelete
			// 
			resources.ApplyResources(this.RadioButtonDelete, "RadioButtonDelete");
			this.RadioButtonDelete.Name = "RadioButtonDelete";
			this.RadioButtonDelete.TabStop = true;
			this.RadioButtonDelete.UseVisualStyleBackColor = true;
			// 
			// RadioButtonOverwrite
			// 
			resources.ApplyResources(this.RadioButtonOverwrite, "RadioButtonOverwrite");
			this.RadioButtonOverwrite.Name = "RadioButtonOverwrite";
			this.RadioButtonOverwrite.TabStop = true;
			this.RadioButtonOverwrite.UseVisualStyleBackColor = true;
			// 
			// RadioButtonAutoAppend
			// 
			resources.ApplyResources(this.RadioButtonAutoAppend, "RadioButtonAutoAppend");
			this.RadioButtonAutoAppend.Name = "RadioButtonAutoAppend";
			this.RadioButtonAutoAppend.TabStop = true;
			this.RadioButtonAutoAppend.UseVisualStyleBackColor = true;
			// 
			// ButtonOK
			// 
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.UseVisualStyleBackColor = true;
			this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
			// 
			// ButtonCancel
			// 
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.UseVisualStyleBackColor = true;
			// 
			// FormPreferences
			// 
			this.AcceptButton = this.ButtonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ButtonCancel;
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonOK);
			this.Controls.Add(this.GroupBoxSourceImage);
			this.Controls.Add(this.ButtonBrowse);
			this.Controls.Add(this.TextBoxOutputPath);
			this.Controls.Add(this.LabelOutputPath);
			this.Controls.Add(this.LabelSeconds);
			this.Controls.Add(this.NumericUpDownMonitorDuration);
			this.Controls.Add(this.LabelMonitorDuration);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormPreferences";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FormPreferences_Load);
			((System.ComponentModel.ISupportInitialize)(this.NumericUpDownMonitorDuration)).EndInit();
			this.GroupBoxSourceImage.ResumeLayout(false);
			this.GroupBoxSourceImage.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}
}
