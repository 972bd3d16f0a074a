/*
 * Downloads files by source URL and runs at most _maxActiveSlots transfers at once. Each task is
 * held in one of four collections keyed by its URL: StartDownload puts it in _scheduled, Update
 * moves it to _active and ticks it, and Complete, which is subscribed to each task's taskFinished,
 * files it under _completed or _failed. Update takes finished tasks out of _active on a later
 * pass. A coroutine started in Start moves _failed tasks back to _scheduled every 60 seconds.
 */
using Analytics;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace DLC.Downloader
{
	public class MonoDownloader : MonoSingleton<MonoDownloader>
	{
		/// <summary>
		/// Complete keeps retrying a failed task until its CurrentAttempt goes above this value.
		/// </summary>
		public const int MAX_ATTEMPTS_TO_LOAD = 5;

        /// <summary>
        /// Keeps the retry loop in AddFailedToShedule running; it is set true in Start.
        /// </summary>
        private bool needWorkCorutine = false;

        [SerializeField]
		private int _maxActiveSlots = 3;

		/// <summary>
		/// Waiting tasks, keyed by source URL; Update starts them in the order the dictionary
		/// enumerates them.
		/// </summary>
		private Dictionary<string, DownloaderTask> _scheduled = new Dictionary<string, DownloaderTask>();

		private Dictionary<string, DownloaderTask> _active = new Dictionary<string, DownloaderTask>();

		/// <summary>
		/// Holds URLs only until the end of the next Update, which takes them out of _active and
		/// then clears this list.
		/// </summary>
		private List<string> _completed = new List<string>();

		/// <summary>
		/// Failed tasks that are under the attempt limit; they stay here until the next retry pass.
		/// </summary>
		private Dictionary<string, DownloaderTask> _failed = new Dictionary<string, DownloaderTask>();

		public int ActiveSlots
		{
			get
			{
				return _active.Count;
			}
		}

		private bool HasScheduledTasks
		{
			get
			{
				return _scheduled.Count > 0;
			}
		}

		/// <summary>
		/// Completed URLs are not counted, so this total shrinks as downloads finish.
		/// </summary>
		public int TotalTasks
		{
			get
			{
				return ActiveSlots + _scheduled.Count + _failed.Count;
			}
		}

		/// <summary>
		/// Averages over every task, counting queued and failed tasks as zero. For example, two
		/// active tasks at 0.5 and 1.0 plus two scheduled tasks give 1.5 / 4 = 0.375.
		/// </summary>
		public float Progress
		{
			get
			{
				float progress = 0f;
				foreach (DownloaderTask task in _active.Values)
				{
					if (!task.Stopped)
					{
						progress += task.Request.progress;
					}
				}
				// Guards against dividing by zero when nothing is queued; in that case the result
				// is 0.
				if (TotalTasks > 0)
				{
					progress /= TotalTasks;
				}
				return progress;
			}
		}

		/// <summary>
		/// Turns on the retry flag before starting the coroutine, because the coroutine's loop only
		/// runs while the flag is true.
		/// </summary>
		private void Start()
		{
            needWorkCorutine = true;
            StartCoroutine(AddFailedToShedule());
		}

		/// <summary>
		/// Returns the existing task when the URL is already queued, running or waiting to retry,
		/// and then the callback is not attached. A URL already in _completed returns null.
		/// </summary>
		public DownloaderTask StartDownload(string from, string to, System.Action<DownloaderTask> callback)
		{
			if (!HasTask(from))
			{
				// Creates the target folder up front, so the task can later write into it.
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				DownloaderTask downloaderTask = new DownloaderTask(from, to);
				_scheduled.Add(from, downloaderTask);
				// Routes the finish event back here for sorting. The caller's callback is attached
				// separately and only when the task is new.
				downloaderTask.taskFinished += Complete;
                downloaderTask.taskFinishedSucsess += callback;
				return downloaderTask;
			}
			return getTask(from);
		}

		public DownloaderTask StartDownload(string from, string to)
		{
			return StartDownload(from, to, null);
		}

		/// <summary>
		/// Queues a task the caller has already built. No success callback is attached here.
		/// </summary>
		public void StartDownload(DownloaderTask task)
		{
			if (!HasTask(task.From))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(task.To));
				_scheduled.Add(task.From, task);
				task.taskFinished += Complete;
			}
		}

		/// <summary>
		/// Does nothing for a URL this downloader does not hold. Otherwise it stops the task and
		/// removes the URL from every collection.
		/// </summary>
		public void StopDownload(DownloaderTask task)
		{
			if (HasTask(task.From))
			{
				task.StopTask();
				_active.Remove(task.From);
				_scheduled.Remove(task.From);
				_completed.Remove(task.From);
				_failed.Remove(task.From);
			}
		}

		/// <summary>
		/// Lookup order is scheduled, then active, then failed. A URL found only in _completed
		/// gives null.
		/// </summary>
		private DownloaderTask getTask(string key)
		{
			return (!_scheduled.ContainsKey(key)) ? ((!_active.ContainsKey(key)) ? ((!_failed.ContainsKey(key)) ? null : _failed[key]) : _active[key]) : _scheduled[key];
		}

		/// <summary>
		/// Ticks the active tasks, fills the free slots, and then takes out of _active the tasks
		/// that Complete has moved to _failed or _completed.
		/// </summary>
		private void Update()
		{
			if (ActiveSlots > 0)
			{
				foreach (DownloaderTask task in _active.Values)
				{
					task.Update();
				}
			}
			// Each StartTask call removes one entry from _scheduled, so this loop ends once the
			// slots are full or the queue is empty.
			while (HasScheduledTasks && ActiveSlots < _maxActiveSlots)
			{
				StartTask(_scheduled.First().Value);
			}
			foreach (DownloaderTask value in _failed.Values)
			{
				_active.Remove(value.From);
			}
			foreach (string item in _completed)
			{
				_active.Remove(item);
			}
			_completed.Clear();
		}

		/// <summary>
		/// Runs from a task's taskFinished event. The task leaves _active only on a later Update.
		/// </summary>
		private void Complete(DownloaderTask task)
		{
			// Any task past 5 attempts counts as completed, which stops the retries.
			if (task.IsSuccesfull || task.CurrentAttempt > MAX_ATTEMPTS_TO_LOAD)
			{
				_completed.Add(task.From);
			}
			else
			{
				_failed.Add(task.From, task);
			}
		}

        /// <summary>
        /// Every 60 seconds, moves all failed tasks back to the queue and empties _failed.
        /// </summary>
        private IEnumerator AddFailedToShedule()
        {
            while (needWorkCorutine)
            {
                foreach (DownloaderTask value in _failed.Values)
                {
                    // A URL waiting here counts in HasTask, so it cannot have been queued again.
                    _scheduled.Add(value.From, value);
                }
                _failed.Clear();
                yield return new WaitForSeconds(60);
            }
        }

		/// <summary>
		/// Checks the slot count again, so a direct call cannot go over _maxActiveSlots.
		/// </summary>
		private void StartTask(DownloaderTask task)
		{
			if (ActiveSlots < _maxActiveSlots)
			{
				_scheduled.Remove(task.From);
				_active.Add(task.From, task);
				task.Start();
			}
		}

		/// <summary>
		/// Checks all four collections. This is why StartDownload returns the existing task instead
		/// of adding a duplicate key.
		/// </summary>
		public bool HasTask(string key)
		{
			return _active.ContainsKey(key) || _scheduled.ContainsKey(key) || _failed.ContainsKey(key) || _completed.Contains(key);
		}
	}
}
