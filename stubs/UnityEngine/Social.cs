// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (not Unity's code): calls are handed on to
// the active platform; the default one has no signed-in user and reports no score.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }

    internal sealed class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
        public bool authenticated => false;
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        // Setting null brings back the default platform.
        public static ISocialPlatform Active { get => active ??= new Local(); set => active = value; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}
