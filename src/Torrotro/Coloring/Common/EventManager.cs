/*
 * Routes string-named events to typed listener delegates kept in one shared static table.
 * AddListener checks through OnListenerAdding that every handler for an event has the same
 * delegate type, then combines it into the stored multicast delegate. RemoveListener checks
 * through OnListenerRemoving, subtracts the handler and drops the entry once none remain.
 * Broadcast looks the event up and casts the stored delegate to the Callback type that matches its
 * arguments, throwing when they differ. A helper GameObject created when the class is first used
 * calls Cleanup on every scene load, so only events listed in permanentMessages keep their
 * listeners across scenes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Torrotro.Coloring.Common
{
	[Obsolete]
	public static class EventManager
	{
		/// <summary>
		/// Initialised on first use of the class, so the helper object and its scene-load hook
		/// exist before any listener is added; nothing else reads this field.
		/// </summary>
		private static MessengerHelper messengerHelper = new GameObject("MessengerHelper").AddComponent<MessengerHelper>();

		/// <summary>
		/// Table of current events and their corresponding listeners with their corresponding listeners
		/// </summary>
		/// <remarks>
		/// We use delegate so that we can store virtually any type of object.
		/// </remarks>
		public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

		/// <summary>
		/// List of events which will survive a call to Cleanup().
		/// </summary>
		/// <remarks>
		/// We store the string's and not the types themselves due to the error filtering.
		/// </remarks>
		public static List<string> permanentMessages = new List<string>();

		///<summary>
		///Mark an event to survive when calling Messenger.Cleanup(). This call should typically be made only once per event on class construction.  
		///</summary>
		///<param name="eventType"> The name of the event type to mark as permanent. </param>
		public static void MarkAsPermanent(string eventType)
		{
			// Duplicates are added again, but Cleanup only checks membership, so a repeated name
			// has no further effect.
			permanentMessages.Add(eventType);
		}


		/// <summary>
		/// Clean up the event/listener table so that all events which are not marked as permanent are removed. 
		/// </summary>
		/// <remarks>
		/// Typically called when a Scene is loaded.
		/// </remarks>
		public static void Cleanup()
		{
			// Keys are gathered first and removed after the loop, because removing from a
			// Dictionary while enumerating it throws.
			var messagesToRemove = new List<string>();

			foreach (var eventPair in eventTable)
			{
				bool wasFound = false;

				// Linear search over the permanent names for each event; an event named in the
				// list keeps its listeners.
				foreach (var eventType in permanentMessages)
				{
					if (eventPair.Key == eventType)
					{
						wasFound = true;
						break;
					}
				}

				if (!wasFound)
					messagesToRemove.Add(eventPair.Key);
			}

			foreach (var s in messagesToRemove)
			{
				eventTable.Remove(s);
			}
		}


		/// <summary>
		/// Logs each event name next to the string form of its stored delegate.
		/// </summary>
		public static void PrintEventTable()
		{
			Debug.Log("\t\t\t=== MESSENGER PrintEventTable ===");

			foreach (KeyValuePair<string, Delegate> pair in eventTable)
			{
				Debug.Log("\t\t\t" + pair.Key + "\t\t" + pair.Value);
			}

			Debug.Log("\n");
		}


		/// <summary>
		/// Thrown by the broadcast checks when an event is unknown or its listeners have a
		/// different delegate type than the caller.
		/// </summary>
		public class BroadcastException : Exception
		{
			public BroadcastException(string msg) : base(msg) { }
		}

		/// <summary>
		/// Thrown by the listener checks when a handler's delegate type differs from the stored
		/// one, or when removing from an unknown or empty event.
		/// </summary>
		public class ListenerException : Exception
		{
			public ListenerException(string msg) : base(msg) { }
		}


		public static void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
		{
			// A null entry is inserted so the indexer read in AddListener finds the key; combining
			// null with the handler then yields the handler alone.
			if (!eventTable.ContainsKey(eventType))
			{
				eventTable.Add(eventType, null);
			}

			Delegate d = eventTable[eventType];
			// Types must match exactly: with a Callback<int> already stored, adding a
			// Callback<string> to the same event throws and leaves the table unchanged.
			if (d != null && d.GetType() != listenerBeingAdded.GetType())
			{
				throw new ListenerException(string.Format("Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}", eventType, d.GetType().Name, listenerBeingAdded.GetType().Name));
			}
		}


		public static void OnListenerRemoving(string eventType, Delegate listenerBeingRemoved)
		{
			// Removal throws in three cases: the event is unknown, its entry is null, or the
			// stored delegate type differs from the handler's.
			if (eventTable.ContainsKey(eventType))
			{
				Delegate currentDel = eventTable[eventType];

				if (currentDel == null)
				{
					throw new ListenerException(string.Format("Attempting to remove listener with for event type \"{0}\" but current listener is null.", eventType));
				}
				else if (currentDel.GetType() != listenerBeingRemoved.GetType())
				{
					throw new ListenerException(string.Format("Attempting to remove listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being removed has type {2}", eventType, currentDel.GetType().Name, listenerBeingRemoved.GetType().Name));
				}
			}
			else
			{
				throw new ListenerException(string.Format("Attempting to remove listener for type \"{0}\" but Messenger doesn't know about this event type.", eventType));
			}
		}


		public static void OnListenerRemoved(string eventType)
		{
			// Dropping the key once the last handler is gone makes HasListener false again and
			// makes Broadcast with requireListeners throw for this event.
			if (eventTable[eventType] == null)
			{
				eventTable.Remove(eventType);
			}
		}


		public static void OnBroadcasting(string eventType, bool requireListeners = true)
		{
			// An event that has an entry of any delegate type passes; only a missing key with
			// requireListeners set throws.
			if (!eventTable.ContainsKey(eventType) && requireListeners)
			{
				throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but no listener found. Try marking the message with Messenger.MarkAsPermanent.", eventType));
			}
		}


		public static BroadcastException CreateBroadcastSignatureException(string eventType)
		{
			return new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventType));
		}

		/// <summary>
		/// True as long as the event has a table entry; OnListenerRemoved deletes entries that
		/// become empty.
		/// </summary>
		public static bool HasListener(string eventType)
		{
			return eventTable.ContainsKey(eventType);
		}

		//--------------------------------------------------------------
		// AddListener implementation:
		//--------------------------------------------------------------
		public static void AddListener(string eventType, Callback handler)
		{
			OnListenerAdding(eventType, handler);
			// Handlers run in the order they were added; if one throws, the ones after it are not
			// called.
			eventTable[eventType] = (Callback)eventTable[eventType] + handler;
		}

		public static void AddListener<T>(string eventType, Callback<T> handler)
		{
			OnListenerAdding(eventType, handler);
			eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
		}

		public static void AddListener<T, U>(string eventType, Callback<T, U> handler)
		{
			OnListenerAdding(eventType, handler);
			eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
		}

		public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler)
		{
			OnListenerAdding(eventType, handler);
			eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
		}

		//--------------------------------------------------------------
		// RemoveListener implementation:
		//--------------------------------------------------------------
		public static void RemoveListener(string eventType, Callback handler)
		{
			OnListenerRemoving(eventType, handler);
			// Subtraction removes the last registration of this handler, and a handler that was
			// never added leaves the delegate unchanged; when the result is null,
			// OnListenerRemoved deletes the key.
			eventTable[eventType] = (Callback)eventTable[eventType] - handler;
			OnListenerRemoved(eventType);
		}

		public static void RemoveListener<T>(string eventType, Callback<T> handler)
		{
			OnListenerRemoving(eventType, handler);
			eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
			OnListenerRemoved(eventType);
		}

		public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler)
		{
			OnListenerRemoving(eventType, handler);
			eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
			OnListenerRemoved(eventType);
		}

		public static void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler)
		{
			OnListenerRemoving(eventType, handler);
			eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;
			OnListenerRemoved(eventType);
		}

		//--------------------------------------------------------------
		// Broadcast implementation:
		//--------------------------------------------------------------
		public static void Broadcast(string eventType, bool requireListeners = true)
		{
			OnBroadcasting(eventType, requireListeners);

			Delegate d;
			// With requireListeners false, an unknown event is ignored, and an entry of another
			// delegate type such as Callback<int> is skipped instead of throwing.
			if (eventTable.TryGetValue(eventType, out d))
			{
				var callback = d as Callback;

				if (callback != null)
				{
					callback();
				}
				else if (requireListeners)
				{
					throw CreateBroadcastSignatureException(eventType);
				}
			}
		}

		public static void BroadcastNotRequire<T>(string eventType, T arg1)
		{
			// A missing event is tolerated here, but an entry whose type is not Callback<T> still
			// throws, unlike the parameterless Broadcast with requireListeners false.
			OnBroadcasting(eventType, false);

			Delegate d;
			if (eventTable.TryGetValue(eventType, out d))
			{
				var callback = d as Callback<T>;

				if (callback != null)
				{
					callback(arg1);
				}
				else
				{
					throw CreateBroadcastSignatureException(eventType);
				}
			}
		}

		public static void Broadcast<T>(string eventType, T arg1)
		{
			// Throws if nobody has registered the event, and also if the stored delegate is not
			// exactly Callback<T>; for example, broadcasting an int to Callback<long> listeners
			// fails.
			OnBroadcasting(eventType);

			Delegate d;
			if (eventTable.TryGetValue(eventType, out d))
			{
				var callback = d as Callback<T>;

				if (callback != null)
				{
					callback(arg1);
				}
				else
				{
					throw CreateBroadcastSignatureException(eventType);
				}
			}
		}

		public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
		{
			OnBroadcasting(eventType);

			Delegate d;
			if (eventTable.TryGetValue(eventType, out d))
			{
				var callback = d as Callback<T, U>;

				if (callback != null)
				{
					callback(arg1, arg2);
				}
				else
				{
					throw CreateBroadcastSignatureException(eventType);
				}
			}
		}

		public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
		{
			OnBroadcasting(eventType);

			Delegate d;
			if (eventTable.TryGetValue(eventType, out d))
			{
				var callback = d as Callback<T, U, V>;

				if (callback != null)
				{
					callback(arg1, arg2, arg3);
				}
				else
				{
					throw CreateBroadcastSignatureException(eventType);
				}
			}
		}
	}

	/// <summary>
	/// Scene hook for EventManager: it persists across scene loads and clears the non-permanent
	/// events whenever a scene is loaded.
	/// </summary>
	public sealed class MessengerHelper : MonoBehaviour
	{
		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
			SceneManager.sceneLoaded += OnSceneWasLoaded;
		}

		private void OnSceneWasLoaded(Scene scene, LoadSceneMode mode)
		{
			// Runs for additive loads too, since the load mode is not checked.
			EventManager.Cleanup();
		}
	}
}
