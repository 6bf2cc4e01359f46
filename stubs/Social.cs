// Stand-in for UnityEngine.Social and the platform behind Google Play Games (UnityEngine.SocialPlatforms):
// scores and achievements are recorded, reported done and printed.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    public class Local
    {
        public readonly Dictionary<string, long> scores = new();
        public readonly HashSet<string> achievements = new();

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            Debug.Log("social score " + score + " on " + board);
            // Every report succeeds here with no signed-in user, unlike Google Play Games, which
            // requires one.
            callback?.Invoke(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100) achievements.Add(achievementID);
            Debug.Log("social achievement " + achievementID + " " + progress);
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.Local Active = new SocialPlatforms.Local();
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
    }
}
