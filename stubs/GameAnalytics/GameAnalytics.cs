// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): no device here, design events are printed and kept.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<string> DesignEvents = new List<string>();

        static GameAnalytics() { Engine.Resetting += DesignEvents.Clear; }

        public static void NewDesignEvent(string eventName) { Design(eventName); }

        public static void NewDesignEvent(string eventName, float eventValue) { Design(eventName + " = " + eventValue); }

        static void Design(string text)
        {
            DesignEvents.Add(text);
            Console.WriteLine("[GameAnalytics] design: " + text);
        }
    }
}
