/*
 * Keeps the current player's social level and points in step with the per-level item tables held
 * in SocialModel. Points go up or down in memory only. A level is passed when the points reach the
 * Exp of the last item of the player's current level; that Exp is then subtracted and the level
 * rises by one. Every change dispatches the points-changed signal, but only SetSocialData and
 * SocialLevelUp save the player.
 */
using Modules.App.Controller.Commands.Base;
using Modules.App.Data.Socials;
using System.Collections.Generic;

namespace Modules.App.Controller.Commands
{
    public class SocialCommands : CommandsBase
    {
        public SocialCommands()
        {
        }

        public void SetSocialData(int socialLevel, int socialPoints)
        {
            var player = _appInject.PlayerModel.CurrentPlayer;

            player.SocialLevel = socialLevel;

            //save progress
            player.SocialPoints = socialPoints;
            _appInject.PlayerCommands.SaveLocalPlayer();

            //signal
            _appInject.PlayerSocialPointsChangedSignal.Dispatch(player.SocialPoints);
        }

        public void AddSocialPoint(int value)
        {
            var player = _appInject.PlayerModel.CurrentPlayer;
            // Nothing is saved here; the new total persists only when a later call saves the local
            // player.
            player.SocialPoints += value;

            _appInject.PlayerSocialPointsChangedSignal.Dispatch(player.SocialPoints);
        }

        public void RemoveSocialPoint(int value)
        {
            var player = _appInject.PlayerModel.CurrentPlayer;
            player.SocialPoints -= value;
            // Points are clamped at zero: 5 points minus 8 gives -3, which is stored as 0.
            if (player.SocialPoints < 0)
            {
                //zero
                player.SocialPoints = 0;
            }
            _appInject.PlayerSocialPointsChangedSignal.Dispatch(player.SocialPoints);
        }

        public int[] GetSocialLevel(int numberLevel)
        {
            var player = _appInject.PlayerModel.CurrentPlayer;

            List<SocialItem> items = _appInject.SocialModel.GetLevel(player.SocialLevel);

            // The array has one slot per item of the player's current level, in list order, and
            // holds each item's Exp.
            int[] sequence = new int[items.Count];
            for (int index = 0; index < sequence.Length; index++)
            {
                sequence[index] = items[index].Exp;
            }
            return sequence;
        }

        public bool CheckSocialLevelUp()
        {
            var player = _appInject.PlayerModel.CurrentPlayer;

            List<SocialItem> items = _appInject.SocialModel.GetLevel(player.SocialLevel);
            // The last item of the current level holds the Exp needed to leave that level.
            SocialItem lastItem = items[items.Count - 1];

            if (lastItem.Exp <= player.SocialPoints)
            {
                SocialLevelUp();
                return true;
            }
            return false;
        }

        public void SocialLevelUp()
        {
            var player = _appInject.PlayerModel.CurrentPlayer;

            //level up
            List<SocialItem> items = _appInject.SocialModel.GetLevel(player.SocialLevel);
            SocialItem lastItem = items[items.Count - 1];

            // Extra points carry over: 130 points against a last Exp of 100 leaves 30 at the next
            // level. Only one level is gained per call, even if the remainder already reaches the
            // next threshold.
            player.SocialPoints = player.SocialPoints - lastItem.Exp;
            player.SocialLevel++;

            //save
            _appInject.PlayerCommands.SaveLocalPlayer();

            // social point
            _appInject.PlayerSocialPointsChangedSignal.Dispatch(player.SocialPoints);
        }
    }
}
