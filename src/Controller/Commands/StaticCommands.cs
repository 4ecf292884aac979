/*
 * Builds the in-memory game models from the configuration data held in StaticModel. After the
 * constants and the social experience table are applied, a fresh reward list is started. The
 * friend-gift reward, the social-action rewards and one reward per tutorial level are then added
 * to it. Levels are built from the journey locations, and each level is paired with its saved
 * result from the SQL game service when one exists. Tutorial levels are gathered in that same
 * pass. Finally the external coin packs and the internal coin-priced purchases are registered in
 * the store.
 */
using System.Collections.Generic;

using Modules.App.Data.Levels;
using Modules.App.Data.Resources;
using Modules.App.Services.Resource.Sprites.Const;
using Modules.App.Data.Journeys;
using Modules.App.Data.Purchases;
using Modules.App.Data.Rewards;
using Modules.App.Data.Socials;
using Modules.App.Data.Tutorial;
using Modules.App.Services.Network.Data;
using Modules.App.Controller.Commands.Base;
using Modules.App.Services.SQLite.Wrap;
using Modules.App.Helpers;
using Modules.App.Models;

namespace Modules.App.Controller.Commands {
    public class StaticCommands : CommandsBase {

        public StaticCommands() {

        }

        /// <summary>
        /// Initialize Static Data
        /// </summary>
        public void InitializeStaticData() {
            // This runs before the steps below, which read values from ConstantStatic.
            Services.Network.Data.ConstantStatic.ApplyConstantsStatic(_appInject.StaticModel);
            ApplyStaticSocialExp();

            // A new list replaces any earlier one, so re-running initialization does not duplicate
            // rewards. The social-reward and tutorial steps below append to this list, so they
            // must come after this line.
            _appInject.RewardModel.RewardsList = new List<Reward>();

            _appInject.TimeLifeController.UpdateTimeline();

            ApplyStaticSocialRewards();
            ApplyStaticLevels();
            ApplyStaticStorePurchases();
        }

        #region Static Social

        /// <summary>
        /// Rebuilds SocialModel from the static experience rows. With no rows it returns before
        /// Reset, so any social data already loaded stays in place.
        /// </summary>
        private void ApplyStaticSocialExp() {
            SocialItemStatic[] static_s = _appInject.StaticModel.SocialExp;
            if (static_s == null || static_s.Length == 0) {
                return;
            }


            _appInject.SocialModel.Reset();

            SocialItem[] social_s = new SocialItem[static_s.Length];
            for (int index = 0; index < static_s.Length; index++) {
                social_s[index] = new SocialItem();
                social_s[index].Id      = static_s[index].id;
                social_s[index].SubLevel= static_s[index].sublevel;
                social_s[index].Exp     = static_s[index].exp;

                // Each item is also registered under the row's level number. The flat Items array
                // set below keeps all rows in input order.
                _appInject.SocialModel.AddItemWithLevel(static_s[index].level, social_s[index]);
            }
            _appInject.SocialModel.Items = social_s;
        }

        /// <summary>
        /// The friend-gift reward is always added first, even when there are no social-action rows.
        /// Each row then becomes one reward.
        /// </summary>
        private void ApplyStaticSocialRewards() {
            // gifts from friends
            SocialRewardGift();
            // for other social actions
            SocialRewardStatic[] reward_static_s = _appInject.StaticModel.SocialRewards;
            if (reward_static_s == null || reward_static_s.Length == 0) {
                return;
            }

            for (int index = 0; index < reward_static_s.Length; index++) {
                SocialRewardStatic reward_static = reward_static_s[index];

                Reward reward = new Reward();
                reward.Resource = new VirtualResource();
                // Every row is marked as a social-action bonus, whatever resource it grants.
                reward.RewardForAction = RewardForActionType.BonusForSocialAction;
                reward.Id               = reward_static.id;
                reward.Tag              = reward_static.tag;
                reward.Title            = reward_static.title;
                reward.Description      = reward_static.description;
                // The resource comes from the first positive field, checked in this order: gold,
                // then lives, then power-ups. For example, a row with gold 50 and lives 2 becomes
                // 50 Coins. A row with none of these keeps the default VirtualResource.
                if (reward_static.reward_gold > 0) {
                    reward.Resource.Type   = VirtualResourceType.Coins;
                    reward.Resource.Amount = reward_static.reward_gold;
                }
                else if (reward_static.reward_life > 0) {
                    reward.Resource.Type   = VirtualResourceType.Lifes;
                    reward.Resource.Amount = reward_static.reward_life;
                }
                else if (reward_static.powerup != null && reward_static.powerup.Length > 0) {
                    // Only the first power-up entry is used; any further entries are ignored.
                    RewardPowerUp reward_powerup = reward_static.powerup[0];

                    reward.Resource.Type   = DomainTypeConverter.GetResourcePowerUpTypeById(reward_powerup.powerup_id);
                    reward.Resource.Amount = reward_powerup.powerup_count;
                }

                _appInject.RewardModel.RewardsList.Add(reward);
            }
        }

