// Stand-in for spine-unity's SkeletonGraphic (Spine.Unity), the UI skeleton: it holds a skeleton and
// the starting animation settings; it draws nothing.
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : Graphic
    {
        private static readonly SkeletonData PlaceholderData = new SkeletonData();

        public string startingAnimation;
        public bool startingLoop;

        private readonly Skeleton _skeleton = new Skeleton(PlaceholderData);

        public Skeleton Skeleton => _skeleton;
    }
}
