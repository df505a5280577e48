// Stand-in for the Umeng analytics service: each call prints a line.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Engine.print("Analytics start, channel " + channelId);
        }

        public static void Event(string eventId)
        {
            Engine.print("Analytics event " + eventId);
        }

        public static void Event(string eventId, string label)
        {
            Engine.print("Analytics event " + eventId + " " + label);
        }
    }
}
