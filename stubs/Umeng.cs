// Stands in for the Umeng analytics SDK: each call prints one line, and nothing is sent.
using System;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Console.WriteLine("analytics: start " + appKey + " " + channelId); }
        public static void onPause() { Console.WriteLine("analytics: pause"); }
        public static void onResume() { Console.WriteLine("analytics: resume"); }
        public static void onKillProcess() { Console.WriteLine("analytics: kill"); }
    }
}
