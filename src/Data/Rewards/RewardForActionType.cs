namespace Modules.App.Data.Rewards
{
    /// <summary>
    /// What a reward was given for.
    /// </summary>
    public enum RewardForActionType
    {
        BonusForSocialAction,
        GiftFromFriend,
        CompletedHardTutorial,
        PowerUpInSoftTutorial
    }
}
