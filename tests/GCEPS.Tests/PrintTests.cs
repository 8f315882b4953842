using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GCEPS.Tests
{
	public class PrintTests
	{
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
				Harness.Image(hot, "b.png");
				Harness.Image(hot, "a.png");

				h.PrintRun();

				Assert.Equal(new[] { "a.png", "b.png" }, shown);
				Assert.Empty(h.Messages);
				byte[] prn = File.ReadAllBytes(Spool("SC-F2000 Front", "a"));
				Assert.Contains("Copies: 2", System.Text.Encoding.ASCII.GetString(prn));
				Assert.Equal(Harness.Png.Concat(Harness.Png), prn.Skip(prn.Length - 2 * Harness.Png.Length));
				Assert.True(File.Exists(Path.Combine(h.Dir, "data", "Trash", "files", "b.png")));
				Assert.Equal(new[] { "a.gcr" }, Directory.GetFileSystemEntries(hot).Select(Path.GetFileName));
				Assert.Equal(new[] { "" }, h.Column(5));
			}
		}
	}
}
