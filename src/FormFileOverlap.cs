/*
 * Asks whether an existing .prn file may be overwritten. CThreadProc.OutputToFile shows it with
 * ShowDialog() from the print worker thread, without an owner, after setting the file path and
 * the main window's bounds; the dialog centres itself on those bounds. OK overwrites, Cancel
 * declines.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GCEPS
{
	public partial class FormFileOverlap : System.Windows.Forms.Form
	{
		/// <summary>
		/// The .prn file that exists already; shown in the message.
		/// </summary>
		public string m_PrnFilePath;

		/// <summary>
		/// The main window's bounds; the dialog centres itself on them when it is loaded.
		/// </summary>
		public int m_Left;
		public int m_Top;
		public int m_Width;
		public int m_Height;

		public FormFileOverlap()
		{
			InitializeComponent();
		}

		private void FormFileOverlap_Load(object sender, EventArgs e)
		{
			TextBoxFilePath.Text = m_PrnFilePath;
			Location = new Point(m_Left + (m_Width - Width) / 2, m_Top + (m_Height - Height) / 2);
			ButtonOK.Select();
		}
	}
}
