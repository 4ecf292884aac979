/*
 * Values for recording a tutorial result, including a power-up id and count.
 */
namespace Modules.App.Services.Network.Data
{
    public class TutorialArgs
    {
        public int UserId;
        public int TutorialId;
        public int CompletionState;
        public int PowerUpId;
        public int PowerUpCount;
    }
}
