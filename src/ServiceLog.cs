using System;
using BrariVan.Utility.Common;

namespace BrariVan.Core.ServiceManagement
{
	/// <summary>
	/// Used to wrap a specific type's log
	/// </summary>
	[Serializable]
	public class ServiceLog
	{
		private string _filePath = String.Empty;
		/// <summary>
		/// Host defaults to the local machine name when the object is created, so a log built on
		/// one host keeps that name after serialization.
		/// </summary>
		private string _host = SystemUtility.GetHostName();
		private string _content = String.Empty;

		/// <summary>
		/// The path of the file that holds the logging content
		/// </summary>
		public string FilePath
		{
			get { return _filePath; }
			set { _filePath = value; }
		}

		/// <summary>
		/// The host that the logging refers to
		/// </summary>
		public string Host
		{
			get { return _host; }
			set { _host = value; }
		}

		/// <summary>
		/// The logging content
		/// </summary>
		public string Content
		{
			get { return _content; }
			set { _content = value; }
		}

		public ServiceLog()
		{ }

		/// <summary>
		/// Host keeps its local default here. Set it explicitly if the log belongs to another
		/// machine.
		/// </summary>
		public ServiceLog(string logPath, string logContent)
		{
			FilePath = logPath;
			Content = logContent;
		}
	}
}
