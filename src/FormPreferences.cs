/*
 * The Preferences dialog. FormMain sets the three public fields, calls ShowDialog(this) and reads
 * them back only when the result is OK. Load shows the fields' values; the controls are written
 * back into the fields only when OK is pressed, so Cancel leaves the fields as they were.
 */
using System;
using System.Windows.Forms;

namespace GCEPS
{
	public partial class FormPreferences : System.Windows.Forms.Form
	{
		/// <summary>
		/// The folder polling period in milliseconds; the dialog shows it in whole seconds.
		/// </summary>
		public uint m_MonitorDuration;

		/// <summary>
		/// The folder the .prn files are written to.
		/// </summary>
		public string m_OutPutPrnPath;

		/// <summary>
		/// What happens to a source image after it was printed.
		/// </summary>
		public PostPrintedSourceImage m_DeletePrintedSrcImage;

		/// <summary>
		/// The description shown in the folder browser opened by Browse...
		/// </summary>
		private string m_FolderDialogTitle;

		public FormPreferences(string folderDialogTitle)
		{
			m_FolderDialogTitle = folderDialogTitle;
			InitializeComponent();
		}

		private void FormPreferences_Load(object sender, EventArgs e)
		{
			// Milliseconds to seconds, rounded and kept inside the control's range.
			decimal seconds = Math.Round(m_MonitorDuration / 1000m, MidpointRounding.AwayFromZero);
			seconds = Math.Max(NumericUpDownMonitorDuration.Minimum, Math.Min(NumericUpDownMonitorDuration.Maximum, seconds));
			NumericUpDownMonitorDuration.Value = seconds;

			TextBoxOutputPath.Text = m_OutPutPrnPath;

			switch (m_DeletePrintedSrcImage)
			{
				case PostPrintedSourceImage.POST_SOURCE_TRUSH:
					RadioButtonTrash.Checked = true;
					break;
				case PostPrintedSourceImage.POST_SOURCE_DELETE:
					RadioButtonDelete.Checked = true;
					break;
				case PostPrintedSourceImage.POST_SOURCE_OVERWRITE:
					RadioButtonOverwrite.Checked = true;
					break;
				case PostPrintedSourceImage.POST_SOURCE_AUTOAPPEND:
					RadioButtonAutoAppend.Checked = true;
					break;
			}
		}

		private void ButtonBrowse_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				dlg.Description = m_FolderDialogTitle;
				dlg.SelectedPath = TextBoxOutputPath.Text;
				if (DialogResult.OK == dlg.ShowDialog(this))
				{
					TextBoxOutputPath.Text = dlg.SelectedPath;
				}
			}
		}

		/// <summary>
		/// Writes the controls back into the public fields; the button's DialogResult closes the form.
		/// </summary>
		private void ButtonOK_Click(object sender, EventArgs e)
		{
			m_MonitorDuration = (uint)NumericUpDownMonitorDuration.Value * 1000;
			m_OutPutPrnPath = TextBoxOutputPath.Text;

			if (RadioButtonTrash.Checked)
			{
				m_DeletePrintedSrcImage = PostPrintedSourceImage.POST_SOURCE_TRUSH;
			}
			else if (RadioButtonDelete.Checked)
			{
				m_DeletePrintedSrcImage = PostPrintedSourceImage.POST_SOURCE_DELETE;
			}
			else if (RadioButtonOverwrite.Checked)
			{
				m_DeletePrintedSrcImage = PostPrintedSourceImage.POST_SOURCE_OVERWRITE;
			}
			else if (RadioButtonAutoAppend.Checked)
			{
				m_DeletePrintedSrcImage = PostPrintedSourceImage.POST_SOURCE_AUTOAPPEND;
			}
		}
	}
}
