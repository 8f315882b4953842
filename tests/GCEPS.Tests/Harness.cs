// Test helper: runs FormMain in a fresh working folder with its own printers.ini and
// GarmentCreator folder, and answers the modal dialogs the program opens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GCEPS.Tests
{
	public sealed class Harness : IDisposable
	{
		public const string Printers =
			"[SC-F2000 Front]\nDriver=MIVOLIX SC-F2000 Series Comm Driver\nStatus=4\n" +
			"[SC-F2100 Back]\nDriver=MIVOLIX SC-F2100 Series Comm Driver\nStatus=4\n" +
			"[Office Laser]\nDriver=Generic PCL Laser Driver\nStatus=4\n";

		public readonly string Dir;
		public readonly List<string> Messages = new List<string>();
		/// <summary>Answers for OK/Cancel message boxes, in order; OK when empty.</summary>
		public readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
		/// <summary>Handles any other dialog; returns true once it has dealt with the form.</summary>
		public Func<Form, bool> OnForm;
		public FormMain Main;

		private readonly string m_oldDir = Environment.CurrentDirectory;
		private readonly HashSet<Form> m_handled = new HashSet<Form>();
		private readonly Timer m_timer = new Timer { Interval = 50 };

		public Harness(string printers = Printers, bool garmentCreator = true)
		{
			Dir = Path.Combine(Path.GetTempPath(), "gceps-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Dir);
			File.WriteAllText(Path.Combine(Dir, "printers.ini"), printers);
			string bin = AppDomain.CurrentDomain.BaseDirectory;
			Directory.CreateDirectory(Path.Combine(Dir, "EN"));
			File.Copy(Path.Combine(bin, "EN", "CMP0125_00_EN.pdf"), Path.Combine(Dir, "EN", "CMP0125_00_EN.pdf"));
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Dir, "config"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Dir, "data"));
			if (garmentCreator)
			{
				Directory.CreateDirectory(Path.Combine(Dir, "config", "GarmentCreator", "Local Store"));
			}
			Environment.CurrentDirectory = Dir;
			m_timer.Tick += (s, e) => AnswerDialogs();
			m_timer.Start();
		}

		/// <summary>Creates and shows the main window as Program.Main does; Load runs here.</summary>
		public FormMain Start()
		{
			Main = new FormMain();
			Main.Show();
			Application.DoEvents();
			return Main;
		}

		public string Folder(string name, params string[] files)
		{
			string path = Path.Combine(Dir, name);
			Directory.CreateDirectory(path);
			foreach (string file in files)
			{
				File.WriteAllText(Path.Combine(path, file), file.EndsWith(".gcr") ? "[GCR]\nPrinter=MIVOLIX SC-F2000 Series Comm Driver\n" : "x");
			}
			return path;
		}

		public static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3 };

		/// <summary>Puts a PNG image into the folder and returns its path.</summary>
		public static string Image(string folder, string name)
		{
			string path = Path.Combine(folder, name);
			File.WriteAllBytes(path, Png);
			return path;
		}

		/// <summary>Settings.ini with a short polling period, the .prn folder and the source-image choice.</summary>
		public string Settings(PostPrintedSourceImage source, int monitorMs = 200)
		{
			string prn = Path.Combine(Dir, "prn");
			Directory.CreateDirectory(prn);
			File.WriteAllText("Settings.ini", string.Format("[Monitor]\nMonitorDuration={0}\n[Output]\nOutPrnPath={1}\n[SourceImage]\nDeleteSource={2}\n", monitorMs, prn, (int)source));
			return prn;
		}

		/// <summary>Writes FolderSettings.dat with one row per folder as "path,printer,copies".</summary>
		public static void Rows(params string[] rows)
		{
			File.WriteAllText("FolderSettings.dat", string.Join("\r\n", rows.Select(r => r + ",0,")) + "\r\n");
		}

		/// <summary>Lets the timer pick up the images and waits until the print run has ended.</summary>
		public void PrintRun()
		{
			Pump(() => Main.m_printingState);
			Pump(() => !Main.m_printingState);
		}

		public static T Get<T>(object obj, string name)
		{
			return (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj);
		}

		public static object Call(object obj, string name, params object[] args)
		{
			for (Type type = obj.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (method != null)
				{
					return method.Invoke(obj, args);
				}
			}
			throw new MissingMethodException(name);
		}

		public DataGridView Grid { get { return Get<DataGridView>(Main, "DataGridViewFolder"); } }

		public string[] Column(int index)
		{
			return Grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[index].Value)).ToArray();
		}

		/// <summary>Runs the message loop until the condition holds, failing after the timeout.</summary>
		public void Pump(Func<bool> until, int timeoutMs = 20000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
			while (!until())
			{
				Assert.True(DateTime.Now < end, "timed out");
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		private void AnswerDialogs()
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
			{
				if (form == Main || !form.Visible || m_handled.Contains(form))
				{
					continue;
				}
				FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
				if (text != null)
				{
					m_handled.Add(form);
					Messages.Add((string)text.GetValue(form));
					DialogResult answer = Answers.Count > 0 ? Answers.Dequeue() : DialogResult.OK;
					Close(form, answer);
				}
				else if (OnForm != null && OnForm(form))
				{
					m_handled.Add(form);
				}
			}
		}

		public static void Close(Form form, DialogResult answer)
		{
			MethodInvoker close = () => form.DialogResult = answer;
			if (form.InvokeRequired)
			{
				form.BeginInvoke(close);
			}
			else
			{
				close();
			}
		}

		public void Dispose()
		{
			m_timer.Dispose();
			if (Main != null && !Main.IsDisposed)
			{
				Get<Timer>(Main, "Timer3Sec").Stop();
				Main.Dispose();
			}
			Environment.CurrentDirectory = m_oldDir;
			try { Directory.Delete(Dir, true); } catch (IOException) { }
		}
	}
}
