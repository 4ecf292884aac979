/*
 * Serializable base user record holding identity, display name, photo, avatar sprite and level
 * progress; the constructor starts LastUnlockedLevel at 1 rather than 0.
 */
using System;
using UnityEngine;

namespace Modules.App.Data.Users
{
    [System.Serializable]
    public class User
    {
        public string                       Id;
        public string                       UserId;
        public string                       Name;
        public bool                         isFakeName;
        public bool                         IsRTL;
        public string                       Photo;
        public Sprite                       Avatar;
        public int                          LastUnlockedLevel;
        public bool                         IsSilhouette;

        public User()
        {
            LastUnlockedLevel = 1;
        }
    }
}
