/*
 * Snapping horizontal carousel that moves its container so the item at CurIndex sits at the
 * container's origin. Dragging builds up a horizontal distance; once it passes a threshold, Update
 * steps the index by one and shrinks the distance. FocusIndex jumps to any index. While scrolling,
 * the container moves toward the target at a base speed plus its remaining gap, and OnChange fires
 * each frame. InitItem must run before any scroll, since Update reads the container and item list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MyScroll1 : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler
{
    public Action OnChange;
    public List<RectTransform> Items;
    public int CurIndex;
    public int RealIndex;
    public float MoveSpeed = 20;
    public float MoveSpeed2 = 20;
    public float CurSpeed;
    public bool UseRealIndex;

    private Vector3 _oldPosition;
    [SerializeField]
    private float _distanceToChange = .5f;
    [SerializeField]
    private float _distance;
    [SerializeField]
    private bool _isScrolling;
    private Transform _container;

    public void InitItem(Transform container)
    {
        _container = container;
        Items.Clear();
        foreach (Transform item in container)
        {
            Items.Add(item.GetComponent<RectTransform>());
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _oldPosition = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {

    }

    void Update()
    {
        if (_isScrolling)
        {
            // The target is the negated item position, so container x plus item x reaches zero
            // when the item is centred. y is held at 0.
            Vector3 dest = -Items[CurIndex].localPosition;
            dest.y = 0;
            CurSpeed = Mathf.Abs(_container.localPosition.x + Items[CurIndex].localPosition.x);
            // Speed grows with the gap. With MoveSpeed 20 and 300 units left, the container moves
            // at up to 320 units per second, slowing as it closes in.
            _container.localPosition = Vector2.MoveTowards(_container.localPosition, dest, (MoveSpeed + CurSpeed) * Time.deltaTime);
            if (OnChange != null)
            {
                OnChange();
            }

            // Scrolling stops within half a unit of the target rather than exactly on it.
            if (Mathf.Abs(_container.localPosition.x + Items[CurIndex].localPosition.x) <= .5f)
            {
                _isScrolling = false;
            }

            if(UseRealIndex)
            {
                RealIndex = GetRealIndex();
            }
        }

        if (Mathf.Abs(_distance) > _distanceToChange)
        {
            if (_distance < 0)
            {
                AddIndex();
            }
            else
            {
                SubIndex();
            }

            // Dividing by MoveSpeed2, 20 by default, leaves a remainder. A distance of -0.8 steps
            // once and becomes -0.04, so another step needs further dragging.
            _distance /= MoveSpeed2;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Each 100 pixels of drag add 1. With the 0.5 threshold, a leftward (negative) drag of
        // more than 50 pixels moves to the next item.
        _distance += eventData.delta.x/100;
    }

    void SubIndex()
    {
        if (CurIndex > 0)
        {
            CurIndex--;
            SetScrollingState();
        }
    }

    void AddIndex()
    {
        if (CurIndex < Items.Count - 1)
        {
            CurIndex++;
            SetScrollingState();
        }
    }

    void SetScrollingState()
    {
        _isScrolling = true;
    }

    public void FocusIndex(int index)
    {
        _isScrolling = true;
        CurIndex = index;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A press during a scroll retargets to the item nearest the parent's x, so the scroll
        // settles there. The drag distance is cleared on every press.
        if (_isScrolling)
        {
            Vector3 pivot = _container.parent.position;
            // The search starts at 1000 units. If no item is closer than that, Items[0] is chosen.
            float dis = 1000;
            Transform newItem = Items[0];

            for (int i = 0, length = Items.Count; i < length; i++)
            {
                float newDis = Mathf.Abs(pivot.x - Items[i].position.x);
                if (newDis < dis)
                {
                    newItem = Items[i];
                    dis = newDis;
                }
            }
            // Sibling index equals list index because InitItem adds children in order.
            CurIndex = newItem.GetSiblingIndex();
        }
        _distance = 0;
    }

    public int GetRealIndex()
    {
        Vector3 pivot = _container.parent.position;
        float dis = 1000;
        Transform newItem = Items[0];

        for (int i = 0, length = Items.Count; i < length; i++)
        {
            float newDis = Mathf.Abs(pivot.x - Items[i].position.x);
            if (newDis < dis)
            {
                newItem = Items[i];
                dis = newDis;
            }
        }
        return (newItem.GetSiblingIndex());
    }
}
