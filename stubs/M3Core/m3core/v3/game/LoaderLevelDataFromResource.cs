// Stand-in for the match-3 core (m3core): reads text resources and the level files
// (Resources/Levels/<level>, JSON: {"moves":..,"stars":[..,..,..],"type":"HIGHT_SCORE","tutorial":[..]}).
using m3core.v3.impl;
using Newtonsoft.Json;
using UnityEngine;

namespace m3core.v3.game
{
    public static class LoaderLevelDataFromResource
    {
        private const string LevelsPath = "Levels/";

        /// <summary>
        /// The text of a resource, or null when there is none.
        /// </summary>
        public static string LoadFromResource(string name)
        {
            TextAsset asset = Resources.Load<TextAsset>(name);
            return asset == null ? null : asset.text;
        }

        /// <summary>
        /// Null when the level has no level file. The stand-in has no board, so the seed picks
        /// nothing.
        /// </summary>
        public static LevelConfig LoadLevel(int level, int seed)
        {
            string text = LoadFromResource(LevelsPath + level);
            if (text == null)
            {
                return null;
            }

            LevelConfig levelConfig = JsonConvert.DeserializeObject<LevelConfig>(text);
            levelConfig.number = level;
            for (int i = 0; i < levelConfig.tutorial.Length; i++)
            {
                levelConfig.tutorial[i].numberStep = i;
            }
            return levelConfig;
        }

        /// <summary>
        /// Null when the level has no level file.
        /// </summary>
        public static Target LoadTarget(int level)
        {
            LevelConfig levelConfig = LoadLevel(level, 0);
            return levelConfig == null ? null : new Target(levelConfig);
        }
    }
}
