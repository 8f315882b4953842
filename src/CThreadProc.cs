/*
 * Runs a batch of queued print jobs on a worker thread and reports to the main window through
 * delegates passed to Control.Invoke, which blocks the worker until each handler returns. For each
 * CPrintData entry it checks path lengths, whether the job's colour-setting file suits the printer
 * driver, and whether the image is still locked. It then either checks the printer's status or
 * asks whether an existing print file may be overwritten, copies the image to a temporary file and
 * calls the SDK wrapper's DoPrint. Afterwards it updates the entry's status and error code and
 * moves, recycles or deletes the source image. Every event needs a subscriber before
 * ThreadProcPrint starts, because the delegate fields are handed straight to Invoke.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

namespace GCEPS
{
	public class CThreadProc
	{
		public delegate void MyEventHandlerBeginPrint(int in_total, string in_NowPrintingFileName);

		public delegate void MyEventHandlerEndPrint();

		public delegate void MyEventHandlerDisplayMessage(GCSDKErrorCode in_printResult, string in_HotFolderPath, string in_PrinterName, string in_ImageFileName);

		/// <summary>
		/// An image or colour-setting file path this long or longer is rejected before any printing
		/// is attempted.
		/// </summary>
		private const int MAX_FULLPATH = 260;

		/// <summary>
		/// Limit on the length of the image's directory part, checked only when both full paths
		/// pass MAX_FULLPATH.
		/// </summary>
		private const int MAX_PATH = 243;

		/// <summary>
		/// The handler's return value becomes CallbackProgress's result, so returning false from
		/// the UI side ends the progress display for the current job.
		/// </summary>
		public delegate bool MyEventHandlerSetValue(int percent);

		/// <summary>
		/// Used as the default driver name for the combination check, and as the printer name sent
		/// to the SDK when a job targets m_sPRNSCF2000.
		/// </summary>
		public const string PRINTERSCF2000 = "MIVOLIX SC-F2000 Series Comm Driver";

		public const string PRINTERSCF2100 = "MIVOLIX SC-F2100 Series Comm Driver";

		/// <summary>
		/// A job whose PrinterName equals one of these two names is written to a print file instead
		/// of being sent to a physical printer.
		/// </summary>
		public string m_sPRNSCF2000;

		public string m_sPRNSCF2100;

		public delegate void MyEventHandlerEndThreadProc();

		/// <summary>
		/// All event handlers run on this control's thread; Invoke makes the worker wait for each
		/// one.
		/// </summary>
		public Control m_FormMainControl;

		/// <summary>
		/// Shared with the caller; entries are read by index, changed, and stored back at the same
		/// index, and later loop passes read those stored statuses.
		/// </summary>
		public List<CPrintData> m_printDataList;

		/// <summary>
		/// Searched by printer name to find the driver name for the combination check; if several
		/// entries match, the last one wins.
		/// </summary>
		public List<CPrintInfo> m_InstallListInfoRet;

		/// <summary>
		/// Set just before DoPrint so BeginPrint, called from the progress callback, can pass the
		/// current file name to the UI.
		/// </summary>
		private string m_NowPrintingFileName;

		private string m_OutPutPrnPath;

		/// <summary>
		/// Chooses what happens to a source image after success or cancel: recycle, permanent
		/// delete, or a move into the archive that either overwrites or renames on a name clash.
		/// </summary>
		public PostPrintedSourceImage m_DeletePrintedSrcImage;

		/// <summary>
		/// Captured in the constructor and later used as the owner window for the shell recycle
		/// operation.
		/// </summary>
		public IntPtr m_Handle;

		/// <summary>
		/// Together with m_Top, m_Width and m_Height, positions the overwrite dialog shown by
		/// OutputToFile.
		/// </summary>
		public int m_Left;

		public int m_Top;

		public int m_Width;

		public int m_Height;

		/// <summary>
		/// Matches the three-digit counter that NamedUniqueFilePath appends after an underscore.
		/// </summary>
		private const int PRINTED_SOURCE_ADD_ID_LENGTH = 3;

		/// <summary>
		/// Used only by DeletePrintCompletedFile to send a file to the Recycle Bin.
		/// </summary>
		[DllImport("shell32.dll", CharSet=CharSet.Unicode)]
		internal static extern int SHFileOperation([In] ref  SHFILEOPSTRUCT lpFileOp);

		public event CThreadProc.MyEventHandlerBeginPrint myEventBeginPrint;

		/// <summary>
		/// Raised for each progress step; subscribers return false to stop showing progress for the
		/// running job.
		/// </summary>
		public event CThreadProc.MyEventHandlerSetValue myEventSet;

		public event CThreadProc.MyEventHandlerEndPrint myEventEndPrint;

		public event CThreadProc.MyEventHandlerDisplayMessage myEventDisplayMessage;

		public event CThreadProc.MyEventHandlerEndThreadProc myEventEndThreadProc;

		/// <summary>
		/// Temporary copy of the current image; cleared at the start of every job and deleted after
		/// a successful print.
		/// </summary>
		public string m_strImageTmpPath = string.Empty;

		/// <summary>
		/// Temporary print file for file-output jobs; after success it is copied to the job's
		/// PrnFilePath and deleted.
		/// </summary>
		public string m_strPrnTmpPath = string.Empty;

		/// <summary>
		/// The uint flag is cast directly to PostPrintedSourceImage, so its value must match one of
		/// that enum's members.
		/// </summary>
		public CThreadProc(Control mainThreadForm, List<CPrintData> in_printDataList, List<CPrintInfo> in_InstallListInfoRet, string in_OutPutPrnPath, uint in_DeletePrintedSrcImage, string in_sPRNSCF2000, string in_sPRNSCF2100, int Left, int Top, int Width, int Height)
		{
			this.m_FormMainControl = mainThreadForm;
			this.m_printDataList = in_printDataList;
			this.m_InstallListInfoRet = in_InstallListInfoRet;
			this.m_OutPutPrnPath = in_OutPutPrnPath;
			this.m_DeletePrintedSrcImage = (PostPrintedSourceImage)in_DeletePrintedSrcImage;
			this.m_Handle = mainThreadForm.Handle;
			this.m_sPRNSCF2000 = in_sPRNSCF2000;
			this.m_sPRNSCF2100 = in_sPRNSCF2100;
			this.m_Left = Left;
			this.m_Top = Top;
			this.m_Width = Width;
			this.m_Height = Height;
		}

		/// <summary>
		/// Progress callback handed to the SDK. A progress of zero or less opens the progress
		/// display with the total. A value at or past the total pushes a final value, closes the
		/// display and returns true. Anything in between returns whatever the SetValue handler
		/// returns and closes the display on false. Example with total 100: 0 begins, 40 sets 40,
		/// 100 sets 100 and ends. The raw progress count is passed on, not a percentage.
		/// </summary>
		public bool CallbackProgress(IntPtr in_refCon, int in_progress, int in_total)
		{
			bool result = true;
			if (in_progress <= 0)
			{
				this.BeginPrint(in_total);
			}
			else if (in_progress >= in_total)
			{
				this.SetValue(in_progress);
				this.EndPrint();
			}
			else
			{
				result = this.SetValue(in_progress);
				if (!result)
				{
					this.EndPrint();
				}
			}
			return result;
		}

		private void BeginPrint(int in_total)
		{
			object[] args = new object[]
			{
				in_total,
				this.m_NowPrintingFileName
			};
			// Uses m_NowPrintingFileName, which ThreadProcPrint sets before calling DoPrint.
			this.m_FormMainControl.Invoke(this.myEventBeginPrint, args);
		}

		private bool SetValue(int percent)
		{
			object[] args = new object[]
			{
				percent
			};
			// The handler's bool result is unboxed and returned to CallbackProgress.
			return (bool)this.m_FormMainControl.Invoke(this.myEventSet, args);
		}

		private void EndPrint()
		{
			// Can run twice per job, once from CallbackProgress at completion and again from
			// ThreadProcPrint after DoPrint returns, so the handler must tolerate repeats.
			this.m_FormMainControl.Invoke(this.myEventEndPrint, new object[0]);
		}

		private void DisplayMessage(GCSDKErrorCode in_printResult, string in_HotFolderPath, string in_PrinterName, string in_ImageFileName)
		{
			object[] args = new object[]
			{
				in_printResult,
				in_HotFolderPath,
				in_PrinterName,
				in_ImageFileName
			};
			this.m_FormMainControl.Invoke(this.myEventDisplayMessage, args);
		}

		/// <summary>
		/// Records a job's outcome in the shared list, starting at StartIdx. Cancel marks this
		/// entry and every later entry as cancelled, so the loop only archives them. Success or an
		/// unsupported image marks just this entry as completed. Any other result stamps the same
		/// status and error code on this entry and on every later entry from the same hot folder.
		/// Those entries still go through the loop, but the stored code stops their identical
		/// message from appearing again. The return value is always 0.
		/// </summary>
		private int SetStatusPrint(AfterPrintMode in_MovePrintedFile, GCSDKErrorCode in_printResult, CPrintData in_printData, int StartIdx)
		{
			if (AfterPrintMode.FOLDER_CANCEL == in_MovePrintedFile)
			{
				for (int i = StartIdx; i < this.m_printDataList.Count; i++)
				{
					CPrintData cPrintData = this.m_printDataList[i];
					cPrintData.FilesStatus = AfterPrintMode.FOLDER_CANCEL;
					cPrintData.ErrorCode = in_printResult;
					this.m_printDataList[i] = cPrintData;
				}
			}
			else if (in_printResult == GCSDKErrorCode.GCSDK_NO_ERR || in_printResult == GCSDKErrorCode.GCSDK_IMAGE_NOT_SUPPORTED)
			{
				CPrintData cPrintData = this.m_printDataList[StartIdx];
				cPrintData.FilesStatus = AfterPrintMode.FOLDER_COMPLETED;
				cPrintData.ErrorCode = in_printResult;
				this.m_printDataList[StartIdx] = cPrintData;
			}
			else
			{
				for (int i = StartIdx; i < this.m_printDataList.Count; i++)
				{
					CPrintData cPrintData = this.m_printDataList[i];
					if (cPrintData.HotFolderPath == in_printData.HotFolderPath)
					{
						cPrintData.FilesStatus = in_MovePrintedFile;
						cPrintData.ErrorCode = in_printResult;
						this.m_printDataList[i] = cPrintData;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns true only when the path is free. Otherwise it rewrites the path to the next
		/// candidate and returns false, so callers loop until it returns true. Examples: img.png
		/// exists, giving img_001.png; img_001.png exists, giving img_002.png; img_999.png exists,
		/// giving img_999_001.png; imgX_ab1.png has a non-digit suffix, giving imgX_ab1_001.png.
		/// </summary>
		private bool NamedUniqueFilePath(ref string io_renamePath)
		{
			bool result;
			if (!File.Exists(io_renamePath))
			{
				result = true;
			}
			else
			{
				try
				{
					string path = io_renamePath;
					int counter = 0;
					string extension = Path.GetExtension(path);
					string baseName = string.Empty;
					string counterText = string.Empty;
					int dotIndex = path.LastIndexOf('.');
					// A suffix is recognised only as an underscore followed by exactly three
					// digits just before the last dot.
					if (path.Substring(dotIndex - 4, 1) == "_")
					{
						baseName = path.Substring(0, dotIndex - 4);
						counterText = path.Substring(dotIndex - 4 + 1, PRINTED_SOURCE_ADD_ID_LENGTH);
						for (int i = 0; i < PRINTED_SOURCE_ADD_ID_LENGTH; i++)
						{
							if (!char.IsNumber(counterText[i]))
							{
								io_renamePath = path.Insert(dotIndex, "_001");
								result = false;
								return result;
							}
						}
					}
					else
					{
						io_renamePath = path.Insert(dotIndex, "_001");
						result = false;
						return result;
					}
					// Only digits reach this point, so the parse yields the counter value between
					// 0 and 999.
					int.TryParse(counterText, out counter);
					if (counter >= 999)
					{
						io_renamePath = path.Insert(dotIndex, "_001");
						result = false;
					}
					else
					{
						counter++;
						// D3 keeps the counter three digits wide, so a counter of 7 becomes _007.
						string counterSuffix = "_" + string.Format("{0:D3}", counter);
						io_renamePath = baseName + counterSuffix + extension;
						result = false;
					}
				}
				catch
				{
					throw new Exception();
				}
			}
			return result;
		}

		/// <summary>
		/// Moves the source image to HotFolder\Archive\&lt;Completed Files|Cancelled Files|Error
		/// Files&gt;\&lt;name&gt;. Each missing folder is created with the hot folder's access
		/// rules, and failures while creating a folder are ignored. A name clash either deletes the
		/// existing file (overwrite mode) or picks a numbered name through NamedUniqueFilePath. A
		/// path that is too long optionally raises a message and deletes the source image; any
		/// other failure is rethrown as a plain Exception.
		/// </summary>
		private void MovePrintedFile(AfterPrintMode in_MovePrintedFile, CPrintData in_printData, PostPrintedSourceImage in_DeletePrintedSrcImage, bool bDispMsg)
		{
			string destPath = in_printData.HotFolderPath;
			string imageFilePath = in_printData.ImageFilePath;
			try
			{
				destPath += "\\Archive";
				if (!Directory.Exists(destPath))
				{
					try
					{
						Directory.CreateDirectory(destPath);
						// Copies the hot folder's access rules onto the new folder.
						System.Security.AccessControl.DirectorySecurity accessControl = Directory.GetAccessControl(in_printData.HotFolderPath);
						Directory.SetAccessControl(destPath, accessControl);
					}
					catch
					{
					}
				}
				// Completed goes to Completed Files, Cancel to Cancelled Files, and every other
				// mode, including offline and error, to Error Files.
				if (in_MovePrintedFile != AfterPrintMode.FOLDER_COMPLETED)
				{
					if (in_MovePrintedFile != AfterPrintMode.FOLDER_CANCEL)
					{
						destPath += "\\Error Files";
					}
					else
					{
						destPath += "\\Cancelled Files";
					}
				}
				else
				{
					destPath += "\\Completed Files";
				}
				if (!Directory.Exists(destPath))
				{
					try
					{
						Directory.CreateDirectory(destPath);
						System.Security.AccessControl.DirectorySecurity accessControl = Directory.GetAccessControl(in_printData.HotFolderPath);
						Directory.SetAccessControl(destPath, accessControl);
					}
					catch
					{
					}
				}
				destPath += "\\";
				destPath += in_printData.ImageFileName;
				if (File.Exists(destPath))
				{
					if (in_DeletePrintedSrcImage != PostPrintedSourceImage.POST_SOURCE_OVERWRITE)
					{
						// Loops with an empty body until NamedUniqueFilePath reports that the
						// rewritten path is unused.
						while (!this.NamedUniqueFilePath(ref destPath))
						{
						}
					}
					else
					{
						File.Delete(destPath);
					}
				}
				File.Move(imageFilePath, destPath);
			}
			catch (PathTooLongException)
			{
				if (bDispMsg)
				{
					this.DisplayMessage(GCSDKErrorCode.GCEPS_FILE_RDWR_ERR, in_printData.HotFolderPath, in_printData.PrinterName, in_printData.ImageFileName);
				}
				// The source image is deleted whether or not a message was shown.
				File.Delete(imageFilePath);
			}
			catch
			{
				throw new Exception();
			}
		}

		/// <summary>
		/// Finishes one job. After a successful print it first deletes the temporary image and
		/// copies any temporary print file to its final path. If that fails, it reports with the
		/// cancelled code, moves the source to Error Files with renaming and stops. Success then
		/// recycles, deletes or archives the source according to m_DeletePrintedSrcImage; a cancel
		/// archives it in Cancelled Files. Error codes raise a message only when they differ from the code
		/// already stored on the entry. Some codes also move the source to Error Files, while the
		/// colour-setting, ICC-profile and not-ready errors leave it in the hot folder.
		/// </summary>
		private void PostProcessingAfterOutput(AfterPrintMode in_MovePrintedFile, GCSDKErrorCode in_printResult, CPrintData in_printData)
		{
			try
			{
				if (in_printResult == GCSDKErrorCode.GCSDK_NO_ERR)
				{
					try
					{
						// For entries that were cancelled beforehand, ThreadProcPrint passes
						// GCSDK_NO_ERR with both temporary paths empty, so nothing is deleted or
						// copied and only the archiving below runs.
						if (this.m_strImageTmpPath.Length > 0)
						{
							File.Delete(this.m_strImageTmpPath);
						}
						this.m_strImageTmpPath = string.Empty;
						// A printer job has no temporary print file, so the copy is skipped for
						// it.
						if (this.m_strPrnTmpPath.Length > 0 && in_printData.PrnFilePath.Length > 0)
						{
							File.Copy(this.m_strPrnTmpPath, in_printData.PrnFilePath, true);
							File.Delete(this.m_strPrnTmpPath);
						}
					}
					catch
					{
						this.DisplayMessage(GCSDKErrorCode.GCSDK_USER_CANCELED, in_printData.HotFolderPath, in_printData.PrinterName, in_printData.ImageFileName);
						this.MovePrintedFile(AfterPrintMode.FOLDER_ERROR, in_printData, PostPrintedSourceImage.POST_SOURCE_AUTOAPPEND, false);
						return;
					}
					finally
					{
						// Runs even on the early return, so a later job never sees a stale
						// temporary print path.
						this.m_strPrnTmpPath = string.Empty;
					}
				}
				switch (in_printResult)
				{
					case GCSDKErrorCode.GCSDK_NO_ERR:
					case GCSDKErrorCode.GCSDK_USER_CANCELED:
						{
							// A cancelled source was never printed, so it is archived and never
							// recycled or deleted; the archive branch picks the subfolder.
							PostPrintedSourceImage deletePrintedSrcImage = (AfterPrintMode.FOLDER_CANCEL == in_MovePrintedFile) ? PostPrintedSourceImage.POST_SOURCE_AUTOAPPEND : this.m_DeletePrintedSrcImage;
							if (deletePrintedSrcImage != PostPrintedSourceImage.POST_SOURCE_TRUSH)
							{
								if (deletePrintedSrcImage != PostPrintedSourceImage.POST_SOURCE_DELETE)
								{
									this.MovePrintedFile(in_MovePrintedFile, in_printData, this.m_DeletePrintedSrcImage, true);
								}
								else if (this.DeletePrintCompletedFile(in_printData, true) != APP_EXIT_ERROR_CODE.APP_EXIT_NO_ERROR)
								{
									throw new Exception();
								}
							}
							else if (this.DeletePrintCompletedFile(in_printData, false) != APP_EXIT_ERROR_CODE.APP_EXIT_NO_ERROR)
							{
								throw new Exception();
							}
						}
						break;
					case GCSDKErrorCode.GCSDK_GCR_FILE_ERR:
						// in_printData.ErrorCode still holds the code from before this print,
						// possibly stamped by SetStatusPrint for an earlier job in the same hot
						// folder, which is what suppresses the repeated message.
						if (in_printResult != in_printData.ErrorCode)
						{
							this.DisplayMessage(GCSDKErrorCode.GCSDK_GCR_FILE_ERR, in_printData.HotFolderPath, in_printData.PrinterName, in_printData.ImageFileName);
						}
						break;
					case GCSDKErrorCode.GCSDK_ICC_PROFILE_ERR:
						if (in_printResult != in_printData.ErrorCode)
						{
							this.DisplayMessage(GCSDKErrorCode.GCSDK_ICC_PROFILE_ERR, in_printData.HotFolderPath, in_printData.PrinterName, in_printData.ImageFileName);
						}
						break;
					case GCSDKErrorCode.GCSDK_PRINTER_NOT_FOUND:
						if (in_printResult != in_printData.ErrorCode)
						{
							this.DisplayMessage(GCSDKErrorCode.GCSDK_PRINTER_NOT_FOUND, in_printData.HotFolderPath, in_printData.PrinterName, in_printData.ImageFileName);
						}
						this.MovePrintedFile(AfterPrintMode.FOLDER_ERROR, in_printData, this.m_DeletePrintedSrcImage, false);
						break;
					case GCSDKErrorCode.GCSDK_NO_MATCH_GCR_AND_PRINTER:
						if (in_printResult != in_printData.ErrorCode)
						{
							this.DisplayMessage(GCSDKErrorCode.GCSDK_NO_MATCH_GCR_AND_PRINTER, in_printData.HotFolderPath, in_printData.PrinterName, in_printData.ImageFileName);
						}
						this.MovePrintedFile(AfterPrintMode.FOLDER_ERROR, in_printData, this.m_DeletePrintedSrcImage, false);
						break;
					case GCSDKErrorCode.GCSDK_IMAGE_NOT_SUPPORTED:
						if (in_printResult != in_printData.ErrorCode)
						{
							this.DisplayMessage(GCSDKErrorCode.GCSDK_IMAGE_NOT_SUPPORTED, in_printData.HotFolderPath, in_printData.PrinterName, in_printData.ImageFileName);
						}
						this.MovePrintedFile(AfterPrintMode.FOLDER_ERROR, in_printData, this.m_DeletePrintedSrcImage, false);
						break;
					case GCSDKErrorCode.GCSDK_PRINTER_IS_NOT_READY_FOR_PRINT:
						if (in_printResult != in_printData.ErrorCode)
						{
							this.DisplayMessage(GCSDKErrorCode.GCSDK_PRINTER_IS_NOT_READY_FOR_PRINT, in_printData.HotFolderPath, in_printData.PrinterName, in_printData.ImageFileName);
						}
						break;
					default:
						// An unlisted result code throws, and the caller treats that as fatal for
						// the whole run.
						throw new Exception();
				}
			}
			catch
			{
				throw new Exception();
			}
		}

		/// <summary>
		/// Returns a system error if the source file no longer exists. With in_deleteComplete true
		/// it deletes the file permanently. Otherwise it sends the file to the Recycle Bin through
		/// the shell, silently and without confirmation, and a nonzero shell result counts as
		/// failure.
		/// </summary>
		private APP_EXIT_ERROR_CODE DeletePrintCompletedFile(CPrintData in_printData, bool in_deleteComplete)
		{
			try
			{
				string imageFilePath = in_printData.ImageFilePath;
				if (!File.Exists(imageFilePath))
				{
					return APP_EXIT_ERROR_CODE.APP_EXIT_SYSTEM_ERROR;
				}
				if (in_deleteComplete)
				{
					File.Delete(imageFilePath);
				}
				else
				{
					SHFILEOPSTRUCT shfileopstruct;
					shfileopstruct.hwnd = this.m_Handle;
					shfileopstruct.wFunc = FileFuncFlags.FO_DELETE;
					// The shell expects pFrom as a list ended by two null characters, even for a
					// single file.
					shfileopstruct.pFrom = imageFilePath + '\0' + '\0';
					shfileopstruct.pTo = null;
					// FOF_ALLOWUNDO is what makes the shell recycle the file instead of removing
					// it.
					shfileopstruct.fFlags = (FILEOP_FLAGS.FOF_SILENT | FILEOP_FLAGS.FOF_NOCONFIRMATION | FILEOP_FLAGS.FOF_ALLOWUNDO);
					shfileopstruct.fAnyOperationsAborted = true;
					shfileopstruct.hNameMappings = IntPtr.Zero;
					shfileopstruct.lpszProgressTitle = null;
					if (CThreadProc.SHFileOperation(ref shfileopstruct) != 0)
					{
						return APP_EXIT_ERROR_CODE.APP_EXIT_SYSTEM_ERROR;
					}
				}
			}
			catch
			{
				return APP_EXIT_ERROR_CODE.APP_EXIT_SYSTEM_ERROR;
			}
			return APP_EXIT_ERROR_CODE.APP_EXIT_NO_ERROR;
		}

		/// <summary>
		/// Copies the source image to a fixed file name under the roaming application-data folder,
		/// keeping its extension and overwriting any earlier copy, so the SDK prints from the copy.
		/// It either returns PREPRINT_NOT_ERR or throws.
		/// </summary>
		private PrePrintErrorCode CreateTmpImageFile(string in_imagePath, ref string out_tmpImagePath)
		{
			try
			{
				string extension = Path.GetExtension(in_imagePath);
				string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				if (folderPath.Length == 0)
				{
					throw new Exception();
				}
				out_tmpImagePath = folderPath;
				out_tmpImagePath += "\\GarmentCreator\\Local Store\\gceps";
				out_tmpImagePath += extension;
				File.Copy(in_imagePath, out_tmpImagePath, true);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return PrePrintErrorCode.PREPRINT_NOT_ERR;
		}

		/// <summary>
		/// Only builds the fixed temporary print-file path under the application-data folder; the
		/// file itself is written by the SDK during DoPrint.
		/// </summary>
		private PrePrintErrorCode CreateTmpPrnFileName(string in_prnPath, ref string out_tmpPrnPath)
		{
			try
			{
				string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				if (folderPath.Length == 0)
				{
					throw new Exception();
				}
				out_tmpPrnPath = folderPath;
				out_tmpPrnPath += "\\GarmentCreator\\Local Store\\gceps.prn";
			}
			catch
			{
				throw new Exception();
			}
			return PrePrintErrorCode.PREPRINT_NOT_ERR;
		}

		/// <summary>
		/// Asks the SDK whether the job's colour-setting file can be used with the given driver. It
		/// returns PREPRINT_NOT_ERR when it can and PREPRINT_PRINTER_ERR when it cannot. Any SDK
		/// error throws, which ends the whole run in ThreadProcPrint.
		/// </summary>
		private static PrePrintErrorCode CombinationCheck(int in_index, CPrintData in_printData, string in_DriverName)
		{
			CGCSDKWrapper cgcsdkwrapper = new CGCSDKWrapper();
			bool available = false;
			GCSDKErrorCode result = cgcsdkwrapper.IsAvailableGCRDevice(in_printData.GcrFilePath, in_DriverName, ref available);
			if (result == GCSDKErrorCode.GCSDK_NO_ERR)
			{
				if (available)
				{
					return PrePrintErrorCode.PREPRINT_NOT_ERR;
				}
				return PrePrintErrorCode.PREPRINT_PRINTER_ERR;
			}
			throw new Exception();
		}

		/// <summary>
		/// Tries to open the image for reading with no sharing allowed. An IOException, such as
		/// another process still holding the file, yields PREPRINT_WAIT. Any other exception is
		/// rethrown as a plain Exception.
		/// </summary>
		private PrePrintErrorCode CheckIOException(string in_imagePath)
		{
			FileStream fileStream = null;
			try
			{
				fileStream = new FileStream(in_imagePath, FileMode.Open, FileAccess.Read, FileShare.None);
			}
			catch (IOException)
			{
				return PrePrintErrorCode.PREPRINT_WAIT;
			}
			catch (Exception)
			{
				throw new Exception();
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
					fileStream.Dispose();
				}
			}
			return PrePrintErrorCode.PREPRINT_NOT_ERR;
		}

		/// <summary>
		/// Makes sure the print-file output folder exists. If the job's print file is already
		/// there, it shows the overwrite dialog modally from this worker thread at the stored
		/// window bounds. Cancel returns PREPRINT_CANCEL; anything else allows the overwrite.
		/// </summary>
		private PrePrintErrorCode OutputToFile(int in_index, CPrintData in_printData)
		{
			if (!Directory.Exists(this.m_OutPutPrnPath))
			{
				try
				{
					Directory.CreateDirectory(this.m_OutPutPrnPath);
				}
				catch
				{
					throw new Exception();
				}
			}
			if (File.Exists(in_printData.PrnFilePath))
			{
				FormFileOverlap formFileOverlap = new FormFileOverlap();
				formFileOverlap.m_PrnFilePath = in_printData.PrnFilePath;
				formFileOverlap.m_Left = this.m_Left;
				formFileOverlap.m_Top = this.m_Top;
				formFileOverlap.m_Width = this.m_Width;
				formFileOverlap.m_Height = this.m_Height;
				formFileOverlap.ShowDialog();
				if (formFileOverlap.DialogResult == DialogResult.Cancel)
				{
					formFileOverlap.Dispose();
					return PrePrintErrorCode.PREPRINT_CANCEL;
				}
				formFileOverlap.Dispose();
			}
			return PrePrintErrorCode.PREPRINT_NOT_ERR;
		}

		/// <summary>
		/// Reads the printer's status number from the SDK. Status 4 or any value of 16 or more
		/// counts as ready. -1 is reported as offline, and every other value, such as 0 or 5, as a
		/// printer error. A failed status query throws.
		/// </summary>
		private PrePrintErrorCode OutputToPrinter(int in_index, CPrintData in_printData, string in_PrinterName)
		{
			CGCSDKWrapper cgcsdkwrapper = new CGCSDKWrapper();
			int status = 0;
			GCSDKErrorCode result = cgcsdkwrapper.GetPrinterStatus(in_PrinterName, ref status);
			if (result == GCSDKErrorCode.GCSDK_NO_ERR)
			{
				if (4 != status && 16 > status)
				{
					if (-1 == status)
					{
						return PrePrintErrorCode.PREPRINT_PRINTER_OFFLINE;
					}
					return PrePrintErrorCode.PREPRINT_PRINTER_ERR;
				}
			}
			else
			{
				throw new Exception();
			}
			return PrePrintErrorCode.PREPRINT_NOT_ERR;
		}

		/// <summary>
		/// Thread entry point that walks the shared list once, in order. Each job is either
		/// skipped, marked with an error, or printed and post-processed. An exception anywhere in
		/// the checked section stops the run and exits the application.
		/// </summary>
		public void ThreadProcPrint()
		{
			CGCSDKWrapper cgcsdkwrapper = new CGCSDKWrapper();
			PrePrintErrorCode prePrintErrorCode = PrePrintErrorCode.PREPRINT_NOT_ERR;
			GCSDKErrorCode printResult = GCSDKErrorCode.GCSDK_NO_ERR;
			AfterPrintMode afterPrintMode = AfterPrintMode.FOLDER_COMPLETED;
			// Declared outside the loop so the check after it can tell a full pass from the break
			// in the catch block.
			int i = -1;
			for (i = 0; i < this.m_printDataList.Count; i++)
			{
				this.m_strImageTmpPath = string.Empty;
				this.m_strPrnTmpPath = string.Empty;
				afterPrintMode = AfterPrintMode.FOLDER_COMPLETED;
				CPrintData printData = this.m_printDataList[i];
				// Entries cancelled earlier by SetStatusPrint are only archived and are never
				// printed.
				if (AfterPrintMode.FOLDER_CANCEL == printData.FilesStatus)
				{
					this.PostProcessingAfterOutput(printData.FilesStatus, GCSDKErrorCode.GCSDK_NO_ERR, printData);
				}
				else
				{
					bool pathTooLong = false;
					// Example: a 260-character image path is rejected here, while a 259-character
					// one moves on to the directory-length check.
					if (printData.ImageFilePath.Length >= MAX_FULLPATH || printData.GcrFilePath.Length >= MAX_FULLPATH)
					{
						pathTooLong = true;
					}
					else
					{
						string directoryName = Path.GetDirectoryName(printData.ImageFilePath);
						if (directoryName.Length >= MAX_PATH)
						{
							pathTooLong = true;
						}
					}
					if (pathTooLong)
					{
						if (GCSDKErrorCode.GCEPS_FILE_RDWR_ERR != printData.ErrorCode)
						{
							this.DisplayMessage(GCSDKErrorCode.GCEPS_FILE_RDWR_ERR, printData.HotFolderPath, printData.PrinterName, printData.ImageFileName);
						}
						// Only the entry is marked; the source image stays in the hot folder.
						printData.FilesStatus = AfterPrintMode.FOLDER_ERROR;
						printData.ErrorCode = GCSDKErrorCode.GCEPS_FILE_RDWR_ERR;
						this.m_printDataList[i] = printData;
					}
					else
					{
						// The printer name given to the SDK; for the two file-output names it is
						// replaced by the matching driver constant.
						string sdkPrinterName = printData.PrinterName;
						string driverName = CThreadProc.PRINTERSCF2000;
						string inPutPrnPath = string.Empty;
						foreach (CPrintInfo current in this.m_InstallListInfoRet)
						{
							if (current.PrinterName == printData.PrinterName)
							{
								driverName = current.DriverName;
							}
						}
						if (printData.PrinterName == this.m_sPRNSCF2000)
						{
							sdkPrinterName = CThreadProc.PRINTERSCF2000;
						}
						else if (printData.PrinterName == this.m_sPRNSCF2100)
						{
							sdkPrinterName = CThreadProc.PRINTERSCF2100;
						}
						try
						{
							prePrintErrorCode = CThreadProc.CombinationCheck(i, printData, driverName);
							if (PrePrintErrorCode.PREPRINT_PRINTER_ERR == prePrintErrorCode)
							{
								if (GCSDKErrorCode.GCEPS_NO_MATCH_GCR_AND_PRINTER != printData.ErrorCode)
								{
									this.DisplayMessage(GCSDKErrorCode.GCEPS_NO_MATCH_GCR_AND_PRINTER, printData.HotFolderPath, printData.PrinterName, printData.ImageFileName);
								}
								printData.ErrorCode = GCSDKErrorCode.GCEPS_NO_MATCH_GCR_AND_PRINTER;
								this.SetStatusPrint(AfterPrintMode.FOLDER_ERROR, GCSDKErrorCode.GCEPS_NO_MATCH_GCR_AND_PRINTER, printData, i);
							}
							else
							{
								prePrintErrorCode = this.CheckIOException(printData.ImageFilePath);
								// On PREPRINT_WAIT the locked job is left untouched for this pass.
								if (PrePrintErrorCode.PREPRINT_WAIT != prePrintErrorCode)
								{
									if (printData.PrinterName == this.m_sPRNSCF2000 || printData.PrinterName == this.m_sPRNSCF2100)
									{
										prePrintErrorCode = this.OutputToFile(i, printData);
										if (PrePrintErrorCode.PREPRINT_CANCEL == prePrintErrorCode)
										{
											printData.ErrorCode = GCSDKErrorCode.GCSDK_NO_ERR;
											this.m_printDataList[i] = printData;
											// A declined overwrite moves the source into Cancelled
											// Files with renaming and goes on to the next job.
											this.MovePrintedFile(AfterPrintMode.FOLDER_CANCEL, printData, PostPrintedSourceImage.POST_SOURCE_AUTOAPPEND, true);
											continue;
										}
										// The temporary print path becomes the SDK's output
										// target, and PostProcessingAfterOutput later copies it to
										// PrnFilePath.
										prePrintErrorCode = this.CreateTmpPrnFileName(printData.PrnFilePath, ref this.m_strPrnTmpPath);
										inPutPrnPath = this.m_strPrnTmpPath;
									}
									else
									{
										prePrintErrorCode = this.OutputToPrinter(i, printData, sdkPrinterName);
										if (PrePrintErrorCode.PREPRINT_PRINTER_OFFLINE == prePrintErrorCode)
										{
											if (GCSDKErrorCode.GCEPS_PRINT_OFFLINE != printData.ErrorCode)
											{
												this.DisplayMessage(GCSDKErrorCode.GCEPS_PRINT_OFFLINE, printData.HotFolderPath, printData.PrinterName, printData.ImageFileName);
											}
											printData.ErrorCode = GCSDKErrorCode.GCEPS_PRINT_OFFLINE;
											// Offline marks this entry and later entries from the
											// same hot folder with FOLDER_OFFLINE, and the source
											// image stays in place.
											this.SetStatusPrint(AfterPrintMode.FOLDER_OFFLINE, GCSDKErrorCode.GCEPS_PRINT_OFFLINE, printData, i);
											continue;
										}
										if (PrePrintErrorCode.PREPRINT_PRINTER_ERR == prePrintErrorCode)
										{
											if (GCSDKErrorCode.GCEPS_PRINT_ERROR != printData.ErrorCode)
											{
												this.DisplayMessage(GCSDKErrorCode.GCEPS_PRINT_ERROR, printData.HotFolderPath, printData.PrinterName, printData.ImageFileName);
											}
											printData.ErrorCode = GCSDKErrorCode.GCEPS_PRINT_ERROR;
											this.SetStatusPrint(AfterPrintMode.FOLDER_ERROR, GCSDKErrorCode.GCEPS_PRINT_ERROR, printData, i);
											continue;
										}
										// An empty print-file path sends the output to the
										// physical printer.
										inPutPrnPath = string.Empty;
									}
									// The return value is not checked because this method either
									// returns PREPRINT_NOT_ERR or throws into the catch below.
									this.CreateTmpImageFile(printData.ImageFilePath, ref this.m_strImageTmpPath);
									this.m_NowPrintingFileName = printData.ImageFileName;
									CGCSDKWrapper.GCEPSPrintParam gceprintParam = default(CGCSDKWrapper.GCEPSPrintParam);
									gceprintParam.prnFilePath = inPutPrnPath;
									gceprintParam.jobName = printData.JobName;
									gceprintParam.copies = printData.Copies;
									gceprintParam.printerName = sdkPrinterName;
									gceprintParam.imageFilePath = this.m_strImageTmpPath;
									gceprintParam.gcrFilePath = printData.GcrFilePath;
									gceprintParam.refCon = IntPtr.Zero;
									CGCSDKWrapper.callbackProgressdelegate callbackProgress = new CGCSDKWrapper.callbackProgressdelegate(this.CallbackProgress);
									gceprintParam.callbackFnc = callbackProgress;
									printResult = cgcsdkwrapper.DoPrint(gceprintParam);
									// A user cancel makes the source go to Cancelled Files and,
									// through SetStatusPrint, cancels every remaining job.
									if (GCSDKErrorCode.GCSDK_USER_CANCELED == printResult)
									{
										afterPrintMode = AfterPrintMode.FOLDER_CANCEL;
									}
									else if (GCSDKErrorCode.GCSDK_NO_ERR != printResult)
									{
										afterPrintMode = AfterPrintMode.FOLDER_ERROR;
									}
									// Runs before ErrorCode is updated, so post-processing
									// compares the new result with the previous code when deciding
									// whether to show a message.
									this.PostProcessingAfterOutput(afterPrintMode, printResult, printData);
									printData.ErrorCode = printResult;
									this.m_printDataList[i] = printData;
									this.EndPrint();
									// Runs after post-processing, so an entry's status is set only
									// once its source file has been handled.
									this.SetStatusPrint(afterPrintMode, printResult, printData, i);
								}
							}
						}
						catch
						{
							// Any failure reports an unknown error, signals the end of the run,
							// asks the application to exit and leaves the loop with i below Count.
							this.DisplayMessage(GCSDKErrorCode.GCSDK_ERR_UNKNOWN, printData.HotFolderPath, printData.PrinterName, printData.ImageFileName);
							this.m_FormMainControl.Invoke(this.myEventEndThreadProc);
							Application.Exit();
							break;
						}
					}
				}
			}
			// Signals the end of the run only after a full pass, because the catch block has
			// already signalled it after a break.
			if (i >= this.m_printDataList.Count)
			{
				this.m_FormMainControl.Invoke(this.myEventEndThreadProc);
			}
		}
	}
}
