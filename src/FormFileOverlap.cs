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
			CenterOnMainWindow();
			ButtonOK.Select();
		}

		private void CenterOnMainWindow()
		{
			if (m_Width <= 0 || m_Height <= 0)
			{
				return;
			}
			Rectangle area = Screen.FromRectangle(new Rectangle(m_Left, m_Top, m_Width, m_Height)).WorkingArea;
			int x = m_Left + (m_Width - Width) / 2;
			int y = m_Top + (m_Height - Height) / 2;
			x = Math.Max(area.Left, Math.Min(x, area.Right - Width));
			y = Math.Max(area.Top, Math.Min(y, area.Bottom - Height));
			StartPosition = FormStartPosition.Manual;
			Location = new Point(x, y);
		}
	}
}
