/*
 * Drives an AI shooter each frame. It walks toward or away from the player to stay inside a
 * randomly chosen range, stops, and counts down a random delay. It then aims at a point scattered
 * around the player and fires when the aim animation completes. OnUpdate chooses movement and
 * starts aiming, and OnAnimationComplete turns a finished aim into ShootBullet and a finished shot
 * or hit back into idle. NextFireData is filled when aiming starts and read when the shot fires,
 * and AimCountTime holds -1 while no aim is running.
 */
using AFramework;
using Spine;
using Spine.Unity;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Event = Spine.Event;


public class Enemy : BaseCharacter {

    /// <summary>
    /// Drawn once per InitCharacter between AttackRangeMin and AttackRangeMax. The enemy walks
    /// closer while it is farther than this distance.
    /// </summary>
    float AttackRange;
    [Header("Enemy Info")]
    public float MinAttackTime = 0.2f;
    public float MaxAttackTime = 1.5f;
    public float AttackRangeMin = 5;
    public float AttackRangeMax = 10;
    /// <summary>
    /// Seconds since aiming began, or -1 when not aiming. Any value of 0 or more makes OnUpdate
    /// move the aim marker.
    /// </summary>
    float AimCountTime = -1;
    /// <summary>
    /// Launch velocity computed when aiming starts, then used by ShootBullet when the aim animation
    /// ends.
    /// </summary>
    Vector2 NextFireData;
    /// <summary>
    /// Countdown in seconds that only decreases while the enemy is idle. At or below zero, the
    /// enemy begins aiming.
    /// </summary>
    float NextAttackTime;

    [SerializeField] Transform _bodyTransform;
    [SerializeField] Transform _headTransform;
    [SerializeField] Vector3 _headOffset = Vector3.up;
    [SerializeField] GameObject _hpbarPrefab;

    Vector3 _targetPosition;

    protected override void OnAwake()
    {
        targetTag = "Player";
        base.OnAwake();
    }

    public override void InitCharacter(BulletType _type, int level)
    {
        base.InitCharacter(_type, level);
        AttackRange = Random.Range(AttackRangeMin, AttackRangeMax);
    }

    protected override void OnUpdate()
    {
        if (SingletonMono<ActionPhase>.instance.Player == null || SingletonMono<ActionPhase>.instance.Player.IsDead() || IsDead()) return;
        // With no current animation, the enemy starts idle and waits for the next frame.
        if (skeletonAnimation.AnimationName == null)
        {
            PlayAnim(IdleAnim, false);
            return;
        }

        // Distance is measured in 2D, so z is ignored.
        float currentDistance = ((Vector2)(transform.position - SingletonMono<ActionPhase>.instance.Player.transform.position)).magnitude;
        
        //Neu o tam xa, thi di chuyen den gan lai
        if (currentDistance > AttackRange)
        {
            // Walking starts only from idle, so no move is issued while any other animation plays.
            if (skeletonAnimation.AnimationName == IdleAnim)
            {
                OnMove(1);
                DrawLine(Color.red);
            }
        }
        else if (currentDistance < AttackRangeMin)
        {
            // When too close, the enemy steps back whatever animation is playing.
            DrawLine(Color.yellow);
            OnMove(-1);
        }
        else
        {
            // Inside the range, the enemy only reacts while walking. Once idle it stays put and
            // the attack timer below takes over.
            if (skeletonAnimation.AnimationName == MoveForwardAnim
            || skeletonAnimation.AnimationName == MoveBackAnim)
            {
                //Dung va Ban trong tam
                if (currentDistance > AttackRangeMin + 0.1f && currentDistance < AttackRangeMin + 0.3f)
                {
                    // The stop band lies 0.1 to 0.3 beyond AttackRangeMin. With AttackRangeMin 5,
                    // the walker halts between 5.1 and 5.3 and draws a fresh attack delay.
                    DrawLine(Color.blue);
                    OnStopMove();
                    PlayAnim(IdleAnim, false);
                    NextAttackTime = Random.Range(MinAttackTime, MaxAttackTime);
                }
                else //Di chuyen trong tam
                {
                    DrawLine(Color.magenta);
                    // Outside the band the enemy walks forward, even if it was backing off.
                    OnMove(1);
                }
            }
        }
        // An enemy less than one unit to the right of the player, or anywhere to its left, is
        // stopped and held idle, so it neither moves nor aims there.
        if (transform.position.x < SingletonMono<ActionPhase>.instance.Player.transform.position.x + 1)
        {
            OnStopMove();
            PlayAnim(IdleAnim, false);
        }
        else
        {
            if (skeletonAnimation.AnimationName == IdleAnim)
            {
                //Check timer de ban dan
                NextAttackTime -= Time.deltaTime;
                if (NextAttackTime <= 0)
                {
                    PlayAnim(AimAnim, false);
                    // The delay resets to the maximum, so the next countdown starts from
                    // MaxAttackTime unless a stop in the band draws a new random delay.
                    NextAttackTime = MaxAttackTime;
                    // The aim point is scattered up to 1.5 units to either side of the player, and
                    // from 1.5 below to 4.5 above.
                    var side = new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(4.5f, -1.5f), 0);
                    _targetPosition = SingletonMono<ActionPhase>.instance.Player.transform.position + side;
                    // A new flight time between 0.7 and 2.5 seconds is drawn for each shot.
                    NextFireData = currentBulletPrefab.TrajectoryHandler.CalculateAutoFire(FirePosition.position, _targetPosition, Random.Range(0.7f, 2.5f));
                    AimCountTime = 0;
                }
            }
        }

