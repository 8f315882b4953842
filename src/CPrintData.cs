/*
 * One queued print job, built by FormMain.MonitorHotFolder and updated in place by CThreadProc,
 * and one installed printer with its driver. CPrintData is a struct: CThreadProc reads an entry
 * by index, changes the copy and stores it back.
 */
namespace GCEPS
{
	public struct CPrintData
	{
		public string			HotFolderPath;
		public string			GcrFilePath;
		public string			ImageFileName;
		public string			ImageFilePath;
		public string			JobName;
		public string			PrinterName;
		public string			PrnFilePath;
		public uint				Copies;
		public int				UIIndex;
		public GCSDKErrorCode	ErrorCode;
		public AfterPrintMode	FilesStatus;
	}

	public class CPrintInfo
	{
		public string			PrinterName;
		public string			DriverName;
	}
}
