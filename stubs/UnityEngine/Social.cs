// Stand-in for Unity's social platforms: Social with no account here (sign-in fails, reports answer false); it prints what was asked.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool underage { get; }
        string userName { get; }
        string id { get; }
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
        DateTime lastReportedDate { get; }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            /// <summary>
            /// Prints the request and always answers false, as if sign-in failed; the real Social
            /// passes this to the device's social platform, which can sign the user in.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                Host.WriteLine("[social] authenticate: no account");
                callback?.Invoke(false);
            }
            public bool underage => false;
            public string userName => "";
            public string id => "";
        }

        static readonly ILocalUser user = new LocalUser();
        public static ILocalUser localUser => user;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Host.WriteLine("[social] report score " + score + " to " + board + ": not signed in");
            callback?.Invoke(false);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Host.WriteLine("[social] report progress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture) + ": not signed in");
            callback?.Invoke(false);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Host.WriteLine("[social] load achievements: none");
            callback?.Invoke(new IAchievement[0]);
        }
    }
}
