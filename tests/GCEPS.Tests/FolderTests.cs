/*
 * Drives the main window through the harness to check the hot-folder list. The tests cover adding
 * a folder by dialog, by direct call and by drag and drop, the rules that refuse a folder, removal
 * with a confirmation, the copies and printer cells, the preferences and about dialogs, and saving
 * on close. Each test builds a fresh Harness, creates folders under its temporary directory,
 * starts FormMain and reads the grid back through Harness.Column. Dialogs are answered on the
 * harness timer: each message box is recorded into Messages and closed with the next queued
 * answer, or OK when the queue is empty, while OnForm handles other forms and returns true once it
 * has taken one.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace GCEPS.Tests
{
	public class FolderTests
	{
		[Fact]
		public void AddTakesTheFolderChosenInTheFolderDialog()
		{
			using (Harness h = new Harness())
			{
				string hot = h.Folder("HotA", "a.gcr", "notes.txt");
				h.OnForm = f =>
				{
					// The folder dialog is found through a non-public owner field on whichever
					// form opens. A form without that field, or whose value is not a
					// FolderBrowserDialog, returns false, so the harness tries it again on its
					// next tick.
					FieldInfo owner = f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
					FolderBrowserDialog dialog = owner == null ? null : owner.GetValue(f) as FolderBrowserDialog;
					if (dialog == null) return false;
					dialog.SelectedPath = hot;
					// Clicking the dialog's own OK button closes it with the path set above, as a
					// user's choice would.
					Harness.Get<Button>(dialog, "okButton").PerformClick();
					return true;
				};
				FormMain main = h.Start();

				Harness.Get<Button>(main, "ButtonAdd").PerformClick();

				Assert.Empty(h.Messages);
				// Column 0 holds the folder name, 1 the full path, 2 the printer and 3 the copies.
				Assert.Equal(new[] { "HotA" }, h.Column(0));
				Assert.Equal(new[] { hot }, h.Column(1));
				Assert.Equal(new[] { "SC-F2000 Front" }, h.Column(2));
				Assert.Equal(new[] { "1" }, h.Column(3));
				// Remove starts disabled with an empty list and becomes usable once a row exists.
				Assert.True(Harness.Get<Button>(main, "ButtonRemove").Enabled);
			}
		}

		[Fact]
		public void AddRefusesFoldersThatBreakTheRules()
		{
			using (Harness h = new Harness())
			{
				FormMain main = h.Start();
				// Each refused call raises one message box, and the boxes are recorded in call
				// order; the expected texts below follow that order.
				main.AddFolderList(h.Folder("NoGcr", "notes.txt"));
				main.AddFolderList(h.Folder("TwoGcr", "a.gcr", "b.GCR"));
				// Extensions are compared without regard to case: b.GCR counts as a second .gcr
				// file, and b.PNG counts as an image.
				main.AddFolderList(h.Folder("WithImage", "a.gcr", "b.PNG"));
				main.AddFolderList(h.Folder("Hot01", "a.gcr"));
				// A folder is refused by its name alone: this second Hot01 lives under other but
				// clashes with the one registered just before.
				main.AddFolderList(h.Folder(Path.Combine("other", "Hot01"), "a.gcr"));
				Assert.Equal(new[] { "Hot01" }, h.Column(0));
				// Hot02 to Hot30 bring the list to 30 rows, the limit. After the 30th add the Add
				// button is disabled, and a 31st call returns false with a message.
				for (int i = 2; i <= 30; i++)
				{
					Assert.True(main.AddFolderList(h.Folder("Hot" + i.ToString("00"), "a.gcr")));
				}
				Assert.False(Harness.Get<Button>(main, "ButtonAdd").Enabled);
				Assert.False(main.AddFolderList(h.Folder("Hot31", "a.gcr")));

				Assert.Equal(30, h.Grid.RowCount);
				string[] expected = { "The folder holds no .gcr file.", "The folder holds more than one .gcr file.",
					"The folder already holds image files.", "A folder with the same name is already registered.",
					"No more hot folders can be added." };
				// Five refusals give exactly five messages. StartsWith is used because each
				// message may go on past the checked text.
				Assert.Equal(expected.Length, h.Messages.Count);
				for (int i = 0; i < expected.Length; i++)
				{
					Assert.StartsWith(expected[i], h.Messages[i]);
				}
			}
		}

		[Fact]
		public void DroppedFoldersAreAddedAndPlainFilesSkipped()
		{
			using (Harness h = new Harness())
			{
				string hot = h.Folder("HotA", "a.gcr");
				// This is a plain file inside a folder that would itself qualify, so only the drop
				// handling can be what skips it.
				string file = Path.Combine(h.Folder("Files", "a.gcr"), "a.gcr");
				h.Start();
				DataObject data = new DataObject(DataFormats.FileDrop, new[] { file, hot });

				// OnDragDrop is called by reflection, which walks up the grid's base types. The
				// drop lists the file first and the folder second, and only the folder becomes a
				// row, with no message.
				Harness.Call(h.Grid, "OnDragDrop", new DragEventArgs(data, 0, 10, 10, DragDropEffects.Copy, DragDropEffects.Copy));

				Assert.Equal(new[] { hot }, h.Column(1));
				Assert.Empty(h.Messages);
			}
		}

		[Fact]
		public void RemoveAsksFirst()
		{
			using (Harness h = new Harness())
			{
				FormMain main = h.Start();
				main.AddFolderList(h.Folder("HotA", "a.gcr"));
				Button remove = Harness.Get<Button>(main, "ButtonRemove");
				// A cell of the only row is made current before Remove is pressed.
				h.Grid.CurrentCell = h.Grid[0, 0];
				// The first confirmation is answered Cancel and keeps the row. The second finds
				// the queue empty, gets OK and removes it.
				h.Answers.Enqueue(DialogResult.Cancel);

				remove.PerformClick();
				Assert.Equal(new[] { "HotA" }, h.Column(0));

				remove.PerformClick();
				Assert.Empty(h.Column(0));
				Assert.False(remove.Enabled);
				// Both clicks asked the same question, so two matching messages were recorded.
				Assert.Equal(2, h.Messages.Count(m => m.StartsWith("Remove the selected folder from the list?")));
			}
		}

		[Fact]
		public void CopiesBelowOneBecomeOneAndThePrinterComboDrawsItsSeparator()
		{
			using (Harness h = new Harness())
			{
				FormMain main = h.Start();
				main.AddFolderList(h.Folder("HotA", "a.gcr"));
				// Zero and a database null are each written into row 0's copies cell, which is
				// made current again on each pass, and both read back as 1.
				foreach (object copies in new object[] { 0, DBNull.Value })
				{
					h.Grid.CurrentCell = h.Grid[3, 0];
					h.Grid.CurrentCell.Value = copies;
					Assert.Equal("1", h.Column(3)[0]);
				}

				h.Grid.CurrentCell = h.Grid[2, 0];
				// Starting an edit on the printer cell creates the combo editing control, which
				// must be a drop-down list drawn by the form's own handler.
				h.Grid.BeginEdit(false);
				ComboBox combo = (ComboBox)h.Grid.EditingControl;
				Assert.Equal(DrawMode.OwnerDrawFixed, combo.DrawMode);
				Assert.Equal(ComboBoxStyle.DropDownList, combo.DropDownStyle);
				using (Bitmap bitmap = new Bitmap(100, 60))
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.Clear(Color.White);
					// With items 15 pixels high and separator index 2, the line falls at y = 2 ×
					// 15 = 30, so that pixel is silver while y = 45 stays white.
					Harness.Call(main, "ComboBox_DrawItem", combo, new DrawItemEventArgs(graphics, combo.Font, new Rectangle(0, 0, 100, 15), 0, DrawItemState.None));
					// Two printers: the line lies two items down, above the print-to-file entries.
					Assert.Equal(Color.Silver.ToArgb(), bitmap.GetPixel(50, 30).ToArgb());
					Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(50, 45).ToArgb());
				}
			}
		}

		[Fact]
		public void PreferencesKeepTheValuesOnOkAndDropThemOnCancel()
		{
			using (Harness h = new Harness())
			{
				// Settings.ini is written with the delete choice and a 4000 ms period, which the
				// dialog shows as 4 seconds.
				string prn = h.Settings(PostPrintedSourceImage.POST_SOURCE_DELETE, 4000);
				string shown = null;
				DialogResult answer = DialogResult.OK;
				h.OnForm = f =>
				{
					if (!(f is FormPreferences)) return false;
					NumericUpDown seconds = Harness.Get<NumericUpDown>(f, "NumericUpDownMonitorDuration");
					// shown captures what the dialog displayed before any change: the seconds, the
					// output path and whether Delete is checked.
					shown = seconds.Value + " " + Harness.Get<TextBox>(f, "TextBoxOutputPath").Text + " " + Harness.Get<RadioButton>(f, "RadioButtonDelete").Checked;
					seconds.Value = 7;
					Harness.Get<RadioButton>(f, "RadioButtonAutoAppend").Checked = true;
					// answer is read each time the dialog opens, so changing it between the two
					// clicks makes the second opening press Cancel.
					Harness.Get<Button>(f, answer == DialogResult.OK ? "ButtonOK" : "ButtonCancel").PerformClick();
					return true;
				};
				FormMain main = h.Start();
				ToolStripMenuItem preferences = Harness.Get<ToolStripMenuItem>(main, "MenuStripFilePreferences");

				preferences.PerformClick();
				Assert.Equal("4 " + prn + " True", shown);
				// Seven seconds on OK is stored as 7000 ms, and the auto-append choice is stored
				// as its uint value.
				Assert.Equal(7000u, main.m_MonitorDuration);
				Assert.Equal((uint)PostPrintedSourceImage.POST_SOURCE_AUTOAPPEND, main.m_DeletePrintedSrcImage);

				// The field is reset so the Cancel pass can show that the dialog's edits are
				// dropped and 2000 ms stays.
				main.m_MonitorDuration = 2000;
				answer = DialogResult.Cancel;
				preferences.PerformClick();
				Assert.Equal(2000u, main.m_MonitorDuration);
				Assert.Equal(prn, main.m_OutPutPrnPath);
			}
		}

		[Fact]
		public void AboutShowsTheVersionAndHelpPointsAtTheManual()
		{
			using (Harness h = new Harness())
			{
				string about = null;
				h.OnForm = f =>
				{
					if (!(f is FormVersion)) return false;
					// The about text is every top-level control's Text joined with spaces, so the
					// name and version may sit in any label.
					about = string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text));
					Harness.Close(f, DialogResult.OK);
					return true;
				};
				FormMain main = h.Start();
				Harness.Get<ToolStripMenuItem>(main, "MenuStripHelpAbout").PerformClick();
				Assert.Contains("GCEPS", about);
				Assert.Contains(typeof(FormMain).Assembly.GetName().Version.ToString(), about);

				// sHelpFile is relative, so it resolves against the harness's working folder,
				// where the harness copied the manual.
				string help = Harness.Get<string>(main, "sHelpFile");
				Assert.Equal(@".\EN\CMP0125_00_EN.pdf", help);
				Assert.True(File.Exists(help));

				CultureInfo culture = Thread.CurrentThread.CurrentCulture;
				try
				{
					// The path does not follow the current culture. The culture is restored in
					// finally so later tests run under the original one.
					Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
					using (FormMain french = new FormMain())
					{
						Assert.Equal(@".\EN\CMP0125_00_EN.pdf", Harness.Get<string>(french, "sHelpFile"));
					}
				}
				finally
				{
					Thread.CurrentThread.CurrentCulture = culture;
				}
			}
		}

		[Fact]
		public void ClosingSavesTheFoldersAndPreferencesUnlessPrinting()
		{
			using (Harness h = new Harness())
			{
				FormMain main = h.Start();
				main.AddFolderList(h.Folder("HotA", "a.gcr"));
				main.AddFolderList(h.Folder("HotB", "a.gcr"));
				DataTable table = (DataTable)h.Grid.DataSource;
				// COL3 and COL4 are the table columns behind the grid's printer and copies
				// columns, as the reload below shows.
				table.Rows[1]["COL3"] = "Print to File (SC-F2100)";
				table.Rows[1]["COL4"] = 3;
				main.m_MonitorDuration = 5000;
				main.m_OutPutPrnPath = h.Dir;
				main.m_DeletePrintedSrcImage = (uint)PostPrintedSourceImage.POST_SOURCE_OVERWRITE;

				// While printing, closing is refused with a message: the form stays alive and no
				// Settings.ini is written.
				main.m_printingState = true;
				main.Close();
				Assert.False(main.IsDisposed);
				Assert.StartsWith("The application cannot be closed while printing.", h.Messages.Single());
				Assert.False(File.Exists("Settings.ini"));

				main.m_printingState = false;
				// With printing off, Close saves and disposes the form.
				main.Close();
				Assert.True(main.IsDisposed);

				// A new form in the same folder reads back both rows, the 5000 ms period as the
				// timer interval, the output folder and the source-image choice.
				main = h.Start();
				Assert.Equal(new[] { "HotA", "HotB" }, h.Column(0));
				Assert.Equal(new[] { "SC-F2000 Front", "Print to File (SC-F2100)" }, h.Column(2));
				Assert.Equal(new[] { "1", "3" }, h.Column(3));
				Assert.Equal(5000, Harness.Get<System.Windows.Forms.Timer>(main, "Timer3Sec").Interval);
				Assert.Equal(h.Dir, main.m_OutPutPrnPath);
				Assert.Equal((uint)PostPrintedSourceImage.POST_SOURCE_OVERWRITE, main.m_DeletePrintedSrcImage);
				// Still one message: the restart raised nothing beyond the earlier printing
				// refusal.
				Assert.Single(h.Messages);
				main.Dispose();

				// A saved output folder that no longer exists falls back to the desktop.
				File.WriteAllText("Settings.ini", "[Output]\nOutPrnPath=" + Path.Combine(h.Dir, "gone") + "\n");
				Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), h.Start().m_OutPutPrnPath);
			}
		}
	}
}
