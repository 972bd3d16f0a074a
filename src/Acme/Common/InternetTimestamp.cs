using System.Collections;
using UnityEngine;
using Zenject;

namespace Acme.Common
{
	/// <summary>
	/// Keeps a server time and advances it locally by realtime since the fetch, so no request is
	/// needed per read.
	/// </summary>
	public class InternetTimestamp : ITimestamp, ITickable
	{		
		/// <summary>
		/// The timestamp
		/// </summary>
		private long _timestamp;
		/// <summary>
		/// The time since startup
		/// </summary>
		private float _timeSinceStartup;

		private readonly string _timeApiUrl;

		private readonly AsyncProcessor _asyncHandler;
		private readonly ITimestampParser _parser;

		private readonly CommonSignal.OnTimeFetched _onTimeFetched;

		[Inject]
		public InternetTimestamp(CommonSignal.OnTimeFetched onTimeFetched, AsyncProcessor asyncHandler, ITimestampParser parser, string timeApiUrl)
		{			
			_onTimeFetched = onTimeFetched;

			_asyncHandler = asyncHandler;
			_parser = parser;

			_timeApiUrl = timeApiUrl;
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
		/// </value>
		public bool IsValid { get; private set; }

		/// <summary>
		/// Gets the timestamp.
		/// </summary>
		/// <value>
		/// The timestamp.
		/// </value>
		public long Timestamp 
		{ 
			get
			{ 
				// Example: fetched 1000 at startup second 20.0; at 25.7 this returns 1000 + 5 =
				// 1005, since the cast truncates.
				return _timestamp + (long)(Time.realtimeSinceStartup - _timeSinceStartup);
			} 
			private set
			{ 
				_timestamp = value; 
			} 
		}

		/// <summary>
		/// The async processor is driven from Zenject ticks; nothing runs unless Tick is called.
		/// </summary>
		public void Tick()
		{
			if (_asyncHandler.IsRunning)
				_asyncHandler.Tick();
		}
		
		/// <summary>
		/// Refresh timestamp from server.
		/// </summary>
		public void Refresh()
		{
			_asyncHandler.Process(GetTime());
		}

		/// <summary>
		/// Refresh timestamp from server after some time.
		/// </summary>
		public void Refresh(float delay)
		{
			// Delays shorter than half a second are raised to 0.5.
			_asyncHandler.Process(WaitAndRefresh(Mathf.Max(delay, .5f)));
		}

		private IEnumerator WaitAndRefresh(float delay)
		{
			yield return CoRoutineUtil.WaitSeconds(delay);
			yield return GetTime();
		}

		/// <summary>
		/// Sends the HTTP request and initializes the timestamp.
		/// </summary>
		private IEnumerator GetTime()
		{
			// Invalidated first so listeners never read the previous time while a fetch is pending
			// or after it fails.
			IsValid = false;
			Timestamp = -1;

			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_onTimeFetched.Fire(IsValid, Timestamp);
				yield break;
			}

			WWW http = new WWW(_timeApiUrl);
			
			yield return http;
			
			while (!http.isDone)
				yield return null;
			
			if (!string.IsNullOrEmpty(http.text) && string.IsNullOrEmpty(http.error))
			{
				IsValid = _parser.Parse(http.text);

				// Startup time and timestamp are captured together; the getter relies on both
				// belonging to the same fetch.
				_timeSinceStartup = Time.realtimeSinceStartup;
				_timestamp = _parser.Timestamp;
			}
			
			// Fires on both success and failure; on failure IsValid is false and Timestamp is -1
			// plus elapsed seconds.
			_onTimeFetched.Fire(IsValid, Timestamp);
		}
	}
}
