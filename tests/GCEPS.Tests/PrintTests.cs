/*
 * Runs whole print runs through the harness. Images placed in a registered hot folder are picked
 * up by the main window's timer and printed, and each source is then moved as the preference says.
 * Each test writes Settings.ini and FolderSettings.dat before Start so the form loads them, then
 * creates images and calls PrintRun, which pumps messages until printing has begun and again until
 * it has ended. Output is read from the spool folder under the working folder, or from the
 * configured .prn folder for print-to-file entries. Progress and overwrite forms go through
 * OnForm, and message boxes through Messages.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GCEPS.Tests
{
	public class PrintTests
	{
		/// <summary>
		/// Builds a path relative to the working folder, so Spool("SC-F2000 Front", "a") gives
		/// spool/SC-F2000 Front/a.prn.
		/// </summary>
		private static string Spool(string printer, string job)
		{
			return Path.Combine("spool", printer, job + ".prn");
		}

		[Fact]
		public void ImagesPutIntoAWatchedFolderArePrintedInNameOrder()
		{
			using (Harness h = new Harness())
			{
				h.Settings(PostPrintedSourceImage.POST_SOURCE_TRUSH);
				string hot = h.Folder("HotA", "a.gcr");
				Harness.Rows(hot + ",SC-F2000 Front,2");
				List<string> shown = new List<string>();
				h.OnForm = f =>
				{
					if (!(f is FormPrinting)) return false;
					shown.Add(Harness.Get<Label>(f, "LabelFileName").Text);
					return true;
				};
				h.Start();
				// b.png is created before a.png, so the shown order a, b proves that jobs go by
				// name, not by creation time.
				Harness.Image(hot, "b.png");
				Harness.Image(hot, "a.png");

				h.PrintRun();

				Assert.Equal(new[] { "a.png", "b.png" }, shown);
				Assert.Empty(h.Messages);
				byte[] prn = File.ReadAllBytes(Spool("SC-F2000 Front", "a"));
				// Two copies: the spool file carries a Copies: 2 header and ends with the image
				// bytes twice, that is its last 2 × Png.Length bytes.
				Assert.Contains("Copies: 2", System.Text.Encoding.ASCII.GetString(prn));
				Assert.Equal(Harness.Png.Concat(Harness.Png), prn.Skip(prn.Length - 2 * Harness.Png.Length));
				// The harness points XDG_DATA_HOME at data under its folder, so trashed sources
				// land in data/Trash/files. The hot folder keeps only its .gcr file, and the
				// status cell is blank.
				Assert.True(File.Exists(Path.Combine(h.Dir, "data", "Trash", "files", "b.png")));
				Assert.Equal(new[] { "a.gcr" }, Directory.GetFileSystemEntries(hot).Select(Path.GetFileName));
				Assert.Equal(new[] { "" }, h.Column(5));
			}
		}

		[Fact]
		public void PrintToFileAsksBeforeOverwritingAnExistingPrnFile()
		{
			using (Harness h = new Harness())
			{
				string prn = h.Settings(PostPrintedSourceImage.POST_SOURCE_AUTOAPPEND);
				string hot = h.Folder("HotA", "a.gcr");
				// A print-to-file entry writes a .prn named after the image into the output folder
				// from Settings.ini.
				Harness.Rows(hot + ",Print to File (SC-F2000),1");
				// Overwrite prompts are answered OK, then Cancel. The first run finds no file
				// there and must not ask.
				Queue<DialogResult> overwrite = new Queue<DialogResult>(new[] { DialogResult.OK, DialogResult.Cancel });
				List<string> asked = new List<string>();
				h.OnForm = f =>
				{
					if (!(f is FormFileOverlap)) return false;
					asked.Add(((FormFileOverlap)f).m_PrnFilePath);
					Harness.Close(f, overwrite.Dequeue());
					return true;
				};
				h.Start();
				string target = Path.Combine(prn, "a.prn");

				Harness.Image(hot, "a.png");
				h.PrintRun();
				Assert.Empty(asked);
				Assert.Contains("Printer: MIVOLIX SC-F2000 Series Comm Driver", File.ReadAllText(target));
				// With auto-append the next archived a.png is renamed a_001.png, as the second run
				// shows.
				Assert.True(File.Exists(Path.Combine(hot, "Archive", "Completed Files", "a.png")));

				File.WriteAllText(target, "old");
				Harness.Image(hot, "a.png");
				h.PrintRun();
				// After OK the old content is replaced by fresh output that begins with its
				// header.
				Assert.StartsWith("GCSDK PRN", File.ReadAllText(target));
				Assert.True(File.Exists(Path.Combine(hot, "Archive", "Completed Files", "a_001.png")));

				File.WriteAllText(target, "old");
				Harness.Image(hot, "a.png");
				h.PrintRun();
				// After Cancel the existing .prn stays untouched and the source goes to Cancelled
				// Files instead.
				Assert.Equal("old", File.ReadAllText(target));
				Assert.True(File.Exists(Path.Combine(hot, "Archive", "Cancelled Files", "a.png")));
				// Backslashes are turned into slashes before comparing, since the path given to
				// the prompt may use either.
				Assert.Equal(new[] { target, target }, asked.Select(p => p.Replace('\\', '/')));
				Assert.Empty(h.Messages);
			}
		}

		[Fact]
		public void CancelStopsTheJobAndEveryLaterOne()
		{
			// Cancelled sources are archived even when printed ones would be deleted.
			foreach (PostPrintedSourceImage choice in new[] { PostPrintedSourceImage.POST_SOURCE_OVERWRITE, PostPrintedSourceImage.POST_SOURCE_DELETE })
			{
				using (Harness h = new Harness())
				{
					h.Settings(choice);
					string hot = h.Folder("HotA", "a.gcr");
					Harness.Rows(hot + ",SC-F2000 Front,1");
					// Every progress window that opens is cancelled at once. For either choice,
					// neither image reaches the spool and both end in Cancelled Files.
					h.OnForm = f =>
					{
						if (!(f is FormPrinting)) return false;
						Harness.Get<Button>(f, "ButtonCancel").PerformClick();
						return true;
					};
					h.Start();
					Harness.Image(hot, "a.png");
					Harness.Image(hot, "b.png");

					h.PrintRun();

					Assert.False(File.Exists(Spool("SC-F2000 Front", "a")));
					Assert.False(File.Exists(Spool("SC-F2000 Front", "b")));
					Assert.Equal(new[] { "a.png", "b.png" }, Directory.GetFiles(Path.Combine(hot, "Archive", "Cancelled Files")).Select(Path.GetFileName).OrderBy(n => n));
					Assert.Equal(new[] { "" }, h.Column(5));
				}
			}
		}

		[Fact]
		public void PrintErrorsShowTheirMessageOnceAndLeaveOrMoveTheSource()
		{
			// The extra entries share the first driver but carry other Status values; their
			// folders expect the offline and error-state messages.
			string printers = Harness.Printers +
				"[SC-F2000 Offline]\nDriver=MIVOLIX SC-F2000 Series Comm Driver\nStatus=-1\n" +
				"[SC-F2000 Jam]\nDriver=MIVOLIX SC-F2000 Series Comm Driver\nStatus=5\n";
			using (Harness h = new Harness(printers))
			{
				h.Settings(PostPrintedSourceImage.POST_SOURCE_TRUSH);
				string off = h.Folder("HotOff", "a.gcr"), jam = h.Folder("HotJam", "a.gcr"), bad = h.Folder("HotBad", "a.gcr"), tooLong = h.Folder("HotLong", "a.gcr");
				string mismatch = h.Folder("HotMis");
				// HotMis gets a .gcr naming the other driver while its row uses the first printer,
				// which gives the mismatch error.
				File.WriteAllText(Path.Combine(mismatch, "a.gcr"), "[GCR]\nPrinter=MIVOLIX SC-F2100 Series Comm Driver\n");
				Harness.Rows(off + ",SC-F2000 Offline,1", jam + ",SC-F2000 Jam,1", mismatch + ",SC-F2000 Front,1", bad + ",SC-F2000 Front,1", tooLong + ",SC-F2000 Front,1");
				h.Start();
				// The long name is 246 x's plus .png, 250 characters in all, and it is expected to
				// fail with the read/write error.
				string[] sources = { Harness.Image(off, "a.png"), Harness.Image(jam, "a.png"), Harness.Image(mismatch, "a.png"), Harness.Image(tooLong, new string('x', 246) + ".png") };
				// This file holds text under a .png name. It is the only source moved, into Error
				// Files; the others stay where they were.
				File.WriteAllText(Path.Combine(bad, "a.png"), "not an image");

				h.PrintRun();

				// Messages follow the row order of FolderSettings.dat, and each row's status cell
				// carries a tooltip that starts with the same text.
				string[] expected = {
					"The printer is offline.", "The printer is in an error state", "The .gcr file was not made for the selected printer.",
					"The image file is not supported.", "The file could not be read or written." };
				Assert.Equal(expected.Length, h.Messages.Count);
				for (int i = 0; i < expected.Length; i++)
				{
					Assert.StartsWith(expected[i], h.Messages[i]);
					Assert.StartsWith(expected[i], h.Grid[5, i].ToolTipText);
				}
				// The offline row shows its full text in the status cell, while the other failures
				// show Error.
				Assert.Equal(new[] { "The printer is offline. Check that the printer is on and connected.", "Error", "Error", "Error", "Error" }, h.Column(5));
				Assert.All(sources, source => Assert.True(File.Exists(source)));
				Assert.True(File.Exists(Path.Combine(bad, "Archive", "Error Files", "a.png")));
				// No spool folder exists, so no job got as far as printing.
				Assert.False(Directory.Exists("spool"));

				// A second run adds no message: sources left in place are not reported again.
				h.PrintRun();
				Assert.Equal(expected.Length, h.Messages.Count);
			}
		}

		[Fact]
		public void ThePrintedSourceGoesWhereThePreferenceSays()
		{
			foreach (PostPrintedSourceImage choice in new[] { PostPrintedSourceImage.POST_SOURCE_TRUSH, PostPrintedSourceImage.POST_SOURCE_DELETE,
				PostPrintedSourceImage.POST_SOURCE_OVERWRITE, PostPrintedSourceImage.POST_SOURCE_AUTOAPPEND })
			{
				using (Harness h = new Harness())
				{
					h.Settings(choice);
					string hot = h.Folder("HotA", "a.gcr");
					string completed = Path.Combine(hot, "Archive", "Completed Files");
					// A 3-byte a.png already sits in Completed Files, so each choice leaves a
					// result that can be told apart from the others.
					Directory.CreateDirectory(completed);
					File.WriteAllText(Path.Combine(completed, "a.png"), "old");
					Harness.Rows(hot + ",SC-F2000 Front,1");
					h.Start();
					Harness.Image(hot, "a.png");

					h.PrintRun();

					Assert.False(File.Exists(Path.Combine(hot, "a.png")));
					string trashed = Path.Combine(h.Dir, "data", "Trash", "files", "a.png");
					Assert.Equal(choice == PostPrintedSourceImage.POST_SOURCE_TRUSH, File.Exists(trashed));
					// Only overwrite replaces that file with the printed image of Png.Length
					// bytes; only auto-append adds a_001.png beside it.
					Assert.Equal(choice == PostPrintedSourceImage.POST_SOURCE_OVERWRITE ? Harness.Png.Length : 3, new FileInfo(Path.Combine(completed, "a.png")).Length);
					Assert.Equal(choice == PostPrintedSourceImage.POST_SOURCE_AUTOAPPEND, File.Exists(Path.Combine(completed, "a_001.png")));
				}
			}
		}
	}
}
