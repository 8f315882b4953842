/*
 * The program's own wrapper over the printer maker's native SDK (GCSDK.dll). Each method calls one
 * exported function and turns its result into the types FormMain and CThreadProc use; the SDK
 * returns a GCSDKErrorCode value from every call.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace GCEPS
{
	public class CGCSDKWrapper
	{
		private const string GCSDK_DLL = "GCSDK.dll";

		/// <summary>
		/// Buffer size for one printer name read from the SDK.
		/// </summary>
		private const int PRINTER_NAME_LENGTH = 256;

		/// <summary>
		/// Called by the SDK while it prints: 0 at the start, then each step up to total. Returning
		/// false asks the SDK to stop, and DoPrint then returns GCSDK_USER_CANCELED.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate bool callbackProgressdelegate(IntPtr refCon, int progress, int total);

		/// <summary>
		/// An empty prnFilePath prints to printerName; otherwise the output is written to that
		/// file and printerName is the driver the .gcr must suit.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		public struct GCEPSPrintParam
		{
			public string						prnFilePath;
			public string						jobName;
			public uint							copies;
			public string						printerName;
			public string						imageFilePath;
			public string						gcrFilePath;
			public IntPtr						refCon;
			public callbackProgressdelegate		callbackFnc;
		}

		[DllImport(GCSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
		private static extern short GCSDK_Initialize();

		[DllImport(GCSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
		private static extern int GCSDK_GetPrinterCount();

		[DllImport(GCSDK_DLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern short GCSDK_GetPrinterName(int index, StringBuilder printerName, int size);

		[DllImport(GCSDK_DLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern short GCSDK_IsAvailableGCRDevice(string gcrFilePath, string driverName, out int available);

		[DllImport(GCSDK_DLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern short GCSDK_GetPrinterStatus(string printerName, out int status);

		[DllImport(GCSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
		private static extern short GCSDK_DoPrint(ref GCEPSPrintParam param);

		public bool Initialize()
		{
			return GCSDKErrorCode.GCSDK_NO_ERR == (GCSDKErrorCode)GCSDK_Initialize();
		}

		/// <summary>
		/// GarmentCreator is installed when its local store exists; CThreadProc copies every image
		/// there before printing it.
		/// </summary>
		public bool GetExistsGarmentCreator()
		{
			string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			return Directory.Exists(Path.Combine(Path.Combine(appData, "GarmentCreator"), "Local Store"));
		}

		public int GetPrinterCount()
		{
			return GCSDK_GetPrinterCount();
		}

		/// <summary>
		/// The names of the printers the SDK can print to; a name it cannot read is left out.
		/// </summary>
		public ArrayList GetPrinterList()
		{
			ArrayList printerList = new ArrayList();
			int count = GCSDK_GetPrinterCount();
			for (int i = 0; i < count; i++)
			{
				StringBuilder printerName = new StringBuilder(PRINTER_NAME_LENGTH);
				if (GCSDKErrorCode.GCSDK_NO_ERR == (GCSDKErrorCode)GCSDK_GetPrinterName(i, printerName, printerName.Capacity))
				{
					printerList.Add(printerName.ToString());
				}
			}
			return printerList;
		}

		public GCSDKErrorCode IsAvailableGCRDevice(string in_gcrFilePath, string in_driverName, ref bool out_available)
		{
			int available;
			GCSDKErrorCode result = (GCSDKErrorCode)GCSDK_IsAvailableGCRDevice(in_gcrFilePath, in_driverName, out available);
			out_available = (0 != available);
			return result;
		}

		public GCSDKErrorCode GetPrinterStatus(string in_printerName, ref int out_status)
		{
			int status;
			GCSDKErrorCode result = (GCSDKErrorCode)GCSDK_GetPrinterStatus(in_printerName, out status);
			out_status = status;
			return result;
		}

		public GCSDKErrorCode DoPrint(GCEPSPrintParam in_param)
		{
			return (GCSDKErrorCode)GCSDK_DoPrint(ref in_param);
		}
	}
}
