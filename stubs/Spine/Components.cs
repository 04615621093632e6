// Stand-in for spine-unity's BoneFollower, SkeletonUtilityBone, SkeletonRagdoll2D and the SpineAnimation
// attribute (Spine.Unity, Spine.Unity.Modules). There are no bones: a follower records its bone's name
// and its transform stays where the scene put it; the ragdoll records whether it is on.
using UnityEngine;

namespace Spine.Unity
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SpineAnimation : System.Attribute
    {
    }

    public class BoneFollower : MonoBehaviour
    {
        public string boneName;

        public bool SetBone(string name)
        {
            boneName = name;
            return true;
        }
    }

    public class SkeletonUtilityBone : MonoBehaviour
    {
        public enum Mode
        {
            Follow,
            Override
        }

        public Mode mode;
    }
}

namespace Spine.Unity.Modules
{
    public class SkeletonRagdoll2D : MonoBehaviour
    {
        public bool IsActive { get; private set; }

        public void Apply()
        {
            IsActive = true;
        }

        public void Remove()
        {
            IsActive = false;
        }
    }
}
