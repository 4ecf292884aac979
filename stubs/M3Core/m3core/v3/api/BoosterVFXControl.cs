// Stand-in for the match-3 core's booster effect (the fireworks over the game field at a win): a
// component of the effect's prefab. Nothing is rendered here, so playing it shows nothing.
using UnityEngine;

namespace m3core.v3.api
{
    public class BoosterVFXControl : MonoBehaviour
    {
        public void PlayVFX(bool loop)
        {
        }
    }
}