        /// <summary>
        /// Title, Description and Tag are fixed strings, the life count comes from
        /// ConstantStatic.SocialGiftLife, and no Id is set.
        /// </summary>
        private void SocialRewardGift() {
            Reward reward = new Reward();

            reward.Title            = "gpr_subtitle";
            reward.Description      = "gpr_desc";
            reward.Tag              = "purchase_lives";

            reward.Resource         = new VirtualResource();
            reward.Resource.Type    = VirtualResourceType.Lifes;
            reward.Resource.Amount  = ConstantStatic.SocialGiftLife;

            reward.RewardForAction  = RewardForActionType.GiftFromFriend;

            _appInject.RewardModel.RewardsList.Add(reward);
        }

        #endregion

        #region Store Purchases

        /// <summary>
        /// External coin packs are added before internal purchases.
        /// </summary>
        private void ApplyStaticStorePurchases()
        {
            ApplyStaticExternalPurchases();
            ApplyStaticInternalPurchases();
        }

        private void ApplyStaticExternalPurchases()
        {
            InAppsItem[] inApps = _appInject.StaticModel.InApps;
            // Earlier external purchases are cleared first, so repeated initialization does not
            // stack them. This code does not clear internal purchases.
            _appInject.StoreModel.ResetExternalPurchase();
            for (int index = 0; index < inApps.Length; index++)
            {
                Purchase purchase = new Purchase();

                purchase.Price                      = new PurchasePrice();

                purchase.Product                    = new PurchaseProduct();
                purchase.Product.Resource            = new VirtualResource();

                purchase.TargetType                 = PurchaseTargetType.External;

                purchase.Product.Id                 = inApps[index].package_id;
                purchase.Product.Tag                = inApps[index].tag;
                purchase.Product.BaseAmount         = inApps[index].gold;
                purchase.Product.AdditionalAmount   = inApps[index].gold_bonus;
                // The granted amount is gold plus bonus: gold 100 with gold_bonus 20 grants 120
                // Coins. BaseAmount and AdditionalAmount keep the two parts separately.
                purchase.Product.Resource.Amount    = inApps[index].gold + inApps[index].gold_bonus;
                purchase.Product.Resource.Type      = VirtualResourceType.Coins;

                // External packs are priced in Cash, while the internal purchases below cost
                // Coins.
                purchase.Price.Type                 = VirtualResourceType.Cash;

                _appInject.StoreModel.AddExternalPurchase(purchase);
            }
        }

        private void ApplyStaticInternalPurchases()
        {
            PowerUpItem[] powerIems = _appInject.StaticModel.PowerUps;
            for (int index = 0; index < powerIems.Length; index++)
            {
                // The product id is the template filled in with the power-up id.
                string id = string.Format(AppSprites.PowerupPurchaseTemplate, powerIems[index].id);
                string spriteId = string.Empty;
                // Power-up ids 1 to 5 get a sprite. Any other id leaves spriteId empty, and the
                // purchase is still added.
                switch (powerIems[index].id)
                {
                    case 1:
                        spriteId = AppSprites.PowerupPurchaseRemoveOne;
                        break;

                    case 2:
                        spriteId = AppSprites.PowerupPurchaseRemoveLine;
                        break;

                    case 3:
                        spriteId = AppSprites.PowerupPurchaseSwapTwo;
                        break;

                    case 4:
                        spriteId = AppSprites.PowerupPurchaseRemove3Area3x3;
                        break;

                    case 5:
                        spriteId = AppSprites.PowerupPurchaseShuffle;
                        break;
                }

                // The sprite id becomes the purchase Tag, reward_count becomes the amount, and
                // condition_gold becomes the coin price.
                AddInternalPuchase(
                    id,
                    spriteId,
                    powerIems[index].reward_count,
                    powerIems[index].condition_gold,
                    DomainTypeConverter.GetResourcePowerUpTypeById(powerIems[index].id)
                );
            }

            // The lives refill is added with amount 0 and costs FullLifesRestoreCost. The moves
            // purchase grants MovesRestoreCount moves for MovesRestoreCost.
            AddInternalPuchase("lifesRefillPurchase"
                               , AppSprites.PurchaseLives
                               , 0
                               , ConstantStatic.FullLifesRestoreCost
                               , VirtualResourceType.LifesRefill);

            AddInternalPuchase("movesPurchase"
                               , AppSprites.PurchaseMoves
                               , ConstantStatic.MovesRestoreCount
                               , ConstantStatic.MovesRestoreCost
                               , VirtualResourceType.Moves);
        }

