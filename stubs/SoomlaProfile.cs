// Stand-in for the social sign-in and sharing SDK, whose service can't be reached here: logins and
// stories make no network call. A story is printed, and each result comes on the next frame
// through a behaviour in the engine's scene, since callers subscribe after they call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Profile
{
    public enum Provider
    {
        GOOGLE
    }

    public enum SocialActionType
    {
        UPDATE_STORY
    }

    public class UserProfile
    {
    }

    public static class ProfileEvents
    {
        public static Action<UserProfile, string> OnLoginFinished;
        public static Action<Provider, SocialActionType, string> OnSocialActionFinished;
        public static Action<Provider, SocialActionType, string, string> OnSocialActionFailed;
    }

    public static class SoomlaProfile
    {
        /// <summary>
        /// The providers that a finished login has left logged in.
        /// </summary>
        public static readonly HashSet<Provider> loggedIn = new HashSet<Provider>();

        public static void Initialize()
        {
        }

        public static bool IsLoggedIn(Provider provider)
        {
            return loggedIn.Contains(provider);
        }

        public static void Login(Provider provider)
        {
            NextFrame(() =>
            {
                loggedIn.Add(provider);
                ProfileEvents.OnLoginFinished?.Invoke(new UserProfile(), string.Empty);
            });
        }

        public static void UpdateStory(Provider provider, string message, string name, string caption, string description, string link, string pictureUrl, string payload, object reward)
        {
            NextFrame(() =>
            {
                Console.WriteLine("story to " + provider + ": " + message + " " + link);
                ProfileEvents.OnSocialActionFinished?.Invoke(provider, SocialActionType.UPDATE_STORY, payload);
            });
        }

        static void NextFrame(Action result)
        {
            new GameObject("ProfileResult").AddComponent<ProfileResult>().result = result;
        }
    }

    /// <summary>
    /// Raises one result in its first Update, then leaves the scene.
    /// </summary>
    class ProfileResult : MonoBehaviour
    {
        internal Action result;

        void Update()
        {
            Destroy(gameObject);
            result();
        }
    }
}
