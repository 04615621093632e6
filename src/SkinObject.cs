/*
 * Applies the configured skin index to this object's Spine SkeletonGraphic on Start.
 */
using Spine.Unity;
using UnityEngine;

public class SkinObject : MonoBehaviour
{
    public int SkinIndex;

    void Start()
    {
        UiManager.Instance.SetSkin(GetComponent<SkeletonGraphic>(), SkinIndex);
    }
}
