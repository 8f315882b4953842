/*
 * Runs the main window of a hot-folder print tool. At load it reads localized strings, checks the
 * SDK wrapper, the installed printers and the saved settings, then fills a grid with one row per
 * watched folder. A WinForms timer polls every folder and turns each supported image beside the
 * folder's single .gcr file into a CPrintData job. It hands that list to a CThreadProc worker
 * whose events call BeginPrint, SetValue, DisplayMessage, EndPrint and EndThreadProc back on this
 * form. m_printingState and the stopped timer keep one print run at a time until EndThreadProc
 * clears the flag and restarts polling, and both settings files are written back when the window
 * closes.
 */
using System.IO;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Management;

namespace GCEPS
{

	public partial class FormMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Mirrors the native level-2 printer record field by field so Marshal.PtrToStructure can
		/// read the buffer filled by GetPrinter; GetDriverName reads only pDriverName from it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct PRINTER_INFO_2
		{
			public string pServerName;
			public string pPrinterName;
			public string pShareName;
			public string pPortName;
			[MarshalAs(UnmanagedType.LPStr)] public string pDriverName;
			public string pComment;
			public string pLocation;
			public IntPtr pDevMode;
			public string pSepFile;
			public string pPrintProcessor;
			public string pDatatype;
			public string pParameters;
			public IntPtr pSecurityDescriptor;
			public UInt32 Attributes;
			public UInt32 Priority;
			public UInt32 DefaultPriority;
			public UInt32 StartTime;
			public UInt32 UntilTime;
			public UInt32 Status;
			public UInt32 cJobs;
			public UInt32 AveragePPM;
		};
		/// <summary>
		/// OpenPrinter, ClosePrinter and GetPrinter are used together only by GetDriverName, which
		/// opens a handle, queries it twice and closes it in finally.
		/// </summary>
		[DllImport("winspool.drv", CharSet=CharSet.Auto, SetLastError=true)]
		internal static extern bool OpenPrinter(string pPrinterName, out IntPtr hPrinter, IntPtr pDefault);

		[DllImport("winspool.drv", SetLastError=true)]
		internal static extern bool ClosePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", SetLastError=true)]
		internal static extern bool GetPrinter(IntPtr hPrinter,
		 int dwLevel, IntPtr pPrinter, int cbBuf, out int pcbNeeded);

		/// <summary>
		/// Profile helpers for Settings.ini: GetIniValueString and GetIniValueInt wrap the readers,
		/// and WriteAppSettings uses the writer, treating a zero return as failure.
		/// </summary>
		[DllImport("kernel32.dll")]
		private static extern int GetPrivateProfileString(string lpApplicationName, string lpKeyName, string lpDefault, StringBuilder lpReturnedstring, int nSize, string lpFileName);

