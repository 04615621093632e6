// Stand-in for spine-unity's SkeletonAnimation (Spine.Unity): holds a skeleton and its animation state
// and advances the state each frame by the scaled frame time times its own timeScale.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        private static readonly SkeletonData PlaceholderData = new SkeletonData();

        public float timeScale = 1f;
        public bool initialFlipX;
        public string initialSkinName;
        public bool loop;

        // Runtime state is private and made per instance, so an Instantiate clone gets its own.
        private readonly Skeleton _skeleton = new Skeleton(PlaceholderData);
        private readonly AnimationState _state = new AnimationState(PlaceholderData);

        public Skeleton skeleton => _skeleton;
        public Skeleton Skeleton => _skeleton;
        public AnimationState state => _state;

        /// <summary>
        /// Name of track 0's current animation, null before any.
        /// </summary>
        public string AnimationName
        {
            get
            {
                TrackEntry entry = _state.GetCurrent(0);
                return entry == null ? null : entry.animation.name;
            }
        }

        void Awake()
        {
            if (!string.IsNullOrEmpty(initialSkinName))
            {
                _skeleton.SetSkin(initialSkinName);
            }
        }

        void Update()
        {
            _state.Update(Time.deltaTime * timeScale);
        }
    }
}
