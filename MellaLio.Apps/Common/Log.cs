/*
 * Sends analytics events through Analytics.TrackEvent from Microsoft.Azure.Mobile.Analytics
 * without making the caller wait. Each public Info and Error overload funnels into a private Event
 * overload. That overload hands EventBase a callback that builds the property dictionary, starting
 * with the current user's id from Singleton when asked. EventBase runs the callback and the
 * tracking call on a thread-pool task and discards any exception, so logging never blocks or fails
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Azure.Mobile.Analytics;

namespace MellaLio.Apps.Common
{
	public static class Log
	{
		public static void Info(string eventName, bool includeUserId = true)
		{
			Event(eventName, includeUserId);
		}

		public static void Info(string eventName, bool includeUserId = true, params KeyValuePair<string, string>[] properties)
		{
			Event(eventName, includeUserId, properties);
		}

		public static void Info(string eventName, bool includeUserId = true, params Tuple<string, string>[] properties)
		{
			Event(eventName, includeUserId, properties);
		}

		public static void Error(string eventName, bool includeUserId = true, params KeyValuePair<string, string>[] properties)
		{
			Event(eventName, includeUserId, properties);
		}

		public static void Error(string eventName, bool includeUserId = true, params Tuple<string, string>[] properties)
		{
			Event(eventName, includeUserId, properties);
		}

		/// <summary>
		/// The event name comes from the compile-time type argument, not the runtime type.
		/// Error(ex) with ex declared as Exception logs "Exception", while an argument typed
		/// MellaLioException logs "MellaLioException". The message goes in a "Message" property.
		/// </summary>
		public static void Error<T>(T exception) where T : Exception
		{
			Event(typeof(T).Name, true, new KeyValuePair<string, string>("Message", exception.Message));
		}

		private static void EventBase(string eventName, Func<IDictionary<string, string>> buildDictionary = null)
		{ 
			// The dictionary is built inside the task, so Singleton.Current.Id is read when the
			// task runs rather than when the call is made.
			Task.Run(() => 
			{
				try 
				{
					IDictionary<string, string> dico = buildDictionary?.Invoke();
			
					Analytics.TrackEvent(eventName, dico);
				}
				catch (Exception) 
				{
				}
			});
		}

		private static void Event(string eventName, bool includeUserId = true)
		{
			EventBase(eventName, () => 
			{ 
				IDictionary<string, string> dico = null;

				// Without a user id no dictionary is built at all, and TrackEvent receives null
				// properties.
				if (includeUserId)
				{
					dico = BaseDico(includeUserId);
				} 

				return dico;
			});
		}

		private static void Event(string eventName, bool includeUserId = true, params KeyValuePair<string, string>[] properties)
		{
			EventBase(eventName, () =>
			{
				IDictionary<string, string> dico = BaseDico(includeUserId);

				// Add throws on a key already present, such as a "UserId" property when
				// includeUserId has added one. The catch in EventBase then swallows it and that
				// event is not sent.
				foreach (KeyValuePair<string, string> item in properties)
				{
					dico.Add(item.Key, item.Value);
				}

				return dico;
			});
		}

		private static void Event(string eventName, bool includeUserId = true, params Tuple<string, string>[] properties)
		{
			EventBase(eventName, () =>
			{
				IDictionary<string, string> dico = BaseDico(includeUserId);

				foreach (Tuple<string, string> item in properties)
				{
					dico.Add(item.Item1, item.Item2);
				}

				return dico;
			});
		}

		private static IDictionary<string, string> BaseDico(bool includeUserId = true)
		{
			IDictionary<string, string> dico = new Dictionary<String, String>();

			if (includeUserId)
			{
				// A null or blank id is left out.
				if (!string.IsNullOrWhiteSpace(Singleton.Current.Id))
					dico.Add("UserId", Singleton.Current.Id);
			}

			return dico;
		}
    }
}
