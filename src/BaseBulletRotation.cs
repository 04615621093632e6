/*
 * Caches the Rigidbody2D; Fire is an empty hook for subclasses to orient launches.
 */
using UnityEngine;

public class BaseBulletRotation : MonoBehaviour
{
    protected Rigidbody2D mBody;
    void Awake()
    {
        mBody = GetComponent<Rigidbody2D>();
    }

    public virtual void Fire(Vector2 _dir)
    {

    }
}
