/*
 * Non-modal progress dialog shown while one job is printed. FormMain.BeginPrint creates it, gives
 * it the main window's bounds, shows it and calls BeginPrint; the worker's progress callback reaches
 * SetValue through Control.Invoke, and FormMain.EndPrint disposes it (possibly twice). Cancel only
 * sets a flag: SetValue answers false from then on and the worker ends the job itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GCEPS
{
	public partial class FormPrinting : System.Windows.Forms.Form
	{
		/// <summary>
		/// The main window's bounds; the dialog centres itself on them when it is loaded.
		/// </summary>
		public int m_Left;
		public int m_Top;
		public int m_Width;
		public int m_Height;

		/// <summary>
		/// Set once Cancel was pressed (or the user tried to close the dialog).
		/// </summary>
		private bool m_Canceled = false;

		public FormPrinting()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the name of the file being printed and resets the bar to 0 of in_total.
		/// </summary>
		public void BeginPrint(int in_total, string in_NowPrintingFileName)
		{
			LabelFileName.Text = in_NowPrintingFileName;
			ProgressBarPrint.Minimum = 0;
			ProgressBarPrint.Maximum = Math.Max(0, in_total);
			ProgressBarPrint.Value = 0;
		}

		/// <summary>
		/// Moves the bar (clamped to its range). Returns false once Cancel was pressed.
		/// </summary>
		public bool SetValue(int in_value)
		{
			ProgressBarPrint.Value = Math.Min(Math.Max(in_value, ProgressBarPrint.Minimum), ProgressBarPrint.Maximum);
			return !m_Canceled;
		}

		private void FormPrinting_Load(object sender, EventArgs e)
		{
			Location = new Point(m_Left + (m_Width - Width) / 2, m_Top + (m_Height - Height) / 2);
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			m_Canceled = true;
			ButtonCancel.Enabled = false;
		}

		/// <summary>
		/// The dialog is closed by FormMain.EndPrint only: closing it by hand counts as Cancel.
		/// </summary>
		private void FormPrinting_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				ButtonCancel_Click(sender, e);
			}
		}
	}
}
