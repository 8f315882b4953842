/*
 * The Win32 SHFileOperation parameter block (Unicode layout) and the flag values CThreadProc
 * passes to it to send a printed source image to the Recycle Bin.
 */
using System;
using System.Runtime.InteropServices;

namespace GCEPS
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct SHFILEOPSTRUCT
	{
		public IntPtr			hwnd;
		public FileFuncFlags	wFunc;
		public string			pFrom;
		public string			pTo;
		public FILEOP_FLAGS		fFlags;
		[MarshalAs(UnmanagedType.Bool)]
		public bool				fAnyOperationsAborted;
		public IntPtr			hNameMappings;
		public string			lpszProgressTitle;
	}

	public enum FileFuncFlags : uint
	{
		FO_DELETE				= 0x0003,
	}

	[Flags]
	public enum FILEOP_FLAGS : ushort
	{
		FOF_SILENT				= 0x0004,
		FOF_NOCONFIRMATION		= 0x0010,
		FOF_ALLOWUNDO			= 0x0040,
	}
}
