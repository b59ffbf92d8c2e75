using System;

namespace BrariVan.Core.ServiceManagement
{
	#region RequestProgress Class

	/// <summary>
	/// Immutable snapshot of a request's progress; only the constructors set values.
	/// </summary>
	public partial class RequestProgress
	{
		#region Fields

		private RequestState _state;

		#endregion

		#region Constructors

		/// <summary>
		/// Default snapshot: id -1 marks no real request, and Done is true with state Waiting, so
		/// pollers treat it as finished.
		/// </summary>
		public RequestProgress() :
			this(-1, null, null, null, null, 0, 0, null, true, RequestState.Waiting)
		{
		}

		#endregion

		#region Protected CONSTRUCTORS

		/// <summary>
		/// Subclasses add request-specific data; all base values are fixed here and exposed
		/// read-only.
		/// </summary>
		protected RequestProgress(
			int requestId,
			object requestCreator,
			DateTime? dateBegan,
			DateTime? dateEnded,
			string message,
			double percentComplete,
			int visualEventsCountdown,
			object result,
			bool done,
			RequestState state)
		{
			RequestId = requestId;
			RequestCreator = requestCreator;
			DateBegan = dateBegan;
			DateEnded = dateEnded;
			Message = message;
			PercentComplete = percentComplete;
			VisualEventsCountdown = visualEventsCountdown;
			Result = result;
			Done = done;
			_state = state;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the id of the request.
		/// </summary>
		public int RequestId { get; private set; }

		/// <summary>
		/// Gets the object of the request creator.
		/// </summary>
		public object RequestCreator { get; private set; }

		/// <summary>
		/// Gets the date/time at which the request began.
		/// </summary>
		public DateTime? DateBegan { get; private set; }

		/// <summary>
		/// Gets the date/time at which the request ended.
		/// </summary>
		public DateTime? DateEnded { get; private set; }

		/// <summary>
		/// Gets the message of the request.
		/// </summary>
		public string Message { get; private set; }

		/// <summary>
		/// Gets the percent completion value (a value from 0-100).
		/// </summary>
		public double PercentComplete { get; private set; }

		/// <summary>
		/// Gets the number of visual events to be emitted. 
		/// If 0, no more events will be emitted (i.e. the request is complete).
		/// </summary>
		public int VisualEventsCountdown { get; private set; }

		/// <summary>
		/// Gets the value returned by the underlying request.
		/// </summary>
		public object Result { get; private set; }

		/// <summary>
		/// Gets a Boolean indicating whether the request is done.
		/// </summary>
		public bool Done { get; private set; }

		/// <summary>
		/// Gets the current state of the request.
		/// </summary>
		public RequestState State
		{
			get { return _state; }
		}

		#endregion
	}

	#endregion
}
