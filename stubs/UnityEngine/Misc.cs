// Stand-in for the game engine: WWW (a real HTTP GET), Analytics (one log line an event), and the Video namespace.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
    public class WWW : CustomYieldInstruction {
        static readonly HttpClient http = new HttpClient();
        readonly Task request;
        byte[] data = new byte[0];
        string failure;

        public WWW(string url) {
            request = Task.Run(async () => {
                try {
                    using (HttpResponseMessage response = await http.GetAsync(url)) {
                        data = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                } catch (Exception e) {
                    failure = e.Message;
                }
            });
        }

        public bool isDone => request.IsCompleted;
        public string text => isDone ? Encoding.UTF8.GetString(data) : "";
        public string error => isDone ? failure : null;
        public override bool keepWaiting => !isDone;
    }
}

namespace UnityEngine.Analytics {
    public static class Analytics {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Debug.Log("Analytics.CustomEvent " + customEventName + " {" +
                string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(kv => kv.Key + ": " + kv.Value)) + "}");
    }
}

namespace UnityEngine.Video {
    // The scripts import this namespace but use none of its types; this marker only makes the namespace exist.
    internal static class VideoNamespace { }
}
