/*
 * Caches the Rigidbody2D and declares launch, auto-aim and path-preview hooks that do nothing,
 * return zero or return null unless a subclass overrides them. BasePower scales force in
 * subclasses.
 */
using UnityEngine;

public class BaseBulletTrajectory : MonoBehaviour
{
    protected Rigidbody2D mBody;
    public float BasePower = 10;
    void Awake()
    {
        mBody = GetComponent<Rigidbody2D>();
    }


    public virtual void Fire(float _force, Vector2 _dir)
    {

    }

    public virtual void Fire(Vector2 _velocity)
    {

    }

    public virtual Vector2 CalculateAutoFire(Vector2 beginPos, Vector2 targetPos, float time)
    {
        return Vector2.zero;
    }

    public virtual Vector2[] GetTrajactoryLine(Vector2 startPos, Vector2 direction, float power, float timeStep = 5)
    {
        return null;
    }
}
