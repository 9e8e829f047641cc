// Stands in for UnityEngine.Analytics.AnalyticsEvent: each standard event prints one line
// "[analytics] EventName key=value ..." through Debug.Log and answers AnalyticsResult.Ok.
// Nothing is sent, queued or rate-limited.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Only Ok exists in this stub; Unity's AnalyticsResult also has failure values such as
    /// NotInitialized and InvalidData.
    /// </summary>
    public enum AnalyticsResult { Ok }

    public static class AnalyticsEvent
    {
        public static AnalyticsResult GameStart(IDictionary<string, object> eventData = null)
            => Send("GameStart", null, eventData);

        public static AnalyticsResult GameOver(string name = null, IDictionary<string, object> eventData = null)
            => Send("GameOver", name, eventData);

        public static AnalyticsResult LevelStart(string name, IDictionary<string, object> eventData = null)
            => Send("LevelStart", name, eventData);

        public static AnalyticsResult LevelComplete(string name, IDictionary<string, object> eventData = null)
            => Send("LevelComplete", name, eventData);

        public static AnalyticsResult LevelFail(string name, IDictionary<string, object> eventData = null)
            => Send("LevelFail", name, eventData);

        static AnalyticsResult Send(string eventName, string levelName, IDictionary<string, object> eventData)
        {
            var sb = new StringBuilder("[analytics] ").Append(eventName);
            if (levelName != null) sb.Append(" level_name=").Append(levelName);
            if (eventData != null)
                foreach (var kv in eventData)
                    sb.Append(' ').Append(kv.Key).Append('=').Append(System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
            Debug.Log(sb.ToString());
            return AnalyticsResult.Ok;
        }
    }
}
