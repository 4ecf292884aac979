// Stand-in for the match-3 core (m3core): a level's target, built from its level data; the score
// reaching the first star completes it.
using System;
using m3core.v3.api;
using m3core.v3.type;

namespace m3core.v3.impl
{
    public class Target : ITarget
    {
        public TypeTarget type { get; set; }
        public bool complete { get; set; }
        public Star[] stars { get; set; }
        public Limitation limitation { get; set; }
        public UserScore userScore { get; set; }

        public Target()
        {
        }

        public Target(LevelConfig levelConfig)
        {
            type = levelConfig.type;
            stars = new Star[levelConfig.stars.Length];
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = new Star { numberPoints = levelConfig.stars[i] };
            }
            limitation = new Limitation(levelConfig.moves);
            userScore = new UserScore();
        }

        public int getStarsCount()
        {
            int count = 0;
            foreach (Star star in stars)
            {
                if (userScore.collected >= star.numberPoints)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Share of the first star's score collected, from 0 to 1.
        /// </summary>
        public float calculateProgress()
        {
            return Math.Min(1f, (float)userScore.collected / stars[0].numberPoints);
        }

        /// <summary>
        /// Back to the start of the level: all moves, no score, not complete.
        /// </summary>
        public void reset()
        {
            complete = false;
            userScore.collected = 0;
            limitation.reset();
        }
    }
}
