// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): sign-in answers Host.SignedIn.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine
{
    /// <summary>The social platform: one local user, signed in only when Authenticate is answered by Host.SignedIn = true.</summary>
    public static class Social
    {
        sealed class LocalUser : ILocalUser, ISocialPlatform
        {
            internal bool signedIn;

            public string userName => Host.UserName;
            // No art here: a signed-in user's avatar is a blank placeholder image.
            public Texture2D image => signedIn ? avatar : null;
            public bool authenticated => signedIn;
            public ILocalUser localUser => this;

            public void Authenticate(Action<bool> callback)
            {
                signedIn = Host.SignedIn;
                callback(signedIn);
            }
        }

        static readonly LocalUser user = new LocalUser();
        static readonly Texture2D avatar = new Texture2D(96, 96);

        public static ILocalUser localUser => user;
        public static ISocialPlatform Active => user;

        internal static void Reset()
        {
            user.signedIn = false;
        }
    }
}
