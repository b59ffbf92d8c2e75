using System;

namespace BrariVan.Core.ServiceManagement
{
	/// <summary>
	/// Wraps the progress of a request
	/// </summary>
	[Serializable]
	public partial class RequestProgress
	{
		/// <summary>
		/// Null unless the request failed. Check it together with RequestState.
		/// </summary>
		private ServiceManagementException _exception;
		private RequestState _requestState;
		private string _description;
		/// <summary>
		/// FilesMerged, FilesFailed and FilesSkipped are independent counters. Nothing here keeps
		/// them consistent with NumberOfFilesLeftToMerge.
		/// </summary>
		private int _filesMerged;
		private int _filesFailed;
		private int _filesSkipped;

		/// <summary>
		/// Error (if any) generated while processing the request
		/// </summary>
		public ServiceManagementException Exception
		{
			get { return _exception; }
			set { _exception = value; }
		}

		/// <summary>
		/// Current state of the request
		/// </summary>
		public RequestState RequestState
		{
			get { return _requestState; }
			set { _requestState = value; }
		}

		/// <summary>
		/// A text description for the current state of the request
		/// </summary>
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// Number of files that were successfully merged in the merge process
		/// </summary>
		public int FilesMerged
		{
			get { return _filesMerged; }
			set { _filesMerged = value; }
		}

		/// <summary>
		/// Number of files that failed to merge in the merge process
		/// </summary>
		public int FilesFailed
		{
			get { return _filesFailed; }
			set { _filesFailed = value; }
		}

		/// <summary>
		/// Number of files that were skipped in the merge process
		/// </summary>
		public int FilesSkipped
		{
			get { return _filesSkipped; }
			set { _filesSkipped = value; }
		}
	}

	/// <summary>
	/// Wraps the progress of an asset discovery request
	/// </summary>
	[Serializable]
	public class AssetDiscoveryRequestProgress : RequestProgress
	{ }

	/// <summary>
	/// Wraps the progress of an audit request
	/// </summary>
	[Serializable]
	public class AuditRequestProgress : RequestProgress
	{ }

	/// <summary>
	/// Wraps the progress of a merge request
	/// </summary>
	[Serializable]
	public class MergeRequestProgress : RequestProgress
	{
		private int _numberOfFilesLeftToMerge;
		private string _fileBeingMerged;
		private string _logFile;

		/// <summary>
		/// Number of files that still have to be merged
		/// </summary>
		public int NumberOfFilesLeftToMerge
		{
			get { return _numberOfFilesLeftToMerge; }
			set { _numberOfFilesLeftToMerge = value; }
		}

		/// <summary>
		/// Name of the file that is currently being merged
		/// </summary>
		public string FileBeingMerged
		{
			get { return _fileBeingMerged; }
			set { _fileBeingMerged = value; }
		}

		/// <summary>
		/// Full path of the log file
		/// </summary>
		public string LogFile
		{
			get { return _logFile; }
			set { _logFile = value; }
		}
	}
}
