/*
 * Mutable play statistics for a level: stars, score, counts of plays, wins and losses, and two
 * flags.
 */
namespace Modules.App.Data.Levels
{
    public class LevelResult
    {
        public int AmountStars;
        public int Scores;
        public int PlayedTimes;
        public int NumberOfWins;
        public int NumberOfWinsWith3Stars;
        public int NumberOfLose;
        public bool IsCompleted;
        public bool IsNewRecord;
    }
}
