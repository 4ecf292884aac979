/*
 * Serializable player record that extends User with session, currency, lives, bonus, social and
 * rate-prompt fields. Construction runs User() first, so a new player starts with
 * LastUnlockedLevel 1, social level 1 and DefaultAmountLifes lives. Every other field keeps its
 * language default of zero, false or null.
 */
using System;
using Common.Utils;
using Modules.App.Data.RateUs;

namespace Modules.App.Data.Users
{
    [Serializable]
    public class Player : User
    {
        public const int DefaultAmountLifes = 5;
        public const int NumberTutorialsLevels = 5;

        public string Token;
        public int LastServerId;
        public string OriginalId;

        /// <summary>
        /// Contains the number of latest message request sequence number with the server.
        /// </summary>
        public int MessageSeq;
        public int Lifes;
        public int Coins; 
        public int SocialPoints;
        public int SocialLevel;
        public int NumberConnectViber;
        public int NumberConnectGuest;
        public bool HasHookLife;
        public bool IsFreeCoinsShowed;
        public bool IsAskedTypeSession;
        public long TimeToFullLifes;
		public long TimeToFullLifesServer;
		public int IndexBonus;
        public long TimeNextBonus;
        public string CountryCode;
        public bool IsActivateNextLevel;
        public bool IsMoveToNextNode;
        public RateUsChoice RateUsChoice;
        public long PreviousRatusShowingDate;

        public int numberInApps;
        public int LoginGuestCount;
        public int LoginViberCount;

        public bool isTester;

        // For security purpose
        public string Hash;

        /// <summary>
        /// Sets SocialLevel and Lifes to non-zero starting values. IndexBonus and MessageSeq are
        /// set to the zero they would already hold.
        /// </summary>
        public Player()
        {
            SocialLevel = 1;
            Lifes = DefaultAmountLifes;
            IndexBonus = 0;
            MessageSeq = 0;
        }
    }
}
