// Stand-in for Unity's UI: Graphic, Text, Image, Selectable and Button (a click runs onClick only when the
// button is active and interactable), ContentSizeFitter and Outline (switches only), and a
// HorizontalLayoutGroup that lays the active children side by side after Update, as Unity's layout pass does.
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class ContentSizeFitter : MonoBehaviour
    {
    }

    public class Outline : MonoBehaviour
    {
    }

    /// <summary>
    /// Children are placed left to right from the group's origin, each by the width of its rect, with
    /// Spacing between them; their heights stay as they are.
    /// </summary>
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing;

        void OnEnable()
        {
            LateUpdate();
        }

        void LateUpdate()
        {
            float x = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf || !(child is RectTransform rect))
                {
                    continue;
                }
                float width = rect.sizeDelta.x;
                rect.localPosition = new Vector3(x + width / 2, rect.localPosition.y, rect.localPosition.z);
                x += width + spacing;
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// A touch as the screen reports it: the pixel it is at, and how far it moved since the last event.
    /// </summary>
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
