// Stand-in for Unity's social platform interfaces (UnityEngine.SocialPlatforms): the local user and achievements.
using System;

namespace UnityEngine.SocialPlatforms {
    public interface IUserProfile {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }
}
