/*
 * Base page that shows or hides by activating its GameObject; subclasses extend both.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageBase : MonoBehaviour
{
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }
    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
