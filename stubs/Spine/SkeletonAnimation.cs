// Stands in for Spine's Spine.Unity.SkeletonAnimation (the Spine runtime is not here): the component that plays a
// skeleton's animations. While enabled it advances its AnimationState once a frame, on UnityEngine.Engine.FrameUpdated,
// by Time.deltaTime. Setting AnimationName starts that animation on track 0, as the starting animation a scene sets.
// Nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public AnimationState state = new AnimationState();

        public bool loop;

        public string AnimationName
        {
            set { state.SetAnimation(0, value, loop); }
        }

        private void OnEnable()
        {
            Engine.FrameUpdated += Engine_FrameUpdated;
        }

        private void OnDisable()
        {
            Engine.FrameUpdated -= Engine_FrameUpdated;
        }

        private void Engine_FrameUpdated()
        {
            state.Update(Time.deltaTime);
        }
    }
}
