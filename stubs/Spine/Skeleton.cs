// Stand-in for spine-csharp's Skeleton, SkeletonData, Animation and Event (Spine). There are no bones
// or images: the skeleton records its skin and each slot's attachment, and every animation has the
// same placeholder length.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public readonly string name;
        public readonly float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }
    }

    public class Event
    {
        public Event(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class SkeletonData
    {
        public const float PlaceholderDuration = 0.5f;

        private readonly Dictionary<string, Animation> _animations = new Dictionary<string, Animation>();

        public Animation FindAnimation(string animationName)
        {
            Animation animation;
            if (!_animations.TryGetValue(animationName, out animation))
            {
                animation = new Animation(animationName, PlaceholderDuration);
                _animations[animationName] = animation;
            }
            return animation;
        }
    }

    public class Skeleton
    {
        private readonly Dictionary<string, string> _attachments = new Dictionary<string, string>();

        public Skeleton(SkeletonData data)
        {
            this.data = data;
        }

        public SkeletonData data { get; }

        /// <summary>
        /// The skin last set, null before any.
        /// </summary>
        public string SkinName { get; private set; }

        /// <summary>
        /// Slot name to attachment name; a slot cleared with null is absent.
        /// </summary>
        public IReadOnlyDictionary<string, string> Attachments => _attachments;

        public void SetSkin(string skinName)
        {
            SkinName = skinName;
        }

        public void SetAttachment(string slotName, string attachmentName)
        {
            if (attachmentName == null)
            {
                _attachments.Remove(slotName);
            }
            else
            {
                _attachments[slotName] = attachmentName;
            }
        }
    }
}