		[DllImport("kernel32.dll")]
		public static extern uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);

		[DllImport("kernel32.dll")]
		private static extern uint WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpstring, string lpFileName);

		#region file system variable

		/// <summary>
		/// Extensions treated as images, compared case-insensitively with each file's extension in
		/// AddFolderList and MonitorHotFolder; a file whose extension is in this list is queued for
		/// printing.
		/// </summary>
		public string[]			m_TargetExtList							= {".jpeg", ".jpg", ".png", ".bmp", ".tiff", ".tif"};		

		#endregion

		#region err messages & operation code

		/// <summary>
		/// Grid and dialog captions, filled from the resource file in FormMain_Load; grid column
		/// names are set from these, so lookups by column Name only work after the strings are
		/// loaded.
		/// </summary>
		public static string		sFolderNameCaption								= null;
		public static string		sFolderPathCaption								= null;
		public static string		sPrinterNameCaption								= null;
		public static string		sCopiesCaption									= null;
		public static string		sStatusCaption									= null;
		public static string		sErrorDisplay									= null;
		public static string		sAddFolderDlgTitle								= null;
		public static string		sImageFileNameCaption							= null;

		/// <summary>
		/// Message and display strings from the same resources; sPRNSCF2000 and sPRNSCF2100 are
		/// also the two entries appended to the printer list and are matched as driver-name
		/// prefixes.
		/// </summary>
		public string		sPRNSCF2000											= null;
		public string		sPRNSCF2100											= null;
		public string		sNo_garmentcreator_err								= null;
		public string		sNo_printer_err										= null;
		public string		sUnexpected_err										= null;
		public string		sPrinterlist_err									= null;
		public string		sNo_gcr_err											= null;
		public string		sSome_gcrs_err										= null;
		public string		sNo_saved_err										= null;
		public string		sFolder_limit_err									= null;
		public string		sFolder_added_err									= null;
		public string		sNo_folder_reloaded									= null;
		public string		sRestrict_app_exit									= null;
		public string		sApp_save_err										= null;
		public string		sFolder_save_err									= null;
		public string		sPrn_save_cancel									= null;
		public string		sRemove_folder_confirm								= null;
		public string		sAlready_ImageFile_exist_err						= null;
		public string		sGceps_no_match_gcr_and_printer						= null;
		public string		sGceps_printer_err									= null;
		public string		sGcsdk_gcr_file_err									= null;
		public string		sGcsdk_icc_profile_err								= null;
		public string		sGcsdk_printer_not_found							= null;
		public string		sGcsdk_no_match_gcr_and_printer						= null;
		public string		sGcsdk_image_not_supported							= null;
		public string		sGcsdk_err_unknown									= null;
		public string		sGcsdk_Status_Not_Connect							= null;
		public string		sGceps_File_RdWr_Err								= null;
		public string		sFolderOpenDlgTitle									= null;

		/// <summary>
		/// Relative file paths, resolved against the process working directory by File.Exists and
		/// by the folder settings reader and writer.
		/// </summary>
		public const string APPSETTINGINIPATH = "./Settings.ini";
		public const string MONITORSECTION = "Monitor";
		public const string MONITORKEY = "MonitorDuration";
		public const string OUTPUTSECTION = "Output";
		public const string OUTPUTKEY = "OutPrnPath";
		public const string SOURCEIMAGESECTION = "SourceImage";
		public const string SOURCEIMAGEKEY = "DeleteSource";
		public const string FOLDERSETTINGINIPATH = "./FolderSettings.dat";
		/// <summary>
		/// Driver names matched as prefixes of installed drivers and set as DriverName on the two
		/// appended list entries; a job whose printer name equals one of these gets no .prn path.
		/// </summary>
		public const string PRINTERSCF2000 = "MIVOLIX SC-F2000 Series Comm Driver";
		public const string PRINTERSCF2100 = "MIVOLIX SC-F2100 Series Comm Driver";

		/// <summary>
		/// Upper bound on grid rows, enforced when reading the saved folders, when adding a folder
		/// and when enabling the Add button.
		/// </summary>
		public static int MAX_HOTFOLDER_NUM = 30;

		public const string HelpPathGC = @"\GarmentCreator\help\";
		private const string msgCaption = "GarmentCreator Easy Print System";

		#endregion

		#region private variable

		private String sHelpFile = @".\EN\CMP0125_00_EN.pdf";

		/// <summary>
		/// Owner-draw handler for the printer combo editor, created once so EditingControlShowing
		/// can remove and re-add the same delegate without stacking duplicates.
		/// </summary>
		private System.Windows.Forms.DrawItemEventHandler		DrawItemHandler					= null;
		/// <summary>
		/// m_PrinterList holds the SDK's printer names, sorted, followed by the two appended
		/// entries; it feeds the combo column and gives the default printer for new rows.
		/// m_InstallListRet is the WMI list it is checked against, and m_InstallListInfoRet pairs
		/// each printer name with its driver for the worker.
		/// </summary>
		public	ArrayList										m_PrinterList					= new ArrayList();
		public ArrayList										m_InstallListRet				= new ArrayList();
		/// <summary>
		/// Jobs built by MonitorHotFolder on every tick and read by the worker and EndThreadProc;
		/// each job's UIIndex points back at its grid row.
		/// </summary>
		public List<CPrintData>									m_printDataList					= null;
		public List<CPrintInfo>									m_InstallListInfoRet			= null;

		/// <summary>
		/// Timer period in milliseconds; replaced by a positive MonitorDuration from Settings.ini
		/// and reapplied every time the timer is restarted.
		/// </summary>
		private int TIMERINTERVAL = 3000;

		/// <summary>
		/// True from the worker start in Timer3Sec_Tick until EndThreadProc. While it is set, the
		/// tick only rearms the timer and closing the window is refused.
		/// </summary>
		public		bool				m_printingState = false;
		public FormPrinting NowPrinting;

		#endregion

		#region member variable

		/// <summary>
		/// Preference values: poll duration in milliseconds, folder for .prn output, and the
		/// source-image option stored as its integer value and cast to PostPrintedSourceImage for
		/// the dialog.
		/// </summary>
		public uint		m_MonitorDuration												= 0;
		public string	m_OutPutPrnPath													= null;
		public uint		m_DeletePrintedSrcImage											= 0;

		/// <summary>
		/// Count of real printers at the head of m_PrinterList; ComboBox_DrawItem draws its
		/// separator at this index so the two appended entries appear below the line.
		/// </summary>
		public	int		m_ComboBoxSeparator												= 1;

		#endregion

		/// <summary>
		/// Picks the UI culture and the help PDF from the first two letters of the current culture
		/// name, e.g. "fr-FR" gives "fr" and the FR manual. Any other language, or a missing PDF,
		/// falls back to English. The culture is set before InitializeComponent so the designer
		/// resources are applied in that language.
		/// </summary>
		public FormMain()
		{
			string ln = System.Globalization.CultureInfo.CurrentCulture.Name;
			switch (ln.Substring(0, 2))
			{
				case "ja":
				{
					System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja");
					sHelpFile = @".\JA\CMP0125_00_JA.pdf";
					break;
				}
				case "en":
				{
					System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en");
					sHelpFile = @".\EN\CMP0125_00_EN.pdf";
					break;
				}
				case "fr":
				{
					System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("fr");
					sHelpFile = @".\FR\CMP0125_00_FR.pdf";
					break;
				}
				case "de":
				{
					System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de");
					sHelpFile = @".\DE\CMP0125_00_DE.pdf";
					break;
				}
				case "it":
				{
					System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("it");
					sHelpFile = @".\IT\CMP0125_00_IT.pdf";
					break;
				}
				case "es":
				{
					System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("es");
					sHelpFile = @".\ES\CMP0125_00_ES.pdf";
					break;
				}
				case "pt":
				{
					System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("pt");
					sHelpFile = @".\PT\CMP0125_00_PT.pdf";
					break;
				}
				default:
				{
					System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en");
					sHelpFile = @".\EN\CMP0125_00_EN.pdf";
					break;
				}
			}

			if (!File.Exists(sHelpFile))
			{
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en");
				sHelpFile = @".\EN\CMP0125_00_EN.pdf";
			}

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			DrawItemHandler = new DrawItemEventHandler(ComboBox_DrawItem);
		}

		/// <summary>
		/// Startup order matters. Resource strings come first, since InitDataGridView names its
		/// columns from them. The SDK, installation and printer checks follow, and each one shows a
		/// message and closes the form on failure. Then come the grid, the settings, the saved
		/// folders and finally the timer.
		/// </summary>
		private void FormMain_Load(object sender, System.EventArgs e)
		{
			CGCSDKWrapper	gcsdk = new CGCSDKWrapper();

			System.Resources.ResourceManager	rm = new System.Resources.ResourceManager("GCEPS.Resource", typeof(FormMain).Assembly);

			sPRNSCF2000 = rm.GetString("PRNSCF2000");
			sPRNSCF2100 = rm.GetString("PRNSCF2100");
			sFolderNameCaption = rm.GetString("FolderNameCaption");
			sFolderPathCaption = rm.GetString("FolderPathCaption");
			sPrinterNameCaption = rm.GetString("PrinterNameCaption");
			sCopiesCaption = rm.GetString("CopiesCaption");
			sStatusCaption = rm.GetString("StatusCaption");
			sAddFolderDlgTitle = rm.GetString("AddFolderDlgTitle");
			sErrorDisplay = rm.GetString("ErrorDisplay");
			sImageFileNameCaption = rm.GetString("ImageFileNameCaption");
			sNo_garmentcreator_err = rm.GetString("No_garmentcreator_err");
			sNo_printer_err = rm.GetString("No_printer_err");
			sUnexpected_err = rm.GetString("Unexpected_err");
			sPrinterlist_err = rm.GetString("Printerlist_err");
			sNo_gcr_err = rm.GetString("No_gcr_err");
			sSome_gcrs_err = rm.GetString("Some_gcrs_err");
			sNo_saved_err = rm.GetString("No_saved_err");
			sFolder_limit_err = rm.GetString("Folder_limit_err");
			sFolder_added_err = rm.GetString("Folder_added_err");
			sNo_folder_reloaded = rm.GetString("No_folder_reloaded");
			sRestrict_app_exit = rm.GetString("Restrict_app_exit");
			sApp_save_err = rm.GetString("App_save_err");
			sFolder_save_err = rm.GetString("Folder_save_err");
			sPrn_save_cancel = rm.GetString("Prn_save_cancel");
			sRemove_folder_confirm = rm.GetString("Remove_folder_confirm");
			sAlready_ImageFile_exist_err = rm.GetString("Already_ImageFile_exist_err");
			sGceps_no_match_gcr_and_printer = rm.GetString("Gceps_no_match_gcr_and_printer");
			sGceps_printer_err = rm.GetString("Gceps_printer_err");
			sGcsdk_gcr_file_err = rm.GetString("Gcsdk_gcr_file_err");
			sGcsdk_icc_profile_err = rm.GetString("Gcsdk_icc_profile_err");
			sGcsdk_printer_not_found = rm.GetString("Gcsdk_printer_not_found");
			sGcsdk_no_match_gcr_and_printer = rm.GetString("Gcsdk_no_match_gcr_and_printer");
			sGcsdk_image_not_supported = rm.GetString("Gcsdk_image_not_supported");
			sGcsdk_err_unknown = rm.GetString("Gcsdk_err_unknown");
			sGcsdk_Status_Not_Connect = rm.GetString("Gcsdk_Status_Not_Connect");
			sGceps_File_RdWr_Err = rm.GetString("Gceps_File_RdWr_Err");
			sFolderOpenDlgTitle = rm.GetString("FolderOpenDlgTitle");

			if (false == gcsdk.Initialize())
			{
				Display_GCSDK_ERR_UNKNOWN();
				this.Close();
				return;
			}

			// ガメクリがインストールされているかどうかチェック
			if (false == gcsdk.GetExistsGarmentCreator())
			{
				Display_NO_GARMENTCREATOR_ERR();
				this.Close();
				return;
			}

			// プリンタがゼロの場合は（何らかプリンタがインストールされていない場合は）エラーで抜ける
			if (0 >= gcsdk.GetPrinterCount())
			{
				Display_NO_PRINTER_ERR();
				this.Close();
				return;
			}

			// プリンタリスト取得
			m_PrinterList.Clear();
			// The SDK list replaces the cleared one; both it and the WMI list are sorted so
			// CheckPrinterList can compare them position by position.
			m_PrinterList = gcsdk.GetPrinterList();
			m_PrinterList.Sort();

			// インストールされているプリンタリストのフルパスを取得
			m_InstallListRet.Clear();
			m_InstallListRet = CreateInstallPrinterList();
			m_InstallListRet.Sort();

			// インストールされているプリンタリストを比較する
			if (false == CheckPrinterList())
			{
				Display_PRINTERLIST_ERR();
				this.Close();
				return;
			}

			// ReadAppSettings runs before the timer starts, so a saved MonitorDuration is already
			// in TIMERINTERVAL when the interval is set below.
			InitDataGridView();
			ReadAppSettings();
			ReadFolderSettings();

			Timer3Sec.Interval = TIMERINTERVAL;
			Timer3Sec.Start();
		
			// 追加ボタン、削除ボタンを有効化
			ButtonAdd.Enabled = true;
			ButtonRemove.Enabled = true;

			// グリッドが最大数の場合は無効化
			System.Data.DataTable	dtbFolder =(DataTable) DataGridViewFolder.DataSource;
			// The table was bound by ReadFolderSettings, so it exists even when no folder was
			// restored; Remove is disabled for zero rows and Add for a full table.
			if (dtbFolder.Rows.Count == 0)
			{
				ButtonRemove.Enabled = false;
			}
			if (dtbFolder.Rows.Count >= MAX_HOTFOLDER_NUM)
			{
				ButtonAdd.Enabled = false;
			}
		}

		/// <summary>
		/// Handling the event at all keeps the grid from showing its default error dialog for a bad
		/// cell value.
		/// </summary>
		private void DataGridViewFolder_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			e.Cancel = false;
		}

		/// <summary>
		/// Builds six columns bound to COL1..COL6 of the table from SetDataTable. Their order fixes
		/// the indexes used elsewhere: 4 is the hidden status code and 5 the status text.
		/// </summary>
		private void InitDataGridView()
		{
			// 例外エラーハンドラー登録
			DataGridViewFolder.DataError += new DataGridViewDataErrorEventHandler(DataGridViewFolder_DataError);

			DataGridViewTextBoxColumn			FolderNameColumn = new DataGridViewTextBoxColumn();
			FolderNameColumn.DataPropertyName = "COL1";
			FolderNameColumn.Name = sFolderNameCaption;
			FolderNameColumn.Width = 130;

			DataGridViewTextBoxColumn			FolderPathColumn = new DataGridViewTextBoxColumn();
			FolderPathColumn.DataPropertyName = "COL2";
			FolderPathColumn.Name = sFolderPathCaption;
			FolderPathColumn.Width = 300;

			DataGridViewComboBoxColumn			PrinterNameColumn = new DataGridViewComboBoxColumn();
			PrinterNameColumn.DataPropertyName = "COL3";
			PrinterNameColumn.Name = sPrinterNameCaption;
			PrinterNameColumn.Width = 300;
			PrinterNameColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
			PrinterNameColumn.DisplayStyleForCurrentCellOnly = true;
			// The combo list is filled once here, so it already includes the two entries appended
			// by CheckPrinterList.
			for (int i = 0; i < m_PrinterList.Count; i++)
			{
				PrinterNameColumn.Items.AddRange(new Object[] { m_PrinterList[i] });// プリンター
			}

			DataGridViewTextBoxColumn			CopiesColumn = new DataGridViewTextBoxColumn();
			CopiesColumn.DataPropertyName = "COL4";
			CopiesColumn.Name = sCopiesCaption;
			// Two characters cap copies at 99; CellValueChanged raises values below 1 to 1.
			CopiesColumn.MaxInputLength = 2;
			CopiesColumn.Width = 70;

			DataGridViewTextBoxColumn			StatusIDColumn = new DataGridViewTextBoxColumn();
			StatusIDColumn.DataPropertyName = "COL5";
			StatusIDColumn.Name = "StatusID";
			StatusIDColumn.Width = 50;
			StatusIDColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

			DataGridViewTextBoxColumn			StatusColumn = new DataGridViewTextBoxColumn();
			StatusColumn.DataPropertyName = "COL6";
			StatusColumn.Name = sStatusCaption;
			StatusColumn.Width = 50;
			StatusColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

			DataGridViewFolder.Columns.AddRange(new DataGridViewColumn[] {FolderNameColumn, FolderPathColumn, PrinterNameColumn, CopiesColumn, StatusIDColumn, StatusColumn});

			for (int i = 0; i < DataGridViewFolder.ColumnCount; i++)
			{
				DataGridViewFolder.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
			}
			DataGridViewFolder.MultiSelect = false;
			// Overrides the designer's row height; DataGridViewFolder_MouseClick uses this
			// template height to find the bottom of the rows.
			DataGridViewFolder.RowTemplate.Height = 18;

			// フルロー選択にする
			DataGridViewFolder.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			DataGridViewFolder.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			// Name, path and both status columns are read-only, so only the printer and copies
			// cells can be edited.
			DataGridViewFolder.Columns[0].ReadOnly = true;
			DataGridViewFolder.Columns[1].ReadOnly = true;
			DataGridViewFolder.Columns[4].ReadOnly = true;
			DataGridViewFolder.Columns[4].Visible = false;
			DataGridViewFolder.Columns[5].ReadOnly = true;

			// ResizeRows を呼ぶと落ちる時がある
			DataGridViewFolder.AllowUserToResizeRows = false;
		}

		/// <summary>
		/// Returns false at once when the SDK and WMI lists differ in length; otherwise it compares
		/// the sorted lists element by element. Only after the length check does it append the two
		/// extra entries. For example, three matching printers give m_ComboBoxSeparator 3, a
		/// five-entry list, and two CPrintInfo records added to m_InstallListInfoRet.
		/// </summary>
		private bool CheckPrinterList()
		{
			// インストールされているプリンタリストを比較する
			var isOk = true;

			uint	index = 0;

			if (m_PrinterList.Count != m_InstallListRet.Count)
			{
				//リストが同一でない
				return false;
			}
			else
			{
				//リストが同一
				foreach (string iItem in m_PrinterList)
				{
					if (iItem.ToString() != m_InstallListRet[(int)index].ToString()) { isOk = false; }
					index++;
				}
			}
            CPrintInfo printInfo = new CPrintInfo();
			m_ComboBoxSeparator = m_PrinterList.Count;
 			m_PrinterList.Add(sPRNSCF2000);
 			m_PrinterList.Add(sPRNSCF2100);
 			printInfo.PrinterName = sPRNSCF2000;
 			printInfo.DriverName = PRINTERSCF2000;
 			m_InstallListInfoRet.Add(printInfo);
 			printInfo = new CPrintInfo();
 			printInfo.PrinterName = sPRNSCF2100;
 			printInfo.DriverName = PRINTERSCF2100;
 			m_InstallListInfoRet.Add(printInfo);

			return isOk;
		}

		/// <summary>
		/// Queries WMI for every printer, looks up each driver name, and keeps only printers whose
		/// driver starts with one of the four prefixes, ignoring case. Each kept printer is also
		/// recorded with its driver in a fresh m_InstallListInfoRet. A printer whose lookup throws
		/// is skipped, and every WMI object is disposed in finally.
		/// </summary>
		private ArrayList CreateInstallPrinterList()
		{
			ArrayList retss = new ArrayList();
			ManagementObjectSearcher printers = new ManagementObjectSearcher("Select * from Win32_Printer");
			ManagementObjectCollection installprinter = printers.Get();

			// forms. ゴミ残ってたらクリア
			if (m_InstallListInfoRet != null)
			{
				m_InstallListInfoRet.Clear();
			}
			m_InstallListInfoRet = new List<CPrintInfo>();

			foreach (ManagementObject printer in installprinter)
			{
				try 
				{
					var printerName   = (string)printer["Name"];
					string driverName = GetDriverName(printerName);

					if (driverName.StartsWith(sPRNSCF2000, StringComparison.OrdinalIgnoreCase) ||
						driverName.StartsWith(PRINTERSCF2000, StringComparison.OrdinalIgnoreCase) ||
						driverName.StartsWith(sPRNSCF2100, StringComparison.OrdinalIgnoreCase) ||
						driverName.StartsWith(PRINTERSCF2100, StringComparison.OrdinalIgnoreCase))
					{
						retss.Add(printer["Name"]);

						CPrintInfo	pinfo = new CPrintInfo();

						pinfo.PrinterName = printerName;
						pinfo.DriverName = driverName;

						m_InstallListInfoRet.Add(pinfo);
					}
				}
				catch
				{
					;
				}
                finally 
                {
                    printer.Dispose();
                }
			}
            installprinter.Dispose();
            printers.Dispose();
			return retss;
		}

		/// <summary>
		/// Reads one value into a 256-character buffer, so longer values come back cut short; a
		/// missing key or file yields the empty default.
		/// </summary>
		public string GetIniValueString(string path, string section, string key)
		{
			StringBuilder			temp = new StringBuilder(256);

			GetPrivateProfileString(section, key, string.Empty, temp, temp.Capacity, path);

			return temp.ToString();
		}

		/// <summary>
		/// Returns 0 when the key is missing, which ReadAppSettings treats as unset.
		/// </summary>
		public uint GetIniValueInt(string path, string section, string key)
		{
			return GetPrivateProfileInt(section, key, 0, path);
		}

		/// <summary>
		/// Without Settings.ini the defaults are a period equal to TIMERINTERVAL, the desktop as
		/// output folder and 0 for the source-image option. With the file, a positive
		/// MonitorDuration becomes the timer period, e.g. 5000 polls every five seconds, while 0
		/// keeps the current period.
		/// </summary>
		private void ReadAppSettings()
		{
			if (!File.Exists(APPSETTINGINIPATH))
			{
				m_MonitorDuration = (uint)TIMERINTERVAL;
				m_OutPutPrnPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
				m_DeletePrintedSrcImage = 0;

				return;
			}

			m_MonitorDuration = GetIniValueInt(APPSETTINGINIPATH, MONITORSECTION, MONITORKEY);
			m_OutPutPrnPath = GetIniValueString(APPSETTINGINIPATH, OUTPUTSECTION, OUTPUTKEY);
			m_DeletePrintedSrcImage = GetIniValueInt(APPSETTINGINIPATH, SOURCEIMAGESECTION, SOURCEIMAGEKEY);

			if (m_MonitorDuration > 0)
			{
				TIMERINTERVAL = (int)m_MonitorDuration;
			}
			else
			{
				m_MonitorDuration = (uint)TIMERINTERVAL;
			}

			// GetIniValueString builds its result from a StringBuilder, so Length can be read
			// directly; both an empty value and a folder that no longer exists are replaced.
			if (m_OutPutPrnPath.Length <= 0 || !Directory.Exists(m_OutPutPrnPath))
			{
				// 出力先にデスクトップのフォルダを指定表示
				m_OutPutPrnPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
			}
		}

		/// <summary>
		/// Defines the table schema. COL1 is the folder name, unique so two watched folders cannot
		/// share a last path segment; COL2 is the full path and COL3 the printer name. COL4 holds
		/// the copies and COL5 the status code, both as Int16, and COL6 the status text.
		/// </summary>
		private void SetDataTable(DataTable dtb)
		{
			DataColumn		dcol1 = new DataColumn();
			dcol1.DataType = Type.GetType("System.String");
			dcol1.ColumnName = "COL1";
			dcol1.Unique = true;
			dtb.Columns.Add(dcol1);

			DataColumn		dcol2 = new DataColumn();
			dcol2.DataType = Type.GetType("System.String");
			dcol2.ColumnName = "COL2";
			dtb.Columns.Add(dcol2);

			DataColumn		dcol3 = new DataColumn();
			dcol3.DataType = Type.GetType("System.String");
			dcol3.ColumnName = "COL3";
			dtb.Columns.Add(dcol3);

			DataColumn		dcol4 = new DataColumn();
			dcol4.DataType = Type.GetType("System.Int16");
			dcol4.ColumnName = "COL4";
			dtb.Columns.Add(dcol4);

			DataColumn		dcol5 = new DataColumn();
			dcol5.DataType = Type.GetType("System.Int16");
			dcol5.ColumnName = "COL5";
			dtb.Columns.Add(dcol5);

			DataColumn		dcol6 = new DataColumn();
			dcol6.DataType = Type.GetType("System.String");
			dcol6.ColumnName = "COL6";
			dtb.Columns.Add(dcol6);
		}

		/// <summary>
		/// Reads at most MAX_HOTFOLDER_NUM comma-separated lines, each starting with path, printer
		/// and copies as WriteFolderSettings emits them. It checks each folder the way
		/// AddFolderList does and binds the resulting table to the grid. A rejected line only shows
		/// a message; the other lines still load.
		/// </summary>
		private void ReadFolderSettings()
		{
			ArrayList		folderInfoes = new ArrayList();

			if (File.Exists(FOLDERSETTINGINIPATH))
			{
				// Code page 932 matches the Shift_JIS encoding WriteFolderSettings uses, so paths
				// with non-ASCII characters read back unchanged.
				using (Microsoft.VisualBasic.FileIO.TextFieldParser tfp = new Microsoft.VisualBasic.FileIO.TextFieldParser(FOLDERSETTINGINIPATH, Encoding.GetEncoding(932)))
				{
					tfp.Delimiters = new string[] { "," };

					while (!tfp.EndOfData)
					{
						string[] folderinfo = tfp.ReadFields();
						folderInfoes.Add(folderinfo);

						if (folderInfoes.Count >= MAX_HOTFOLDER_NUM)
						{
							break;
						}
					}
					tfp.Close();
                    tfp.Dispose();
				}
			}

			DataTable		dtbFolder = new DataTable("DataTableFolder");
			
			SetDataTable(dtbFolder);

			DataRow			drow;

			// The initial value is overwritten at the start of each iteration; each check sets the
			// state just before throwing so the catch can pick the matching message.
			AddHotFolderErrorCode		addfolderErrstate = AddHotFolderErrorCode.ADD_FOLDER_OVERLAP;
			var folderPath = string.Empty;

			foreach (string[] folderInfo in folderInfoes)
			{
				addfolderErrstate = AddHotFolderErrorCode.ADD_FOLDER_NO_ERR;
				try
				{
					// A line with fewer than three fields throws while its fields are read, which
					// lands in the generic catch with ADD_FOLDER_NO_ERR and shows the not-reloaded
					// message.
					folderPath = folderInfo[0];

					// パス存在チェック
					if (!Directory.Exists(folderPath))
					{
						addfolderErrstate = AddHotFolderErrorCode.ADD_FOLDER_WRONG_PATH;
						throw new Exception();
					}

					// GCR数チェック
					DirectoryInfo		dirInfo;
					dirInfo = new DirectoryInfo(folderPath);
					FileInfo[]		fileInfoes = dirInfo.GetFiles("*.*", SearchOption.TopDirectoryOnly);

					// Counts files with a .gcr extension, ignoring case; exactly one is required,
					// and zero or two or more are reported as separate errors.
					int gcrFiles = 0;
					foreach (FileInfo fileInfo in fileInfoes)
					{
						var ext = fileInfo.Extension;
						if (string.Empty != ext && ext.ToLower() == (".gcr").ToLower())
						{
							gcrFiles++;
						}
					}

					// GCR数
					if (0 >= gcrFiles)
					{
						addfolderErrstate = AddHotFolderErrorCode.ADD_FOLDER_NO_GCR;
						throw new Exception();
					}
					else if (1 < gcrFiles)
					{
						addfolderErrstate = AddHotFolderErrorCode.ADD_FOLDER_SOME_GCR;
						throw new Exception();
					}
					
					// プリンターがリストに含まれていない場合は先頭を選択する
					if (0 > m_PrinterList.IndexOf(folderInfo[1]))
					{
						folderInfo[1] = m_PrinterList[0].ToString();
					}

					// The folder name is the text after the last path separator, e.g. C:\Work\HotA
					// gives HotA. Because COL1 is unique, a second folder also named HotA raises
					// ConstraintException on Rows.Add.
					var folderName = folderPath.Substring(folderPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
					drow = dtbFolder.NewRow();
					drow["COL1"] = folderName;
					drow["COL2"] = folderInfo[0];
					drow["COL3"] = folderInfo[1];
					// The copies text is converted by the Int16 column; a non-numeric value throws
					// and ends in the generic catch.
					drow["COL4"] = folderInfo[2];
					drow["COL5"] = GCSDKErrorCode.GCSDK_NO_ERR;
					drow["COL6"] = string.Empty;

					dtbFolder.Rows.Add(drow);
				}
				catch (System.Data.ConstraintException)
				{
					Display_FOLDER_ADDED_ERR();
				}
				catch (Exception)
				{
					switch (addfolderErrstate)
					{
						case AddHotFolderErrorCode.ADD_FOLDER_WRONG_PATH:
							Display_NO_FOLDER_RELOADED(folderPath);
							break;
						case AddHotFolderErrorCode.ADD_FOLDER_NO_GCR:
							Display_NO_GCR_ERR(folderPath);
							break;
						case AddHotFolderErrorCode.ADD_FOLDER_SOME_GCR:
							Display_SOME_GCRS_ERR(folderPath);
							break;
						case AddHotFolderErrorCode.ADD_FOLDER_UNKNOWN_ERR:
						default:
							Display_NO_FOLDER_RELOADED(folderPath);
							break;
					}
				}
			}

			// Clearing DataMember before assigning DataSource binds the grid to the table itself.
			DataGridViewFolder.DataMember = null; 
			DataGridViewFolder.DataSource = dtbFolder;
			dtbFolder.Dispose();
		}

		/// <summary>
		/// Only the printer combo editor gets owner drawing and a drop-down list that disallows
		/// typed names; the timer is paused while the editor is set up.
		/// </summary>
		private void DataGridViewFolder_EditingControlShowing(object sender,
			DataGridViewEditingControlShowingEventArgs e)
		{
			// GridView部分のEditingControlShowingイベントがコンボに対して発生してしまうのでストップ.
			Timer3Sec.Stop();

			ComboBox cb = e.Control as ComboBox;
			if (cb != null)
			{
				cb.DrawMode = DrawMode.OwnerDrawFixed;
				// Editing controls are reused between cells, so the handler is removed before it
				// is added to keep exactly one subscription.
				cb.DrawItem -= DrawItemHandler;
				cb.DrawItem += DrawItemHandler;

				DataGridViewComboBoxEditingControl dataGridViewComboBoxEditingControl
					= e.Control as DataGridViewComboBoxEditingControl;
				dataGridViewComboBoxEditingControl.DropDownStyle = ComboBoxStyle.DropDownList;
			}

			// 再開
			Timer3Sec.Interval = TIMERINTERVAL;
			Timer3Sec.Start();
		}

		/// <summary>
		/// Draws each combo item centred vertically in its bounds, then a silver line across the
		/// list at m_ComboBoxSeparator item heights from the top. With three real printers the line
		/// sits between the third and fourth items, above the first appended entry. An e.Index of
		/// -1 draws the combo's own text.
		/// </summary>
		private void ComboBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			e.DrawBackground();
			ComboBox comboBox = (ComboBox)sender;
			string itemText = e.Index > -1 ? comboBox.Items[e.Index].ToString() : comboBox.Text;
			Font font = new Font(itemText, 8);
			Brush foreColorBrush = new SolidBrush(e.ForeColor);
			float lineHeightCompensation;
			Rectangle rc = e.Bounds;
			// Half the spare height goes above the text, e.g. a 13-pixel row with 11-pixel text
			// gives an offset of 1.
			lineHeightCompensation = (rc.Height - e.Graphics.MeasureString(itemText, font).Height) / 2;
			e.Graphics.DrawString(itemText, font, foreColorBrush,
				e.Bounds.X,
				e.Bounds.Y + lineHeightCompensation);
			e.Graphics.DrawLine(Pens.Silver,
				e.Bounds.X,
				this.m_ComboBoxSeparator * e.Bounds.Height,
				e.Bounds.X + e.Bounds.Width,
				this.m_ComboBoxSeparator * e.Bounds.Height);
			font.Dispose();
			foreColorBrush.Dispose();
			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Copies the current preferences into the dialog and takes them back only on OK. The new
		/// duration is saved on close and becomes the timer period when ReadAppSettings runs at the
		/// next start, not here.
		/// </summary>
		private void MenuStripFilePreferences_Click(object sender, System.EventArgs e)
		{
			Timer3Sec.Stop();

			FormPreferences		dlg = new FormPreferences(sFolderOpenDlgTitle);

			dlg.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

			dlg.m_MonitorDuration = m_MonitorDuration;
			dlg.m_OutPutPrnPath = m_OutPutPrnPath;
			dlg.m_DeletePrintedSrcImage = (PostPrintedSourceImage)m_DeletePrintedSrcImage;
			dlg.ShowDialog(this);

			if (DialogResult.OK == dlg.DialogResult)
			{
				m_MonitorDuration = dlg.m_MonitorDuration;
				m_OutPutPrnPath = dlg.m_OutPutPrnPath;
				m_DeletePrintedSrcImage = (uint)dlg.m_DeletePrintedSrcImage;
			}

			// 再開
			Timer3Sec.Interval = TIMERINTERVAL;
			Timer3Sec.Start();
            dlg.Dispose();
		}

		private void MenuStripHelpHelp_Click(object sender, System.EventArgs e)
		{
			// 監視を停止して落ちる防止
			Timer3Sec.Stop();

			// アプリケーションに関連付けられたファイルの起動
			if (null != sHelpFile)
			{
                // The relative help path is resolved against the working directory, as File.Exists
                // in the constructor also did.
                Process.Start(sHelpFile);
			}

			// 再開
			Timer3Sec.Interval = TIMERINTERVAL;
			Timer3Sec.Start();
		}

		/// <summary>
		/// Refuses to close while a print run is active. Otherwise it stops polling and saves both
		/// settings files, reporting each failure but still letting the window close.
		/// </summary>
		private void FormMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// ×ボタンの終了を抑止
			if (true == m_printingState)
			{
				Display_RESTRICT_APP_EXIT();
				e.Cancel = true;
				return;
			}

			// 監視を終了
			Timer3Sec.Stop();

			// アプリケーション情報を保存
			WriteAppSettingErrorCode	writeAppStat = WriteAppSettings();
			if (writeAppStat != WriteAppSettingErrorCode.WRITE_APPSET_NO_ERR)
			{
				Display_APP_SAVE_ERR();
			}

			// フォルダ情報を保存
			WriteFolderSettingErrorCode		writeFolderStat = WriteFolderSettings();
			if (writeFolderStat != WriteFolderSettingErrorCode.WRITE_FOLDERSET_NO_ERR)
			{
				Display_FOLDER_SAVE_ERR();
			}
		}

		/// <summary>
		/// Writes the three preferences in order and stops at the first call that returns zero, so
		/// later keys keep whatever the file already held.
		/// </summary>
		private WriteAppSettingErrorCode WriteAppSettings()
		{
			// application settings file path
			string		iniPath = APPSETTINGINIPATH;

			// save iniMonitorDuration
			if (0 == WritePrivateProfileString(MONITORSECTION, MONITORKEY, m_MonitorDuration.ToString(), iniPath))
			{
				return WriteAppSettingErrorCode.WRITE_APPSET_UNKNOWN_ERR;
			}

			// save iniOutput
			if (0 == WritePrivateProfileString(OUTPUTSECTION, OUTPUTKEY, m_OutPutPrnPath, iniPath))
			{
				return WriteAppSettingErrorCode.WRITE_APPSET_UNKNOWN_ERR;
			}

			// save iniSourceImage
			if (0 == WritePrivateProfileString(SOURCEIMAGESECTION, SOURCEIMAGEKEY, m_DeletePrintedSrcImage.ToString(), iniPath))
			{
				return WriteAppSettingErrorCode.WRITE_APPSET_UNKNOWN_ERR;
			}

			return WriteAppSettingErrorCode.WRITE_APPSET_NO_ERR;
		}

		/// <summary>
		/// Rewrites FolderSettings.dat from the bound table, one line per row. The loop writes
		/// columns 1 to 4 (path, printer, copies, status code), each followed by a comma because
		/// lastNum is 5 for six columns. A row therefore looks like C:\Work\HotA,PrinterX,2, then
		/// the code and a final comma, and ReadFolderSettings uses the first three fields. Any
		/// exception returns the unknown error.
		/// </summary>
		private WriteFolderSettingErrorCode WriteFolderSettings()
		{
			DataTable dtbl = (DataTable)DataGridViewFolder.DataSource;
			if (null == dtbl)
			{
				return WriteFolderSettingErrorCode.WRITE_FOLDERSET_UNKNOWN_ERR;
			}

			//保存先のファイル名
			var enc = Encoding.GetEncoding("Shift_JIS");

			StreamWriter writer = null;
			try
			{
				writer = new StreamWriter(FOLDERSETTINGINIPATH, false, enc);

				// iniFolderSettings
				int colNum = dtbl.Columns.Count;
				int lastNum = colNum - 1;

				//DataGridViewの行数分ループ
				foreach (DataRow row in dtbl.Rows)
				{
					for (int i = 1; i < colNum - 1; i++)
					{
						var field = row[i].ToString();
						writer.Write(field);

						//各フィールド間には,を加える
						if (lastNum > i)
						{
							writer.Write(',');
						}
					}
					//各行間には改行を加える
					writer.Write("\r\n");
				}
				writer.Close();
                writer.Dispose();
			}
			catch
			{
				if (null != writer)
				{
					writer.Dispose();
				}
				return WriteFolderSettingErrorCode.WRITE_FOLDERSET_UNKNOWN_ERR;
			}

			return WriteFolderSettingErrorCode.WRITE_FOLDERSET_NO_ERR;
		}

		/// <summary>
		/// Commits any pending grid edit. When the printer combo is current, the current cell first
		/// moves one column right to the copies cell so the combo editor closes. Any exception,
		/// e.g. from having no current cell, is ignored.
		/// </summary>
		private void DataGridViewFolder_EndEdit(object sender)
		{
			try
			{
				if (0 < DataGridViewFolder.RowCount)
				{
					if (DataGridViewFolder.Columns[DataGridViewFolder.CurrentCell.ColumnIndex].Name == sPrinterNameCaption)
					{
						if (DataGridViewFolder.Columns[DataGridViewFolder.CurrentCell.ColumnIndex] is DataGridViewComboBoxColumn)
						{
							DataGridViewFolder.CurrentCell = DataGridViewFolder[DataGridViewFolder.CurrentCell.ColumnIndex + 1, DataGridViewFolder.CurrentCell.RowIndex];
						}
					}
					DataGridViewFolder.EndEdit();
				}
			}
			catch
			{
				// とくにエラー処理しない
			}
		}

		/// <summary>
		/// Pauses polling, commits pending edits so the new row is not added mid-edit, and lets the
		/// user pick an existing folder under the desktop.
		/// </summary>
		private void ButtonAdd_Click(object sender, System.EventArgs e)
		{
			Timer3Sec.Stop();

			// イベントフォーカスをリセット
			this.DataGridViewFolder_EndEdit(sender);

			FolderBrowserDialog		dlg = new FolderBrowserDialog();

			dlg.Description = sAddFolderDlgTitle;
			dlg.RootFolder = Environment.SpecialFolder.Desktop;
			dlg.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
			dlg.ShowNewFolderButton = false;
			
			if (DialogResult.Cancel != dlg.ShowDialog(this))
			{
				var folderName = dlg.SelectedPath;
				this.AddFolderList(folderName);
			}

			// 再開
			Timer3Sec.Interval = TIMERINTERVAL;
			Timer3Sec.Start();
		}

		/// <summary>
		/// Checks one folder and appends a row with the first printer, one copy and a clear status.
		/// It returns false only when the table is already full. A folder rejected for its .gcr
		/// count, existing images or a duplicate name shows a message and still returns true, so a
		/// multi-folder drop goes on to the next folder.
		/// </summary>
		public bool AddFolderList(string FolderName)
		{
			AddHotFolderErrorCode		addfolderErrstate = AddHotFolderErrorCode.ADD_FOLDER_NO_ERR;
			bool				bForceSet = false;

			// 一杯になっている場合は、何もしせずリターン
			DataTable dtb = (DataTable)DataGridViewFolder.DataSource;
			if (dtb.Rows.Count >= MAX_HOTFOLDER_NUM)
			{
				Display_FOLDER_LIMIT_ERR();
				return false;
			}

			// 初回追加時はレイアウトセットのためにDatagridViewをまっさらにして
			if (null == dtb)
			{
				dtb = new DataTable("DataTableFolder");
				SetDataTable(dtb);
				bForceSet = true;
			}

			DataRow drow = dtb.NewRow();
			// Text after the last path separator, used for COL1 and in the messages.
			var index = FolderName.LastIndexOf(Path.DirectorySeparatorChar);
			var folderName = FolderName.Substring(index + 1);

			try
			{
				// パス存在チェック
				DirectoryInfo	dirInfo = new DirectoryInfo(FolderName);
				FileInfo[]		fileInfoes = dirInfo.GetFiles("*.*", SearchOption.TopDirectoryOnly);

				int gcrFiles = 0;
				foreach (FileInfo fileInfo in fileInfoes)
				{
					var ext = fileInfo.Extension;
					if (string.Empty != ext && ext.ToLower() == (".gcr").ToLower())
					{
						gcrFiles++;
					}
				}

				// GCR数
				if (0 >= gcrFiles)
				{
					addfolderErrstate = AddHotFolderErrorCode.ADD_FOLDER_NO_GCR;
					throw new Exception();
				}
				else if (1 < gcrFiles)
				{
					addfolderErrstate = AddHotFolderErrorCode.ADD_FOLDER_SOME_GCR;
					throw new Exception();
				}

				// カレントフォルダにあらかじめイメージファイルが入っていたら取り込みエラー
				// サブフォルダは対象としない
				var imagefileinfos = Directory.GetFiles(FolderName, "*.*");
				// Having passed the .gcr check, a folder with more than one file holds something
				// besides the .gcr. Any supported image among those files rejects the folder, e.g.
				// a.gcr plus b.PNG fails while a.gcr plus notes.txt passes.
				if (1 < imagefileinfos.Length)
				{
                    foreach (var imagefileinfo in imagefileinfos)
					{
                        foreach (var ext in m_TargetExtList)
						{
                            var foundExt = Path.GetExtension(imagefileinfo);
                            if (string.Empty != foundExt && foundExt.ToLower() == ext.ToLower())
							{
								addfolderErrstate = AddHotFolderErrorCode.ADD_FOLDER_IMAGE_EXIST;
								throw new Exception();
							}
						}
					}
				}

				// データ追加
				drow["COL1"] = folderName;
				drow["COL2"] = FolderName;
				drow["COL3"] = m_PrinterList[0];
				drow["COL4"] = "1";
				drow["COL5"] = GCSDKErrorCode.GCSDK_NO_ERR;
				drow["COL6"] = string.Empty;

				// Rows.Add raises ConstraintException when another row already has the same folder
				// name.
				dtb.Rows.Add(drow);
			}
			catch (System.Data.ConstraintException)
			{
				Display_FOLDER_ADDED_ERR();
			}
			catch (Exception)
			{
				switch (addfolderErrstate)
				{
					case AddHotFolderErrorCode.ADD_FOLDER_IMAGE_EXIST:
						Display_IMAGE_ALREADY_EXIST_ERR();
						break;
					case AddHotFolderErrorCode.ADD_FOLDER_NO_GCR:
						Display_NO_GCR_ERR(folderName);
						break;
					case AddHotFolderErrorCode.ADD_FOLDER_SOME_GCR:
						Display_SOME_GCRS_ERR(folderName);
						break;
					case AddHotFolderErrorCode.ADD_FOLDER_LIMIT_ERR:
						Display_FOLDER_LIMIT_ERR();
						break;
					case AddHotFolderErrorCode.ADD_FOLDER_UNKNOWN_ERR:
					default:
						Display_NO_FOLDER_RELOADED(folderName);
						break;
				}
			}

			if (bForceSet)
			{
				DataGridViewFolder.DataMember = null; 
				DataGridViewFolder.DataSource = dtb;
			}

			// ボタンの使用可の有無
			ButtonAdd.Enabled = true;
			if (dtb.Rows.Count >= MAX_HOTFOLDER_NUM)
			{
				ButtonAdd.Enabled = false;
			}

			if (0 < dtb.Rows.Count)
			{
				// 削除ボタン使用可
				ButtonRemove.Enabled = true;
			}
			dtb.Dispose();
			return true;
		}

		/// <summary>
		/// Removes the current row after confirmation. A Cancel returns early, but finally still
		/// restarts the timer; any other exception exits the application.
		/// </summary>
		private void ButtonRemove_Click(object sender, System.EventArgs e)
		{
			Timer3Sec.Stop();

            try
            {
			    // イベントフォーカスをリセット
			    DataGridViewFolder_EndEdit(sender);

				// 削除確認メッセージ
				if (DialogResult.Cancel == Display_REMOVE_FOLDER_CONFIRM())
				{
					return;
				}

			    DataTable		dtbFolder = (DataTable)DataGridViewFolder.DataSource;
			    dtbFolder.Rows.RemoveAt(DataGridViewFolder.CurrentCell.RowIndex);

			    ButtonAdd.Enabled = false;

			    if (dtbFolder.Rows.Count < MAX_HOTFOLDER_NUM)
			    {
				    ButtonAdd.Enabled = true;
			    }
			    if (dtbFolder.Rows.Count == 0)
			    {
				    ButtonRemove.Enabled = false;
			    }
            }
            catch
            {
                Application.Exit();
            }
			finally
			{
				// 再開
				Timer3Sec.Interval = TIMERINTERVAL;
				Timer3Sec.Start();
			}
		}

		private void MenuStripHelpAbout_Click(object sender, System.EventArgs e)
		{
			Timer3Sec.Stop();

			FormVersion		dlg = new FormVersion();
			dlg.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			dlg.ShowDialog(this);
			dlg.Dispose();

			// 再開
			Timer3Sec.Interval = TIMERINTERVAL;
			Timer3Sec.Start();
		}

        /// <summary>
        /// 印刷開始処理のイベントです。
        /// </summary>
        public void BeginPrint(int in_total, string in_NowPrintingFileName)
        {
            // 印刷中形式ダイアログ
            NowPrinting = new FormPrinting();
            // The progress dialog receives the main window's bounds before it is shown; the main
            // form stays disabled until EndThreadProc enables it again.
            NowPrinting.m_Left = this.Left;
            NowPrinting.m_Top = this.Top;
            NowPrinting.m_Width = this.Width;
            NowPrinting.m_Height = this.Height;
            NowPrinting.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            NowPrinting.Visible = true;
            NowPrinting.BeginPrint(in_total, in_NowPrintingFileName);


            this.Enabled = false;
        }

        /// <summary>
        /// スレッド生成処理のイベントです。
        /// 印刷中フォームを初期化します。
        /// </summary>
        public bool SetValue(int percent)
        {
            // Passes the progress dialog's result back to the worker; NowPrinting must already
            // have been created by BeginPrint.
            return NowPrinting.SetValue(percent);
        }

        /// <summary>
        /// スレッド終了処理のイベントです。
        /// 印刷中フォームを破棄します。
        /// </summary>
        public void EndPrint()
        {
            // 印刷ダイアログ終了
            if (NowPrinting != null)
            {
                NowPrinting.Dispose();
            }
        }

        /// <summary>
        /// Maps a job's error code to one dialog. A user cancel shows the save-cancelled message,
        /// and not-ready and print errors share the printer message. No error shows nothing, and
        /// the parameter, output, work-folder and unknown codes share the generic message.
        /// </summary>
        public void DisplayMessage(GCSDKErrorCode in_printResult, string in_HotFolderPath, string in_PrinterName, string in_ImageFileName)
        {
            switch (in_printResult)
            {
                case GCSDKErrorCode.GCSDK_USER_CANCELED:
                    Display_SAVE_PRN_CANCELED();
                    break;
                case GCSDKErrorCode.GCSDK_GCR_FILE_ERR:
                    Display_GCSDK_GCR_FILE_ERR(in_HotFolderPath);
                    break;
                case GCSDKErrorCode.GCSDK_ICC_PROFILE_ERR:
                    Display_GCSDK_ICC_PROFILE_ERR(in_HotFolderPath);
                    break;
                case GCSDKErrorCode.GCSDK_PRINTER_NOT_FOUND:
                    Display_GCSDK_PRINTER_NOT_FOUND(in_HotFolderPath, in_PrinterName);
                    break;
                case GCSDKErrorCode.GCSDK_NO_MATCH_GCR_AND_PRINTER:
                    Display_GCSDK_NO_MATCH_GCR_AND_PRINTER(in_HotFolderPath, in_PrinterName);
                    break;
                case GCSDKErrorCode.GCSDK_IMAGE_NOT_SUPPORTED:
                    Display_GCSDK_IMAGE_NOT_SUPPORTED(in_ImageFileName);
                    break;
                case GCSDKErrorCode.GCEPS_NO_MATCH_GCR_AND_PRINTER:
                    Display_GCEPS_NO_MATCH_GCR_AND_PRINTER(in_HotFolderPath, in_PrinterName);
                    break;
                case GCSDKErrorCode.GCSDK_PRINTER_IS_NOT_READY_FOR_PRINT:
                case GCSDKErrorCode.GCEPS_PRINT_ERROR:
                    Display_GCEPS_PRINTER_ERR();
                    break;
                case GCSDKErrorCode.GCEPS_PRINT_OFFLINE:
                    Display_GCEPS_PRINTER_OFFLINE();
                    break;
                case GCSDKErrorCode.GCEPS_FILE_RDWR_ERR:
                    Display_GCEPS_FILE_RDWR_ERR();
                    break;

                case GCSDKErrorCode.GCSDK_NO_ERR:
                    break;

                case GCSDKErrorCode.GCSDK_PRINT_PARAM_ERR:
                case GCSDKErrorCode.GCSDK_OUTPUT_SPECIFY_ERR:
                case GCSDKErrorCode.GCSDK_WORK_FOLDER_ERR:
                case GCSDKErrorCode.GCSDK_ERR_UNKNOWN:
                default:
                    Display_GCSDK_ERR_UNKNOWN();
                    break;
            }
        }

		/// <summary>
		/// Runs after a print run. For each job it writes COL5 and COL6 of the job's row and a
		/// tooltip on the status cell, then removes the selected rows. Rows are removed only after
		/// the loop so every UIIndex still points at its row while codes are written. It then
		/// closes the progress dialog, re-enables the form, restarts the timer and clears
		/// m_printingState.
		/// </summary>
		public void EndThreadProc()
		{
			DataTable	dtbFolder = (DataTable)DataGridViewFolder.DataSource;

			// Multi-select lets the loop mark several rows for removal.
			DataGridViewFolder.MultiSelect = true;
			// Windows clears the selection when MultiSelect changes, Mono does not: only the rows
			// selected below may be removed.
			DataGridViewFolder.ClearSelection();

			// 遅延行削除が発生するのでGCSDKのエラーを記録しておいて、終了後に削除する。
			// ついでにStatusカラムの正常終了時の初期化もやっておこう。
			for (int i = 0; i < m_printDataList.Count; i++)
			{
				CPrintData	pdata = m_printDataList[i];
					
				// Index 5 is COL6, the status text, and 4 is COL5, the code; both are reset before
				// the job's own code is applied.
				dtbFolder.Rows[pdata.UIIndex][5] = string.Empty;
				dtbFolder.Rows[pdata.UIIndex][4] = GCSDKErrorCode.GCSDK_NO_ERR;

				// エラーの場合
				if (GCSDKErrorCode.GCSDK_NO_ERR != pdata.ErrorCode)
				{
					dtbFolder.Rows[pdata.UIIndex][5] = sErrorDisplay;
					
					if (GCSDKErrorCode.GCEPS_PRINT_OFFLINE == pdata.ErrorCode)
					{
						dtbFolder.Rows[pdata.UIIndex][5] = sGcsdk_Status_Not_Connect;
					}
					dtbFolder.Rows[pdata.UIIndex][4] = pdata.ErrorCode;
				}
				// Only GCR-file and ICC-profile errors select the row, so those folders are
				// dropped from the list below. A user cancel restores a clear status, and the
				// GCSDK parameter, output, work-folder and unknown codes leave the tooltip as it
				// was.
				switch (pdata.ErrorCode)
				{
						case GCSDKErrorCode.GCSDK_PRINT_PARAM_ERR:			// GCSDKエラー
						case GCSDKErrorCode.GCSDK_OUTPUT_SPECIFY_ERR:		// GCSDKエラー
						case GCSDKErrorCode.GCSDK_WORK_FOLDER_ERR:			// GCSDKエラー
						case GCSDKErrorCode.GCSDK_ERR_UNKNOWN:				// GCSDKエラー
							break;

						case GCSDKErrorCode.GCSDK_NO_ERR:
							DataGridViewFolder[5, pdata.UIIndex].ToolTipText = string.Empty;
							break;
						case GCSDKErrorCode.GCSDK_PRINTER_NOT_FOUND:		// GCSDKエラー
							DataGridViewFolder[5, pdata.UIIndex].ToolTipText = sGcsdk_printer_not_found;
							break;
						case GCSDKErrorCode.GCSDK_GCR_FILE_ERR:			// GCSDKエラー
							DataGridViewFolder.Rows[pdata.UIIndex].Selected = true;
							break;
						case GCSDKErrorCode.GCSDK_NO_MATCH_GCR_AND_PRINTER:// GCSDKエラー
							DataGridViewFolder[5, pdata.UIIndex].ToolTipText = sGcsdk_no_match_gcr_and_printer;
							break;
						case GCSDKErrorCode.GCSDK_IMAGE_NOT_SUPPORTED:		// GCSDKエラー
							DataGridViewFolder[5, pdata.UIIndex].ToolTipText = sGcsdk_image_not_supported;
							break;
						case GCSDKErrorCode.GCSDK_ICC_PROFILE_ERR:			// GCSDKエラー
							DataGridViewFolder.Rows[pdata.UIIndex].Selected = true;
							break;
						case GCSDKErrorCode.GCSDK_PRINTER_IS_NOT_READY_FOR_PRINT:	// GCEPSエラー
						case GCSDKErrorCode.GCEPS_PRINT_ERROR:				// GCEPSエラー
							DataGridViewFolder[5, pdata.UIIndex].ToolTipText = sGceps_printer_err;
							break;
						case GCSDKErrorCode.GCEPS_PRINT_OFFLINE:            // GCEPSエラー
							DataGridViewFolder[5, pdata.UIIndex].ToolTipText = sGcsdk_Status_Not_Connect;
							break;
						case GCSDKErrorCode.GCEPS_NO_MATCH_GCR_AND_PRINTER:// GCEPSエラー
							DataGridViewFolder[5, pdata.UIIndex].ToolTipText = sGceps_no_match_gcr_and_printer;
							break;
						case GCSDKErrorCode.GCSDK_USER_CANCELED:			// GCSDKエラー
							dtbFolder.Rows[pdata.UIIndex][5] = string.Empty;		// Statusは特にキャンセル時は何もしない
							dtbFolder.Rows[pdata.UIIndex][4] = GCSDKErrorCode.GCSDK_NO_ERR;
							break;

						case GCSDKErrorCode.GCEPS_FILE_RDWR_ERR:			// GCEPSエラー
							DataGridViewFolder[5, pdata.UIIndex].ToolTipText = sGceps_File_RdWr_Err;
							break;

						default:
							break;
				}
			}

			// 終了したら、リストから削除する。
			foreach (DataGridViewRow row in DataGridViewFolder.SelectedRows)
			{
				if (!row.IsNewRow)
					DataGridViewFolder.Rows.Remove(row);
			}


			DataGridViewFolder.MultiSelect = false;

			// 印刷終了
            EndPrint();

			// 画面を有効化
			this.Enabled = true;

			// 再開
			Timer3Sec.Interval = TIMERINTERVAL;
			Timer3Sec.Start();

			m_printingState = false;

			// 選択リストが残ってる場合は先頭を選択状態にしておく
			if (DataGridViewFolder.Rows.Count > 0)
				DataGridViewFolder.Rows[DataGridViewFolder.CurrentCell.RowIndex].Selected = true;
		}

		/// <summary>
		/// Each tick stops the timer first so a long scan or a message box cannot re-enter. While
		/// printing it only rearms. With nothing to print, or after a folder was dropped for its
		/// .gcr count or because it vanished, it rearms and returns. Otherwise it starts a worker
		/// thread and leaves the timer stopped until EndThreadProc.
		/// </summary>
		private void Timer3Sec_Tick(object sender, System.EventArgs e)
		{
			// 監視処理を停止
			Timer3Sec.Stop();

			// 印刷処理中はスキップ
			if (m_printingState)
			{
				Timer3Sec.Interval = TIMERINTERVAL;
				Timer3Sec.Start();
				return;
			}

			MonitorHotFolderErrorCode	monitorRet = MonitorHotFolder();

			if (MonitorHotFolderErrorCode.MONITOR_FOLDER_NOT_FILE_EXIST == monitorRet)
			{
				// 再開.
				Timer3Sec.Interval = TIMERINTERVAL;
				Timer3Sec.Start();
				return;
			}

			if (MonitorHotFolderErrorCode.MONITOR_FOLDER_NO_GCR == monitorRet ||
				MonitorHotFolderErrorCode.MONITOR_FOLDER_SOME_GCR == monitorRet ||
				MonitorHotFolderErrorCode.MONITOR_FOLDER_FOLDER_WRONG_PATH == monitorRet)
			{
				// 再開.
				Timer3Sec.Interval = TIMERINTERVAL;
				Timer3Sec.Start();
				return;
			}

			// The worker gets the job list, the printer and driver pairs, the output folder, the
			// source-image option, the two appended display names and the window bounds; its
			// events call back into the methods above.
			CThreadProc ctp = new CThreadProc(this, m_printDataList, m_InstallListInfoRet, m_OutPutPrnPath, m_DeletePrintedSrcImage,
												sPRNSCF2000, sPRNSCF2100, this.Left, this.Top, this.Width, this.Height);
            ctp.myEventBeginPrint += new CThreadProc.MyEventHandlerBeginPrint(BeginPrint);
            ctp.myEventSet += new CThreadProc.MyEventHandlerSetValue(SetValue);
            ctp.myEventDisplayMessage += new CThreadProc.MyEventHandlerDisplayMessage(DisplayMessage);
            ctp.myEventEndPrint += new CThreadProc.MyEventHandlerEndPrint(EndPrint);
            ctp.myEventEndThreadProc += new CThreadProc.MyEventHandlerEndThreadProc(EndThreadProc);

			System.Threading.Thread thr = new System.Threading.Thread(new ThreadStart(ctp.ThreadProcPrint));
			thr.Start();
			m_printingState = true;
		}

		/// <summary>
		/// Scans the folders in grid order and builds m_printDataList with one job per supported
		/// image. A folder that has vanished or no longer holds exactly one .gcr shows a message,
		/// has its row deleted and ends the scan for this tick with the matching code. Returns
		/// NOT_FILE_EXIST when there are no rows or no images, and FILE_EXIST otherwise.
		/// </summary>
		private MonitorHotFolderErrorCode MonitorHotFolder()
		{
			// DataTable の準備とかも此処でやります。

			DataTable		dtbFolder = (DataTable)DataGridViewFolder.DataSource;

			int hotFoldersNum = dtbFolder.Rows.Count;

			if (hotFoldersNum <= 0)
			{
				return MonitorHotFolderErrorCode.MONITOR_FOLDER_NOT_FILE_EXIST;
			}

			// forms. ゴミ残ってたらクリア
			if (m_printDataList != null)
			{
				m_printDataList.Clear();
			}

			// forms.データテーブル確保
			m_printDataList = new List<CPrintData>();

			// ホットフォルダ分ループ
			for (int iFolder = 0; iFolder < dtbFolder.Rows.Count; ++iFolder)
			{
				DataRow		drowFolder = dtbFolder.Rows[iFolder];

				// The row's stored status code becomes each job's starting ErrorCode.
				GCSDKErrorCode		errCode = (GCSDKErrorCode)Enum.ToObject(typeof(GCSDKErrorCode), drowFolder["COL5"]);

				// forms. 画像ファイル、プリンタ名、コピー数、状態のエラーコードが必要
				// 状態のエラーコード：指定がなければ"GCSDK_NO_ERR"

				var folderPath = drowFolder["COL2"].ToString();

				// フォルダがなくなっていた場合はメッセージ出してリターン
				if (Directory.Exists(folderPath) == false)              // 2014.01.19追加
				{
					Display_NO_FOLDER_RELOADED(folderPath);
					// Deleting a row that was never accepted removes it from Rows at once, so the
					// scan returns instead of continuing with shifted indexes.
					dtbFolder.Rows[iFolder].Delete();
					return MonitorHotFolderErrorCode.MONITOR_FOLDER_FOLDER_WRONG_PATH;
				}

				DirectoryInfo	dirInfo = new DirectoryInfo(folderPath);

				// フォルダ内にあるファイルをゲット.
				FileInfo[]		fileInfoes = dirInfo.GetFiles("*.*", SearchOption.TopDirectoryOnly);

				// GCR ファイルをゲット.
				ArrayList	alGCRFiles = new ArrayList();
				foreach (FileInfo fileInfo in fileInfoes)
				{
					var ext = fileInfo.Extension;
					if (string.Empty != ext && ext.ToLower() == (".gcr").ToLower())
					{
						alGCRFiles.Add(fileInfo.FullName);
					}
				}

				// GCR は 1 つであることのチェック
				if (alGCRFiles.Count > 1)
				{
					Display_SOME_GCRS_ERR(folderPath);
					dtbFolder.Rows[iFolder].Delete();
					return MonitorHotFolderErrorCode.MONITOR_FOLDER_SOME_GCR;
				}

				// GCR は 1 つであることのチェック
				if (alGCRFiles.Count < 1)
				{
					Display_NO_GCR_ERR(folderPath);
					dtbFolder.Rows[iFolder].Delete();
					return MonitorHotFolderErrorCode.MONITOR_FOLDER_NO_GCR;
				}

				ArrayList	alSourceImages = new ArrayList();

				// GCR と画像とをゲット。
                {
                    // ファイル名順にソートする。
                    System.Array.Sort(fileInfoes, (f1,f2) =>
                    {
                        // String.CompareTo is culture-sensitive, so images are queued in culture
                        // order of their names, e.g. a.png, then B.png, then c.png.
                        return f1.Name.CompareTo(f2.Name);
                    }
                    );

                    foreach (FileInfo fileInfo in fileInfoes)
                    {
                        // ファイルの拡張子
                        var iExt = fileInfo.Extension;
                        if (iExt != string.Empty)
                        {
                            // 対応拡張子のファイルの場合は追加
                            foreach (string iTargetExt in m_TargetExtList)
                            {
                                if (iExt.ToLower() == iTargetExt.ToLower())
                                {
                                    alSourceImages.Add(fileInfo);
                                }
                            }
                        }
                    }
                    // forms. 画像ファイル数ループ
                    if (alSourceImages.Count <= 0)
                    {
                        // ファイルが１つもない
                        DataGridViewFolder[5, iFolder].Value = string.Empty;								// Status Icon Clear
                        DataGridViewFolder[5, iFolder].ToolTipText = string.Empty;                       // Status Tips Clear
                        drowFolder["COL5"] = GCSDKErrorCode.GCSDK_NO_ERR;
                        drowFolder["COL6"] = string.Empty;                                      // Status Clear
                    }

                    foreach (FileInfo imageInfo in alSourceImages)
                    {
                        CPrintData pData = new CPrintData();

                        // ホットフォルダのパス
                        pData.HotFolderPath = drowFolder["COL2"].ToString();
                        // GCR ファイルのパス
                        pData.GcrFilePath = (string)alGCRFiles[0];
                        // 画像ファイル名
                        pData.ImageFileName = imageInfo.Name;
                        // 画像ファイルのパス
                        pData.ImageFilePath = imageInfo.FullName;
                        // ジョブ名
                        pData.JobName = Path.GetFileNameWithoutExtension(imageInfo.FullName);
                        // プリンタ名
                        pData.PrinterName = drowFolder["COL3"].ToString();
                        // コピー数
                        var copies = Convert.ToUInt32(drowFolder["COL4"]);
                        pData.Copies = copies;

                        // prnファイルパス
                        pData.PrnFilePath = m_OutPutPrnPath + @"\" + Path.GetFileNameWithoutExtension(imageInfo.FullName) + ".prn";
                        if (pData.PrinterName.Equals(PRINTERSCF2000) || pData.PrinterName.Equals(PRINTERSCF2100))
                        {
                            pData.PrnFilePath = string.Empty;
                        }

                        // The grid row index, used by EndThreadProc to write the result back to
                        // the right row.
                        pData.UIIndex = iFolder;
                        pData.ErrorCode = errCode;

                        m_printDataList.Add(pData);
                    }
                }
			}

			if (0 >= m_printDataList.Count)
			{
				return MonitorHotFolderErrorCode.MONITOR_FOLDER_NOT_FILE_EXIST;
			}

			return MonitorHotFolderErrorCode.MONITOR_FOLDER_FILE_EXIST;
		}

		private void DataGridViewFolder_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
		}
		
		/// <summary>
		/// Only drops that carry file paths get the copy effect; any other drag keeps no effect and
		/// cannot be dropped.
		/// </summary>
		private void DataGridViewFolder_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
		}

		/// <summary>
		/// Adds each dropped directory in turn and skips plain files; AddFolderList returning false
		/// at the table limit stops the rest. Any exception exits the application, and finally
		/// restarts the timer in every case.
		/// </summary>
		private void DataGridViewFolder_DragDrop(object sender, DragEventArgs e)
		{
			Timer3Sec.Stop();

            try
            {
			    // ファイル以外は無効
			    string[] folders = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			    foreach (string folderName in folders)
			    {
				    // ファイルの場合はスキップ
				    if (!Directory.Exists(folderName))	continue;

				    // もし，GCR数１以外だった、重複したなどの場合はドラッグ＆ドロップのを中止
				    if (false == AddFolderList(folderName))
				    {
					    return;
				    }
			    }
            }
            catch
            {
                Application.Exit();
            }
			finally
			{
				Timer3Sec.Interval = TIMERINTERVAL;
				Timer3Sec.Start();
			}
		}

		private void MenuStripFileExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Commits a printer choice as soon as it changes, so CellValueChanged fires and the table
		/// holds the new printer without leaving the cell; other columns commit when editing ends.
		/// </summary>
		private void DataGridViewFolder_CurrentCellDirtyStateChanged(object sender, System.EventArgs e)
		{
			DataGridView obj = (DataGridView)sender;
			
			// プリンター選択は即時反映
			if (obj.CurrentCell.OwningColumn.Name == sPrinterNameCaption)
			{
				if( DataGridViewFolder.IsCurrentCellDirty == true)
				{
					DataGridViewFolder.CommitEdit(DataGridViewDataErrorContexts.Commit);
				}
			}
		}

		/// <summary>
		/// Normalises the copies cell: null, empty or below 1 becomes 1. Setting the value raises
		/// this event again, which then sees 1 and stops; e.g. 0 becomes 1 in two passes.
		/// </summary>
		private void DataGridViewFolder_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			var obj = (DataGridView)sender;

			Timer3Sec.Stop();

			try
			{
				if (obj.Columns[e.ColumnIndex].Name == sCopiesCaption)
				{
					if (null == obj.CurrentCell.Value)
					{
						obj.CurrentCell.Value = 1;
						return;
					}
					else if (string.Empty == obj.CurrentCell.Value.ToString())
					{
						obj.CurrentCell.Value = 1;
						return;
					}
					else
					{
						int val = int.Parse(obj.CurrentCell.Value.ToString());

						if (val < 1)
						{
							obj.CurrentCell.Value = 1;
							return;
						}
					}
				}
			}
			finally
			{
				// 再開
				Timer3Sec.Interval = TIMERINTERVAL;
				Timer3Sec.Start();
			}
		}

		private void MenuStripMain_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Timer3Sec.Stop();

			// イベントフォーカスをリセット
			this.DataGridViewFolder_EndEdit(sender);

			// 再開
			Timer3Sec.Interval = TIMERINTERVAL;
			Timer3Sec.Start();
		}

		/// <summary>
		/// Ends editing when the click falls below the last row. Example: a 23-pixel header and
		/// three 18-pixel rows give 77, so a click at y 100 commits the edit while one at y 50 does
		/// not.
		/// </summary>
		private void DataGridViewFolder_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Timer3Sec.Stop();


			//行の高さを取得
			var rowHeight = DataGridViewFolder.RowTemplate.Height;

			//行数を取得
			var rowCount = DataGridViewFolder.RowCount;

			//ヘッダの高さ
			var headerHeight = DataGridViewFolder.ColumnHeadersHeight;

			//DataGridView全体の高さ
			var allHeight = headerHeight + rowHeight * rowCount;

			//クリックされた座標とGridViewサイズの判定
			if (e.Y > allHeight)
			{
				// イベントフォーカスをリセット
				DataGridViewFolder_EndEdit(sender);
			}

			// 再開
			Timer3Sec.Interval = TIMERINTERVAL;
			Timer3Sec.Start();
		}

		private void FormMain_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Timer3Sec.Stop();

			// イベントフォーカスをリセット
			this.DataGridViewFolder_EndEdit(sender);

			// 再開
			Timer3Sec.Interval = TIMERINTERVAL;
			Timer3Sec.Start();
		}

		/// <summary>
		/// Returns the driver name for a printer, or an empty string when the printer cannot be
		/// opened or queried. GetPrinter is first called with no buffer only to learn the size
		/// needed, then again with a buffer of that size. After a successful open, finally closes
		/// the handle and frees the buffer on every path.
		/// </summary>
		public static string GetDriverName(string printerName)
		{
			//this is the out-bound handle to the printer
			//that the OpenPrinter call needs
			IntPtr lhPrinter;

			//attempt to open the printer
			if (OpenPrinter(printerName, out lhPrinter, IntPtr.Zero) == false)
			{
				return string.Empty;
			}

			//create a pointer which will be used
			//for the call to get the printer
			IntPtr buffer = IntPtr.Zero;

			try
			{
				//the first call to get printer will
				//fail because we're not passing the
				//needed memory reference yet
				//this call will be used to get the memory size needed
				int needed;
				GetPrinter(lhPrinter, 2, IntPtr.Zero, 0, out needed);

				//check to make sure we have a valid value back
				//from the call telling us how much memory we need
				if (needed <= 0)
				{
					return string.Empty;
				}

				//allocate the required memory
				buffer = Marshal.AllocHGlobal(needed);

				//make the call again, but pass the
				//point to the new block of memory
				//to be filled
				int useless;
				if (GetPrinter(lhPrinter, 2, buffer, needed, out useless) == false)
				{
					return string.Empty;
				}

				//Make a new structure, which is the type
				//expected for the call to GetPrinter
				PRINTER_INFO_2 printerInfo2 = (PRINTER_INFO_2)Marshal.PtrToStructure(buffer,
				   typeof(PRINTER_INFO_2));

				// PtrToStructure copies pDriverName into a managed string, so the value stays
				// valid after the buffer is freed.
				return printerInfo2.pDriverName;
			}
			finally
			{
				//close the printer
				ClosePrinter(lhPrinter);

				//if needed, free the allocated unmanaged memory
				if (buffer != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(buffer);
				}
			}
		}

        /// <summary>
        /// Both handled messages commit any grid edit before the form processes the click, so
        /// clicking the title bar or the form outside the grid stores a pending value.
        /// </summary>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                //非クライアント領域でマウスの左ボタンが押された
                case 0xA1:
                    //編集を確定する
                    this.DataGridViewFolder_EndEdit(null);
                    break;

                //マウスの左ボタンが押された
                case 0x201:
                    //編集を確定する
                    this.DataGridViewFolder_EndEdit(null);
                    break;
            }

            //メッセージの送出
            base.WndProc(ref m);
            return;

        }

        #region メッセージ
        /// <summary>
        /// Each helper pairs a resource string with the fixed caption msgCaption; helpers that take
        /// a path or printer name add labelled lines below the text.
        /// </summary>
        public DialogResult Display_NO_GARMENTCREATOR_ERR()
		{
			return MessageBox.Show(sNo_garmentcreator_err + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		public DialogResult Display_NO_PRINTER_ERR()
		{
			return MessageBox.Show(sNo_printer_err + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		public DialogResult Display_UNEXPECTED_ERR()
		{
			return MessageBox.Show(sUnexpected_err + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}
		public DialogResult Display_PRINTERLIST_ERR()
		{
			return MessageBox.Show(sPrinterlist_err + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}
		/// <summary>
		/// An empty path shows only the message; otherwise the path follows on its own line, shown
		/// with the information icon instead of the warning icon.
		/// </summary>
		public DialogResult Display_NO_GCR_ERR(string in_folderPath)
		{
			if (0 == in_folderPath.Length)
			{
				return MessageBox.Show(sNo_gcr_err + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			string		msg = string.Format("{0}\n{1} : {2}", sNo_gcr_err + "\n", sFolderNameCaption, in_folderPath);
			return MessageBox.Show(msg, msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
		public DialogResult Display_SOME_GCRS_ERR(string in_folderPath)
		{
			if (0 == in_folderPath.Length)
			{
				return MessageBox.Show(sSome_gcrs_err + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			string		msg = string.Format("{0}\n{1} : {2}", sSome_gcrs_err + "\n", sFolderNameCaption, in_folderPath);
			return MessageBox.Show(msg, msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
		public DialogResult Display_NO_SAVED_ERR()
		{
			return MessageBox.Show(sNo_saved_err + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		public DialogResult Display_FOLDER_LIMIT_ERR()
		{
			return MessageBox.Show(sFolder_limit_err + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
		public DialogResult Display_FOLDER_ADDED_ERR()
		{
			return MessageBox.Show(sFolder_added_err + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
		public DialogResult Display_NO_FOLDER_RELOADED(string in_FolderPath)
		{
			string		msg = string.Format("{0}\n{1} : {2}", sNo_folder_reloaded + "\n", sFolderPathCaption, in_FolderPath);
			return MessageBox.Show(msg, msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		public DialogResult Display_RESTRICT_APP_EXIT()
		{
			return MessageBox.Show(sRestrict_app_exit + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}
		public DialogResult Display_APP_SAVE_ERR()
		{
			return MessageBox.Show(sApp_save_err + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}
		public DialogResult Display_FOLDER_SAVE_ERR()
		{
			return MessageBox.Show(sFolder_save_err + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}
		public DialogResult Display_SAVE_PRN_CANCELED()
		{
			return MessageBox.Show(sPrn_save_cancel + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		public DialogResult Display_REMOVE_FOLDER_CONFIRM()
		{
			return MessageBox.Show(sRemove_folder_confirm + "\n", msgCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
		}
		public DialogResult Display_IMAGE_ALREADY_EXIST_ERR()
		{
			return MessageBox.Show(sAlready_ImageFile_exist_err + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}
		public DialogResult Display_GCEPS_PRINTER_ERR()
		{
			return MessageBox.Show(sGceps_printer_err + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}
		public DialogResult Display_GCEPS_PRINTER_OFFLINE()
		{
			return MessageBox.Show(sGcsdk_Status_Not_Connect + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}
        public DialogResult Display_GCEPS_FILE_RDWR_ERR()
        {
            return MessageBox.Show(sGceps_File_RdWr_Err + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
		public DialogResult Display_GCEPS_NO_MATCH_GCR_AND_PRINTER(string in_folderPath, string in_printerName)
		{
			string		msg = string.Format("{0}\n{1} : {2}\n{3} : {4}", 
											sGceps_no_match_gcr_and_printer + "\n", sFolderPathCaption, in_folderPath,
											sPrinterNameCaption, in_printerName);
			return MessageBox.Show(msg, msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Returns None without showing a dialog.
		/// </summary>
		public DialogResult Display_GCSDK_NO_ERR()
		{
			return DialogResult.None;
		}
		/// <summary>
		/// The cancel, print-parameter and work-folder helpers all show the generic unknown-error
		/// message.
		/// </summary>
		public DialogResult Display_GCSDK_USER_CANCELED()
		{
			return Display_GCSDK_ERR_UNKNOWN();
		}
		public DialogResult Display_GCSDK_PRINTER_NOT_FOUND(string in_folderPath, string in_printerName)
		{
			string		msg = string.Format("{0}\n{1} : {2}\n{3} : {4}", 
											sGcsdk_printer_not_found + "\n", sFolderPathCaption, in_folderPath,
											sPrinterNameCaption, in_printerName);
			return MessageBox.Show(msg, msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		public DialogResult Display_GCSDK_PRINT_PARAM_ERR()
		{
			return Display_GCSDK_ERR_UNKNOWN();
		}
		public DialogResult Display_GCSDK_WORK_FOLDER_ERR()
		{
			return Display_GCSDK_ERR_UNKNOWN();
		}
		public DialogResult Display_GCSDK_GCR_FILE_ERR(string in_folderPath)
		{
			string		msg = string.Format("{0}\n{1} : {2}", sGcsdk_gcr_file_err + "\n", sFolderPathCaption, in_folderPath);
			return MessageBox.Show(msg, msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		public DialogResult Display_GCSDK_NO_MATCH_GCR_AND_PRINTER(string in_folderPath, string in_printerName)
		{
			string		msg = string.Format("{0}\n{1} : {2}\n{3} : {4}", 
											sGcsdk_no_match_gcr_and_printer + "\n", sFolderPathCaption, in_folderPath,
											sPrinterNameCaption, in_printerName);
			return MessageBox.Show(msg, msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		public DialogResult Display_GCSDK_IMAGE_NOT_SUPPORTED(string in_fileName)
		{
			string		msg = string.Format("{0}\n{1} : {2}", sGcsdk_image_not_supported + "\n", sImageFileNameCaption, in_fileName);
			return MessageBox.Show(msg, msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		public DialogResult Display_GCSDK_ICC_PROFILE_ERR(string in_folderPath)
		{
			string		msg = string.Format("{0}\n{1} : {2}", sGcsdk_icc_profile_err + "\n", sFolderPathCaption, in_folderPath);
			return MessageBox.Show(msg, msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		public DialogResult Display_GCSDK_ERR_UNKNOWN()
		{
			return MessageBox.Show(sGcsdk_err_unknown + "\n", msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}
		#endregion

		/// <summary>
		/// Clicking a header commits any pending edit; sorting is off for every column, so the
		/// click does nothing else.
		/// </summary>
		private void DataGridViewFolder_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			this.DataGridViewFolder_EndEdit(sender);
		}
	}
}
