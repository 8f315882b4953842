/*
 * Checks what the main window does on start. With the harness defaults it builds the grid columns
 * and a printer list from printers.ini and starts its timer. When the setup is wrong it shows one
 * message and disposes itself.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GCEPS.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWindowLoadsThePrintersOfPrintersIni()
		{
			using (Harness h = new Harness())
			{
				FormMain main = h.Start();

				Assert.True(main.Visible);
				Assert.Empty(h.Messages);
				Assert.Equal(new[] { "Folder Name", "Folder Path", "Printer", "Copies", "StatusID", "Status" },
					h.Grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
				DataGridViewComboBoxColumn printers = (DataGridViewComboBoxColumn)h.Grid.Columns[2];
				// The third printers.ini entry, which has a different driver, is not listed. One
				// print-to-file entry per kept driver follows the printers, so the separator index
				// is 2.
				Assert.Equal(new object[] { "SC-F2000 Front", "SC-F2100 Back", "Print to File (SC-F2000)", "Print to File (SC-F2100)" },
					printers.Items.Cast<object>());
				Assert.Equal(2, main.m_ComboBoxSeparator);
				Assert.True(Harness.Get<Timer>(main, "Timer3Sec").Enabled);
				Assert.False(Harness.Get<Button>(main, "ButtonRemove").Enabled);
			}
		}

		[Fact]
		public void StartErrorsShowTheirMessageAndCloseTheWindow()
		{
			// Without the config folder that the harness otherwise creates, start fails with the
			// not-installed message.
			using (Harness h = new Harness(garmentCreator: false))
			{
				Assert.True(h.Start().IsDisposed);
				Assert.StartsWith("Garment Creator is not installed.", h.Messages[0]);
			}
			// The only entry has an unrelated driver, so no usable printer remains.
			using (Harness h = new Harness("[Office Laser]\nDriver=Generic PCL Laser Driver\n"))
			{
				Assert.True(h.Start().IsDisposed);
				Assert.StartsWith("No printer that this application can use", h.Messages[0]);
			}
			// The installed list also takes a driver that only starts with a known driver name,
			// which the SDK does not list.
			using (Harness h = new Harness(Harness.Printers + "[SC-F2000 New]\nDriver=MIVOLIX SC-F2000 Series Comm Driver v2\n"))
			{
				Assert.True(h.Start().IsDisposed);
				Assert.StartsWith("The printer list could not be read correctly.", h.Messages[0]);
			}
		}
	}
}
