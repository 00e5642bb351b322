// Stand-in for the Unity Analytics Heatmap plug-in (UnityAnalyticsHeatmap): HeatmapEvent.Send would
// send a positional event to the analytics service; here it writes the event as one log line.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace UnityAnalyticsHeatmap
{
    public static class HeatmapEvent
    {
        public static void Send(string eventName, Vector3 v, Dictionary<string, object> options = null)
        {
            CultureInfo ic = CultureInfo.InvariantCulture;
            string line = "[Heatmap] " + eventName + " x=" + v.x.ToString(ic) + " y=" + v.y.ToString(ic) + " z=" + v.z.ToString(ic);
            if (options != null)
                foreach (KeyValuePair<string, object> kv in options)
                    line += " " + kv.Key + "=" + System.Convert.ToString(kv.Value, ic);
            Debug.Log(line);
        }
    }
}
