/*
 * Shrinks a scroll item as it moves horizontally away from a root transform, so items near the
 * root show at full size. UpdateRectFollowAnchorPosition must be called whenever the item moves,
 * and only after Awake has cached the default size.
 */
using UnityEngine;

public class BaseScrollItemUi : MonoBehaviour
{
    private RectTransform _rectTransform;

    [SerializeField]
    private RectTransform _rectTransformRoot;

    [SerializeField]
    private Transform _group;
    [SerializeField]
    private GameObject _otherGroup;

    public float MinScale = 0.3f;
    public float Distance = 3f;

    public float RateXOverY = 1.0f;

    private Vector3 _defaultRectSize;

    public virtual void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
        _defaultRectSize = _rectTransform.sizeDelta;
    }

    public void UpdateRectFollowAnchorPosition()
    {
        // With Distance 3, an item 1.5 units from the root gives 0.5, which inverts to 0.5; an
        // item 3 or more units away clamps to 1 and inverts to 0.
        float scale = Mathf.Abs(_rectTransform.position.x - _rectTransformRoot.position.x)/Distance;
        scale = Mathf.Clamp(scale, 0, 1);
        scale = 1 - scale;
        if (_otherGroup != null)
        {
            if (scale<MinScale)
            {
                _otherGroup.SetActive(false);
            }
            else
            {
                _otherGroup.SetActive(true);
            }
        }
        // This clamp comes after the group toggle, so the extra group hides below MinScale while
        // the item itself never shrinks below MinScale.
        scale = Mathf.Clamp(scale, MinScale, 1);

        // Only the width scales; the height keeps its default.
        _rectTransform.sizeDelta=new Vector2( _defaultRectSize.x*scale,_defaultRectSize.y);

        _group.localScale = Vector3.one * scale;
    }
}
