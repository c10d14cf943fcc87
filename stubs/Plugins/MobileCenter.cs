// Stand-in for Microsoft.Azure.Mobile and Microsoft.Azure.Mobile.Analytics (Mobile Center SDK), a telemetry
// service that can't be had here: once started with Analytics, it writes each event and custom property as a
// line of its log (MELLALIO_ANALYTICS_LOG, else analytics.log beside the program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Azure.Mobile
{
    public static class MobileCenter
    {
        internal static readonly string LogPath = Environment.GetEnvironmentVariable("MELLALIO_ANALYTICS_LOG") ?? Path.Combine(AppContext.BaseDirectory, "analytics.log");
        private static readonly object gate = new object();
        internal static bool AnalyticsStarted;

        public static void Start(string appSecret, params Type[] services)
        {
            AnalyticsStarted |= services.Contains(typeof(Analytics.Analytics));
            Write($"start {appSecret} {string.Join(",", services.Select(s => s.Name))}");
        }

        public static void SetCustomProperties(CustomProperties properties)
        {
            Write("properties " + Format(properties.Values));
        }

        internal static string Format(IDictionary<string, string> values)
        {
            return values == null ? "" : string.Join(" ", values.Select(v => $"{v.Key}={v.Value}"));
        }

        internal static void Write(string line)
        {
            lock (gate)
            {
                File.AppendAllText(LogPath, $"{DateTime.Now:O} {line}{Environment.NewLine}");
            }
        }
    }

    public class CustomProperties
    {
        internal Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        public CustomProperties Set(string key, string value)
        {
            Values[key] = value;
            return this;
        }
    }
}

namespace Microsoft.Azure.Mobile.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (MobileCenter.AnalyticsStarted)
            {
                MobileCenter.Write($"event {name} {MobileCenter.Format(properties)}");
            }
        }
    }
}
