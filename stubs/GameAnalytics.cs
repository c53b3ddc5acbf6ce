// Stand-in for GameAnalytics (GameAnalyticsSDK), the analytics service, which is not rebuilt here: it
// prints each progression event.
using System;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start, Complete }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01) => Console.WriteLine($"analytics {progressionStatus} {progression01}");

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score) => Console.WriteLine($"analytics {progressionStatus} {progression01} {score}");
    }
}
