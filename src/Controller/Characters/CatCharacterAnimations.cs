/*
 * Names of the Spine animations the cat controller plays on track 0; each string must match an
 * animation name in the skeleton data, and Idle and VictoryLoop are the two played looping.
 */
namespace Modules.App.Controller.Characters {
    public class CatCharacterAnimations {
        public static readonly string Idle = "IDLE";
        public static readonly string Boer = "Boer";
        public static readonly string Maracas = "Maracas";
        public static readonly string WithPaw = "Deft_paw";
        public static readonly string Suspecting = "Suspecting";
        public static readonly string Scared = "Scared";
        public static readonly string Handsup = "HandsUp";
        public static readonly string TNT = "TNT";
        public static readonly string Tap = "Tap";
        public static readonly string Pick = "Pick";
        public static readonly string VictoryBegin = "Victory_begin";
        /// <summary>
        /// The victory sequence runs begin, then loop, then end; the controller moves from begin to
        /// loop on its own.
        /// </summary>
        public static readonly string VictoryLoop = "Victory_cycle";
        public static readonly string VictoryEnd = "Victory_end";
    }
}
