namespace GCEPS
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;


	public partial class FormFileOverlap : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label LabelMessage;
		private System.Windows.Forms.TextBox TextBoxFilePath;
		private System.Windows.Forms.Label LabelQuestion;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFileOverlap));
			this.LabelMessage = new System.Windows.Forms.Label();
			this.TextBoxFilePath = new System.Windows.Forms.TextBox();
			this.LabelQuestion = new System.Windows.Forms.Label();
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// LabelMessage
			// 
			resources.ApplyResources(this.LabelMessage, "LabelMessage");
			this.LabelMessage.Name = "LabelMessage";
			// 
			// TextBoxFilePath
			// 
			resources.ApplyResources(this.TextBoxFilePath, "TextBoxFilePath");
			this.TextBoxFilePath.BackColor = System.Drawing.SystemColors.Control;
			this.TextBoxFilePath.Multiline = true;
			this.TextBoxFilePath.Name = "TextBoxFilePath";
			this.TextBoxFilePath.ReadOnly = true;
			this.TextBoxFilePath.TabStop = false;
			// 
			// LabelQuestion
			// 
			resources.ApplyResources(this.LabelQuestion, "LabelQuestion");
			this.LabelQuestion.Name = "LabelQuestion";
			// 
			// ButtonOK
			// 
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.UseVisualStyleBackColor = true;
			// 
			// ButtonCancel
			// 
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.UseVisualStyleBackColor = true;
			// 
			// FormFileOverlap
			// 
			this.AcceptButton = this.ButtonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ButtonCancel;
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonOK);
			this.Controls.Add(this.LabelQuestion);
			this.Controls.Add(this.TextBoxFilePath);
			this.Controls.Add(this.LabelMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormFileOverlap";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.FormFileOverlap_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}
}
