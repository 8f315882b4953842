/*
 * Result and state codes shared by FormMain, CThreadProc and CGCSDKWrapper. GCSDKErrorCode holds
 * the SDK's own results (the values the native library returns) followed by the checks the
 * program makes itself; it is stored in the grid's Int16 status column.
 */
namespace GCEPS
{
	public enum GCSDKErrorCode : short
	{
		GCSDK_NO_ERR							= 0,
		GCSDK_USER_CANCELED						= 1,
		GCSDK_PRINT_PARAM_ERR					= 2,
		GCSDK_OUTPUT_SPECIFY_ERR				= 3,
		GCSDK_WORK_FOLDER_ERR					= 4,
		GCSDK_GCR_FILE_ERR						= 5,
		GCSDK_ICC_PROFILE_ERR					= 6,
		GCSDK_PRINTER_NOT_FOUND					= 7,
		GCSDK_NO_MATCH_GCR_AND_PRINTER			= 8,
		GCSDK_IMAGE_NOT_SUPPORTED				= 9,
		GCSDK_PRINTER_IS_NOT_READY_FOR_PRINT	= 10,
		GCSDK_ERR_UNKNOWN						= 11,

		GCEPS_NO_MATCH_GCR_AND_PRINTER			= 101,
		GCEPS_PRINT_ERROR						= 102,
		GCEPS_PRINT_OFFLINE						= 103,
		GCEPS_FILE_RDWR_ERR						= 104,
	}

	/// <summary>
	/// Where a job's source image goes: 0 is the state of a job that has not been handled yet.
	/// </summary>
	public enum AfterPrintMode
	{
		FOLDER_COMPLETED	= 0,
		FOLDER_CANCEL,
		FOLDER_ERROR,
		FOLDER_OFFLINE,
	}

	/// <summary>
	/// The Preferences choice for a printed source image, saved as its number in Settings.ini.
	/// </summary>
	public enum PostPrintedSourceImage
	{
		POST_SOURCE_TRUSH		= 0,
		POST_SOURCE_DELETE		= 1,
		POST_SOURCE_OVERWRITE	= 2,
		POST_SOURCE_AUTOAPPEND	= 3,
	}

	public enum PrePrintErrorCode
	{
		PREPRINT_NOT_ERR	= 0,
		PREPRINT_PRINTER_ERR,
		PREPRINT_PRINTER_OFFLINE,
		PREPRINT_WAIT,
		PREPRINT_CANCEL,
	}

	public enum APP_EXIT_ERROR_CODE
	{
		APP_EXIT_NO_ERROR	= 0,
		APP_EXIT_SYSTEM_ERROR,
	}

	public enum AddHotFolderErrorCode
	{
		ADD_FOLDER_NO_ERR	= 0,
		ADD_FOLDER_OVERLAP,
		ADD_FOLDER_WRONG_PATH,
		ADD_FOLDER_NO_GCR,
		ADD_FOLDER_SOME_GCR,
		ADD_FOLDER_IMAGE_EXIST,
		ADD_FOLDER_LIMIT_ERR,
		ADD_FOLDER_UNKNOWN_ERR,
	}

	public enum MonitorHotFolderErrorCode
	{
		MONITOR_FOLDER_FILE_EXIST	= 0,
		MONITOR_FOLDER_NOT_FILE_EXIST,
		MONITOR_FOLDER_FOLDER_WRONG_PATH,
		MONITOR_FOLDER_NO_GCR,
		MONITOR_FOLDER_SOME_GCR,
	}

	public enum WriteAppSettingErrorCode
	{
		WRITE_APPSET_NO_ERR	= 0,
		WRITE_APPSET_UNKNOWN_ERR,
	}

	public enum WriteFolderSettingErrorCode
	{
		WRITE_FOLDERSET_NO_ERR	= 0,
		WRITE_FOLDERSET_UNKNOWN_ERR,
	}
}