        if (AimCountTime >= 0)
        {
            AimCountTime += Time.deltaTime;
            // The aim marker glides toward a point two units out along the launch direction. The
            // lerp factor reaches 1 at 0.1 s before the aim animation ends: a 1.1 s animation
            // gives a factor of AimCountTime / 1.0.
            AimPosition.transform.position = Vector3.Lerp(AimPosition.transform.position, FirePosition.position + (Vector3)NextFireData.normalized * 2, AimCountTime / (skeletonAnimation.skeleton.data.FindAnimation(AimAnim).duration - 0.1f));
        }
    }

    void DrawLine(Color color)
    {
    }

    protected override void OnDead()
    {
        base.OnDead();
        // Ends any aim in progress.
        AimCountTime = -1;
        SingletonMono<ActionPhase>.instance.OnEnemyDead(this);
    }

    IEnumerator DelayCreateDieEffect()
    {
        yield return new WaitForSeconds(2f);
        // The rip uses the body's x position but the enemy's own y position.
        var pos = new Vector3(_bodyTransform.position.x, transform.position.y);
        EffectManager.Instance.SpawnRip(pos);
    }

    public void CreateDieEffect()
    {
        var pos = new Vector3(transform.position.x, transform.position.y);
        EffectManager.Instance.SpawnRip(pos);
    }

    void ShootBullet()
    {
        // The bullet's target point is 0.3 to 0.5 units above the player, separate from the
        // scattered aim point used for the launch velocity.
        currentBulletPrefab.Fire(FirePosition.position, NextFireData, true, SingletonMono<ActionPhase>.instance.Player.transform.position + new Vector3(0,  Random.Range(0.3f,0.5f)));
        AimCountTime = -1;
    }

    protected override void OnAnimationStart(TrackEntry entry)
    {
        
    }


    /// <summary>
    /// A dead or missing player, a finished hit reaction or a finished shot all return to looping
    /// idle. A finished aim fires and starts the shot animation, which later ends up back here.
    /// </summary>
    protected override void OnAnimationComplete(TrackEntry entry)
    {
        if (SingletonMono<ActionPhase>.instance.Player == null
            || SingletonMono<ActionPhase>.instance.Player.IsDead()
            || entry.animation.name == HittedAnim
            || entry.animation.name == ShootAnim
            )
        {
            PlayAnim(IdleAnim, true);
        }
        else if (entry.animation.name == AimAnim)
        {
            // Cleared before firing, and ShootBullet clears it as well.
            AimCountTime = -1;
            ShootBullet();
            PlayAnim(ShootAnim, false);
        }
    }

    protected override void OnAnimationEvent(TrackEntry entry, Event e)
    {
        
    }

    public override void OnHitHead()
    {
        EffectManager.Instance.SpawnScoreUp(transform.position + _headOffset, SingletonMono<GlobalInfo>.instance.HeadScore);
        EffectManager.Instance.SpawnHeadShoot(_headTransform.position);
        GameController.Score += SingletonMono<GlobalInfo>.instance.HeadScore;
        StartCoroutine(UiPool.Instance.SpawnIngameDiamond(_headTransform.position, 1));
    }

    IEnumerator DelaySpawnHeadShoot()
    {
        yield return new WaitForEndOfFrame();
        // Waiting for the end of the frame and rechecking death keeps the effect from spawning on
        // an enemy that died in the meantime.
        if (!IsDead())
        {
            EffectManager.Instance.SpawnHeadShoot(_headTransform.position);
        }
    }

    public override void OnHitBody()
    {
        EffectManager.Instance.SpawnScoreUp(transform.position + _headOffset, SingletonMono<GlobalInfo>.instance.BodyScore);
        GameController.Score += SingletonMono<GlobalInfo>.instance.BodyScore;
    }

    public override void OnHitOther()
    {
        EffectManager.Instance.SpawnScoreUp(transform.position + _headOffset, SingletonMono<GlobalInfo>.instance.OtherPartScore);
        GameController.Score += SingletonMono<GlobalInfo>.instance.OtherPartScore;
    }

    public override void SetAttackTime(float min, float max)
    {
        // Non-positive limits fall back to the field defaults of 0.2 and 1.5 seconds. Min is not
        // checked against max.
        if (min <= 0) min = 0.2f;
        if (max <= 0) max = 1.5f;

        MinAttackTime = min;
        MaxAttackTime = max;
    }

    public override void SetHp(int hp)
    {
        base.SetHp(hp);
    }

    public override bool OnDealDamage(float _damage)
    {
        return base.OnDealDamage(_damage);
    }

}
