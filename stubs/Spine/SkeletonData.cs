// Stands in for Spine's Spine.SkeletonData (the Spine runtime is not here): the animations a skeleton has. The
// skeleton files are not here, so whoever builds the scene fills it (see AnimationState.SkeletonData).
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        public List<Animation> Animations = new List<Animation>();

        public Animation FindAnimation(string animationName)
        {
            return Animations.Find(animation => animation.Name == animationName);
        }
    }
}
