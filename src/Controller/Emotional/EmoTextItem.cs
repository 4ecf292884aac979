/*
 * Holds the per-item text, animation objects and play/countdown state that EmoTextController reads
 * and writes each frame.
 */
using Common.Tools.Behaviour;
using TMPro;
using UnityEngine;

namespace Modules.App.Controller.Emotional
{
    public class EmoTextItem : CachedBehaviour
    {
        public TextMeshPro[] TextFields;
        public GameObject Anim;
        public GameObject AnimEx;
        public bool IsExtraEffect;
        public bool IsPlay;
        public float Countdown;
    }
}
