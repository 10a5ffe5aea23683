// Stand-in for the Umeng analytics plug-in: keeps and logs the events it is sent.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static readonly List<string> Events = new List<string>();

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Debug.Log("[umeng] start " + channelId); }
        public static void SetLogEnabled(bool value) { }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Events.Add(eventId);
            Debug.Log("[umeng] " + eventId);
        }
    }
}