        /// <summary>
        /// Builds a coin-priced internal purchase with no bonus: BaseAmount and Resource.Amount
        /// both equal amount, and Price.Price equals cost. The second argument is stored as the
        /// product Tag.
        /// </summary>
        private void AddInternalPuchase(string id, string tag, int amount, int cost, VirtualResourceType type)
        {
            Purchase purchase = new Purchase();
            
            purchase.Price                      = new PurchasePrice();

            purchase.Product                    = new PurchaseProduct();
            purchase.Product.Resource            = new VirtualResource();

            purchase.TargetType                 = PurchaseTargetType.Internal;

            purchase.Product.Id                 = id;
            purchase.Product.Tag                = tag;
            purchase.Product.BaseAmount         = amount;
            purchase.Product.AdditionalAmount   = 0;
            purchase.Product.Resource.Amount     = amount;
            purchase.Product.Resource.Type       = type;

            purchase.Price.Price                = cost;
            purchase.Price.Type                 = VirtualResourceType.Coins;

            _appInject.StoreModel.AddInternalPurchase(purchase);
        }
        #endregion

        #region Static Levels

        /// <summary>
        /// Builds journeys, tutorial levels and the flat level array in a single pass over the
        /// locations, then attaches saved results to the levels.
        /// </summary>
        private void ApplyStaticLevels() {
            JourneyStatic[] journeyItems        = _appInject.StaticModel.Locations;
            JourneyModel journeyModel           = _appInject.JourneyModel;
            TutorialModel tutorialModel         = _appInject.TutorialModel;
            LevelModel levelModel               = _appInject.LevelModel;
            List<SqlLevel> levelResultItems     = _appInject.SQLGameService.GetAllLevelResults();

            List<Level> levels                  = new List<Level>();
            List<TutorialLevel> tutorialLevels  = new List<TutorialLevel>();
            List<Journey> journeys              = new List<Journey>();
            // ApplyStaticJourney fills levels and tutorialLevels in location order, so
            // LevelModel.Levels lists the levels journey by journey.
            for (int i = 0; i < journeyItems.Length; i++) {
                journeys.Add(ApplyStaticJourney(journeyItems[i], levels, tutorialLevels));
            }

            journeyModel.Journeys               = journeys;
            tutorialModel.TutorialLevels        = tutorialLevels.ToArray();
            
            // Each level takes the first saved result whose levelId equals level.Number. Levels
            // with no saved result keep their default Result. The search compares every level with
            // every result.
            if (levelResultItems.Count != 0) {
                for (int l = 0; l < levels.Count; l++) {
                    Level level                 = levels[l];
                    for (int j = 0; j < levelResultItems.Count; j++) {
                        SqlLevel resultItem     = levelResultItems[j];

                        if(level.Number         == resultItem.levelId) {
                            LevelResult result  = new LevelResult();

                            result.AmountStars  = resultItem.amountStarts;
                            result.Scores       = resultItem.hightScore;
                            result.PlayedTimes  = resultItem.playedTimes;
                            result.NumberOfWins = resultItem.numberOfWins;
                            result.NumberOfWinsWith3Stars 
                                                = resultItem.numberOfWinsWith3Stars;
                            result.NumberOfLose = resultItem.numberOfLose;
                            // A level counts as completed only when its saved high score is above
                            // zero. A score of 0 leaves it incomplete even if play counts are
                            // recorded.
                            result.IsCompleted  = resultItem.hightScore > 0;

                            level.Result        = result;
                            break;
                        }
                    }
                }
            }

            levelModel.Levels                   = levels.ToArray();
        }

        /// <summary>
        /// Converts one location. Each static level gets a LevelDescription whose Number and
        /// ConfigNumber are both the static id. A Level using that description is appended to
        /// levels, and any tutorial level built from the row is appended to tutorials.
        /// </summary>
        private Journey ApplyStaticJourney(JourneyStatic journeyStatic, List<Level> levels, List<TutorialLevel> tutorials) {
            Journey journey                     = new Journey();
            journey.Number                      = journeyStatic.id;
            // journey.Levels keeps the location's static order and length.
            journey.Levels                      = new LevelDescription[journeyStatic.levels.Length];
            for (int levelIndex = 0; levelIndex < journey.Levels.Length; levelIndex++) {
                LevelItemStatic itemStatic      = journeyStatic.levels[levelIndex];
                journey.Levels[levelIndex]      = new LevelDescription() {
                    Number                      = itemStatic.id,
                    ConfigNumber                = itemStatic.id
                };

                Level level                     = new Level();
                // The journey and the Level share the same LevelDescription object.
                level.Description               = journey.Levels[levelIndex];

                levels.Add(level);

                // tutorial
                TutorialLevel tutorialLevel     = ApplyStaticTutorial(itemStatic);
                if (tutorialLevel != null) {
                    tutorials.Add(tutorialLevel);
                }
            }
            return journey;
        }

