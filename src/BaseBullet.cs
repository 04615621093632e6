/*
 * A pooled projectile. Each Fire overload runs on a prefab: it takes an instance from that
 * prefab's pool, places it, and hands the launch to the trajectory and rotation components. It
 * then sets the side and layers and records the start-to-target line. The instance keeps its
 * colliders off until it is HideColliderDistance from the fire point, and lands once it falls
 * below that line. On landing it freezes and spawns a shadow, then after five seconds fades out
 * and returns to the pool with its shadow.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using AFramework;
using DG.Tweening;

public class BaseBullet : MonoBehaviour
{
    public Vector3 StartPosition;
    public Vector3 EndPosition;
    public Vector3 Direct;
    public bool IsGround = false;
    public bool IsEnemyBullet;
    public BulletType BulletType;
    public const float HideColliderDistance = 3f;
    public float Damage;
    public BaseBulletHitEvent HitHandler;
    public BaseBulletTrajectory TrajectoryHandler;
    public BaseBulletRotation RotationHandler;
    protected PooledObject mPooled;
    protected List<Collider2D> mColliderList = new List<Collider2D>();
    protected Vector3 mFirePos;
    private float _countTime;
    private SpriteRenderer _renderer;
    public Transform Shadow;
    private Rigidbody2D _rigid;
    private void Awake()
    {
        _rigid = GetComponent<Rigidbody2D>();
        _renderer = GetComponent<SpriteRenderer>();
        mPooled = GetComponent<PooledObject>();
        // Colliders on this object and its children are gathered once, so SetColliderStatus can
        // switch them all.
        Collider2D[] col = GetComponentsInChildren<Collider2D>();
        if (col != null)
        {
            mColliderList.AddRange(col);
        }
        col = GetComponents<Collider2D>();
        if (col != null)
        {
            mColliderList.AddRange(col);
        }
    }

    private void OnEnable()
    {
        // Pooled instances are re-enabled, so state is reset here, and the subscription is paired
        // with the removal in OnDisable so handlers do not pile up.
        ActionPhase.EventOnStopGame += TryReturnToPool;
        SetColliderStatus(false);
        IsGround = false;
        _countTime = 0;
        _renderer.color = Color.white;
        // DOKill stops a fade still running from the instance's previous use.
        _renderer.DOKill();
    }

    private void OnDisable()
    {
        _renderer.DOKill();
        ActionPhase.EventOnStopGame -= TryReturnToPool;
        // A projectile put away before its fade ends releases its shadow here.
        if (Shadow != null)
        {
            EffectPool.Pool.Despawn(Shadow);
            Shadow = null;
        }

    }

    private void Update()
    {
        if (IsGround)
        {
            _countTime += Time.deltaTime;
            // After five seconds on the ground a 0.3 s fade starts; _countTime is zeroed so the
            // fade is started only once.
            if (_countTime >= 5)
            {
                _countTime = 0;
                _renderer.DOFade(0, 0.3f).OnComplete( () => {
                    TryReturnToPool();
                    if (Shadow != null)
                    {
                        EffectPool.Pool.Despawn(Shadow);
                        Shadow = null;
                    }
                    });
            }
        }
        else
        {
            // A projectile that drops below y = −10 without landing is put away.
            if(transform.position.y < -10)
            {
                TryReturnToPool();
            }
            if (_rigid.velocity.y < 0)
            {
                // While falling, the landing check uses the point on the start-to-target line at
                // the distance flown. From start (0,0) with Direct (1,0), a projectile at (6,−0.1)
                // gives predictPos (6,0), so it lands.
                float range = Vector2.Distance(StartPosition, transform.position);
                Vector3 predictPos = StartPosition + Direct * range;
                if (transform.position.y < predictPos.y)
                {
                    SetGround();
                }
            }
        }
    }

    public void InitPosition(Vector3 startPosition, Vector3 endPosition)
    {
        StartPosition = startPosition;
        EndPosition = endPosition;
        // Direct is a unit vector, so Update can scale it by distance.
        Direct = EndPosition - StartPosition;
        Direct.Normalize();
    }

    public void SetPos(Vector3 pos)
    {
        transform.position = pos;
        // mFirePos is the reference point for CRSetColliderStatusByRange, so SetPos must run
        // before that coroutine starts.
        mFirePos = pos;
    }
    public virtual void Fire(Vector3 _pos, float _force, Vector2 _dir, BulletType type, bool isEnemyBullet, Vector3 targetPosition)
    {
        // Runs on the prefab; obj is the spawned projectile that flies. This overload draws the
        // landing line from the player's position rather than from _pos.
        ObjectPool pool = GetComponent<PooledObject>().Pool;
        BaseBullet obj = pool.GetObject().GetComponent<BaseBullet>();
        obj.IsEnemyBullet = isEnemyBullet;
        obj.SetPos(_pos);
        obj.TrajectoryHandler.Fire(_force, _dir);
        obj.RotationHandler.Fire(_dir);
        obj.BulletType = type;
        obj.StartCoroutine(obj.CRSetColliderStatusByRange(true, HideColliderDistance));
        obj.SetLayerMask(!isEnemyBullet);
        obj.InitPosition(SingletonMono<ActionPhase>.instance.Player.transform.position, targetPosition);
    }

    public virtual void Fire(Vector3 _pos, Vector2 _dir, bool isEnemyBullet, Vector3 targetPosition)
    {
        ObjectPool pool = GetComponent<PooledObject>().Pool;
        BaseBullet obj = pool.GetObject().GetComponent<BaseBullet>();
        obj.IsEnemyBullet = isEnemyBullet;
        obj.SetPos(_pos);
        obj.TrajectoryHandler.Fire(_dir);
        obj.RotationHandler.Fire(_dir);
        obj.StartCoroutine(obj.CRSetColliderStatusByRange(true, HideColliderDistance));
        obj.InitPosition(_pos, targetPosition);
        obj.SetLayerMask(!isEnemyBullet);
    }

    public virtual void FireAuto(Vector3 _pos, Vector3 _target, float _flytime, Vector3 targetPosition)
    {
        // The launch velocity is solved on the prefab's trajectory component so the projectile
        // reaches _target after _flytime seconds.
        Vector2 velocity = TrajectoryHandler.CalculateAutoFire(_pos, _target, _flytime);
        ObjectPool pool = GetComponent<PooledObject>().Pool;
        BaseBullet obj = pool.GetObject().GetComponent<BaseBullet>();
        obj.SetPos(_pos);
        obj.TrajectoryHandler.Fire(velocity);
        obj.RotationHandler.Fire(velocity);
        obj.StartCoroutine(obj.CRSetColliderStatusByRange(true, HideColliderDistance));
        // The side comes from this prefab, which InitCharacter marks for its shooter.
        obj.IsEnemyBullet = IsEnemyBullet;
        obj.SetLayerMask(!IsEnemyBullet);
        obj.InitPosition(_pos, targetPosition);
    }
    public void TryReturnToPool()
    {
        if (mPooled != null)
        {
            mPooled.ReturnToPool();
        }
        else
        {
            // Objects not created by a pool are destroyed instead.
            Destroy(this.gameObject);
        }
    }

    public IEnumerator CRSetColliderStatus(bool _enable, float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        SetColliderStatus(_enable);
    }
    public IEnumerator CRSetColliderStatusByRange(bool _enable, float range)
    {
        // Waits until the projectile is farther than range from mFirePos, so the shooter is not
        // hit at launch.
        yield return new WaitUntil(()=> (transform.position - mFirePos).magnitude > range);
        SetColliderStatus(_enable);
    }
    public void SetColliderStatus(bool _enable)
    {
        for (int i = 0; i < mColliderList.Count; ++i)
        {
            mColliderList[i].enabled = _enable;
        }
    }
    public void SetGround()
    {
        IsGround = true;
        SetColliderStatus(false);
        var body = GetComponent<Rigidbody2D>();
        // Making the body kinematic also stops the rotation components, which return early for
        // kinematic bodies.
        body.isKinematic = true;
        body.velocity = Vector2.zero;
        body.angularVelocity = 0;

        StartCoroutine(CreateShadow());
    }

    public IEnumerator CreateShadow()
    {
        // Waits for the end of the frame so the shadow uses the settled pose.
        yield return new WaitForEndOfFrame();
        float angle = transform.eulerAngles.z * Mathf.Deg2Rad;
        float cost = Mathf.Cos(angle);
        Vector3 position;
        // A negative cosine means the projectile points leftward, so the x offset changes sign and
        // the shadow goes at the other end of the sprite.
        if(cost < 0)
        {
            position = transform.position - new Vector3(-_renderer.bounds.size.x / 2 * transform.localScale.x, _renderer.bounds.size.y / 2);
        }
        else
        {
            position = transform.position - new Vector3(_renderer.bounds.size.x / 2 * transform.localScale.x, _renderer.bounds.size.y / 2);
        }
        Shadow = EffectManager.Instance.SpawnWeaponShadow(position);
    }

    public void SetLayerMask(bool isPlayer)
    {
        // Player and enemy projectiles get different layers, and child 0 gets its own layer; this
        // needs at least one child.
        if(isPlayer)
        {
            gameObject.layer = 8;
            transform.GetChild(0).gameObject.layer = 13;
        }
        else
        {
            gameObject.layer = 15;
            transform.GetChild(0).gameObject.layer = 16;
        }
    }
}
