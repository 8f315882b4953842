/*
 * Stand-in for WMI (System.Management), which Mono does not implement: only the members the
 * program calls. "Select * from Win32_Printer" lists the printers installed on this machine,
 * which the stand-ins read from printers.ini in the working directory (one section a printer).
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
	public class ManagementObjectSearcher : IDisposable
	{
		private const string PRINTERS_INI = "printers.ini";
		/// <summary>
		/// The program's only query is "Select * from Win32_Printer".
		/// </summary>
		public ManagementObjectSearcher(string queryString)
		{
		}

		public ManagementObjectCollection Get()
		{
			List<ManagementObject> printers = new List<ManagementObject>();
			if (File.Exists(PRINTERS_INI))
			{
				foreach (string line in File.ReadAllLines(PRINTERS_INI))
				{
					string text = line.Trim();
					if (text.StartsWith("[") && text.EndsWith("]"))
					{
						printers.Add(new ManagementObject(text.Substring(1, text.Length - 2).Trim()));
					}
				}
			}
			return new ManagementObjectCollection(printers);
		}

		public void Dispose()
		{
		}
	}

	public class ManagementObjectCollection : IEnumerable, IDisposable
	{
		private readonly List<ManagementObject> m_objects;

		internal ManagementObjectCollection(List<ManagementObject> objects)
		{
			m_objects = objects;
		}

		public IEnumerator GetEnumerator()
		{
			return m_objects.GetEnumerator();
		}

		public void Dispose()
		{
		}
	}

	public class ManagementObject : IDisposable
	{
		private readonly string m_name;

		internal ManagementObject(string name)
		{
			m_name = name;
		}

		public object this[string propertyName]
		{
			get
			{
				if (propertyName != "Name")
				{
					throw new NotSupportedException(propertyName);
				}
				return m_name;
			}
		}

		public void Dispose()
		{
		}
	}
}