        /// <summary>
        /// Returns null for a level row without tutorial data. A nonzero reward_perma_powerup_id
        /// makes a power-up tutorial; otherwise a general tutorial with a gold reward is made. Both
        /// branches append a reward to RewardsList, so that list must already exist.
        /// </summary>
        private TutorialLevel ApplyStaticTutorial(LevelItemStatic levelStatic) {
            if(levelStatic.tutorial == null) {
                return null;
            }

            TutorialItemStatic tutorialStatic   = levelStatic.tutorial;

            TutorialLevel tutorialLevel         = null;
            if(tutorialStatic.reward_perma_powerup_id != 0) {
                TutorialPowerupLevel powerupTutorialLevel
                                                = new TutorialPowerupLevel();
                powerupTutorialLevel.Id         = tutorialStatic.id;
                powerupTutorialLevel.Number     = levelStatic.id;
                powerupTutorialLevel.Type       = TutorialLevelType.Powerup;
                // Any tutorial type other than TutorialTypeSoft is treated as Hard.
                powerupTutorialLevel.CategoryType
                                                = tutorialStatic.type == ConstantStatic.TutorialTypeSoft ?
                                                  TutorialCategoryType.Soft : TutorialCategoryType.Hard;
                powerupTutorialLevel.PowerUpType= DomainTypeConverter
                                                    .GetPowerUpTypeById(tutorialStatic.reward_perma_powerup_id);
                // FreeAmount and the reward amount both take reward_perma_powerup_count.
                powerupTutorialLevel.FreeAmount = tutorialStatic.reward_perma_powerup_count;

                Reward forTutorialCompletedReward   = new Reward();
                forTutorialCompletedReward.Resource = new VirtualResource();
                forTutorialCompletedReward.Resource.Type
                                                    = DomainTypeConverter
                                                        .GetResourcePowerUpTypeById(tutorialStatic.reward_perma_powerup_id);

                forTutorialCompletedReward.Resource.Amount
                                                    = tutorialStatic.reward_perma_powerup_count;

                forTutorialCompletedReward.RewardForAction
                                                    = RewardForActionType.PowerUpInSoftTutorial;
                forTutorialCompletedReward.Tag      = tutorialStatic.reward_tag;
                forTutorialCompletedReward.Description
                                                    = tutorialStatic.reward_description;
                forTutorialCompletedReward.Title    = tutorialStatic.reward_title;
                // The power-up reward is attached to the tutorial level, as a gold one is, and put
                // in the list.
                powerupTutorialLevel.Reward         = forTutorialCompletedReward;
                _appInject.RewardModel.RewardsList.Add(forTutorialCompletedReward);

                tutorialLevel                       = powerupTutorialLevel;
            }
            else {
                tutorialLevel                       = new TutorialLevel();
                // The general tutorial takes its Id from the tutorial data and its Number from the
                // level row, as the power-up branch does.
                tutorialLevel.Id                    = tutorialStatic.id;
                tutorialLevel.Number                = levelStatic.id;
                tutorialLevel.Type                  = TutorialLevelType.General;
                tutorialLevel.CategoryType          = tutorialStatic.type == ConstantStatic.TutorialTypeSoft ? 
                                                      TutorialCategoryType.Soft : TutorialCategoryType.Hard;

                Reward forTutorialCompletedReward   = new Reward();
                forTutorialCompletedReward.Resource = new VirtualResource();
                forTutorialCompletedReward.Resource.Type
                                                    = VirtualResourceType.Coins;
                forTutorialCompletedReward.Resource.Amount
                                                    = tutorialStatic.reward_gold;
                forTutorialCompletedReward.RewardForAction
                                                    = RewardForActionType.CompletedHardTutorial;
                forTutorialCompletedReward.Tag      = tutorialStatic.reward_tag;
                forTutorialCompletedReward.Description
                                                    = tutorialStatic.reward_description;
                forTutorialCompletedReward.Title    = tutorialStatic.reward_title;

                // The gold reward is attached to the level only when reward_gold is positive. It
                // is still added to RewardsList in every case, so a row with reward_gold 0 adds a
                // zero-coin reward to the list.
                if (forTutorialCompletedReward.Resource.Amount > 0) {
                    tutorialLevel.Reward            = forTutorialCompletedReward;
                }

                _appInject.RewardModel.RewardsList.Add(forTutorialCompletedReward);

            }
            return tutorialLevel;
        }
        #endregion
    }
}
