/*
 * Base tutorial level: id, number, category, type, and its attached reward.
 */
using System;
using Modules.App.Data.Rewards;

namespace Modules.App.Data.Tutorial
{
    public class TutorialLevel
    {
        public int Id;
        public int Number;
        public TutorialCategoryType CategoryType;
        public TutorialLevelType Type;
        public Reward Reward;
    }
}
