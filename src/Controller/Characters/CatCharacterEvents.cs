/*
 * Names of the skeleton events that make the cat controller run its one-shot action callback.
 */
namespace Modules.App.Controller.Characters {
    public class CatCharacterEvents {
        public static readonly string BoerAction = "act_boer";
        public static readonly string PickAction = "act_pick";
        public static readonly string TNTAction = "act_tnt";
    }
}
