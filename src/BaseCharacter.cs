/*
 * A Spine-animated fighter whose Unity callbacks forward to virtual hooks. InitCharacter picks the
 * weapon's bullet prefab, animation names, attachments and a random skin, refills HP, clears
 * projectiles stuck in hit areas and undoes a ragdoll. Movement follows the current animation:
 * OnMove starts a walk only from idle, UpdateMove translates while a walk plays, and OnStopMove
 * returns to idle. Damage lowers HP and plays the hit animation, or at zero switches to the
 * ragdoll.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System.Collections.Generic;
using AFramework;

public class BaseCharacter : MonoBehaviour
{
    [SpineAnimation]
    public string IdleAnim;
    [SpineAnimation]
    protected string MoveForwardAnim;
    [SpineAnimation]
    protected string MoveBackAnim;
    [SpineAnimation]
    protected string AimAnim;
    [SpineAnimation]
    protected string ShootAnim;
    [SpineAnimation]
    protected string HittedAnim;

    protected SkeletonAnimation skeletonAnimation;
    protected Spine.Unity.Modules.SkeletonRagdoll2D skeletonRagdoll2D;
    protected  BulletType currentBulletType;
    protected BaseBullet currentBulletPrefab;

    [Header("BaseCharacter Info")]
    public float MoveSpeed = 1.3f;
    public float CurSpeed = 1.3f;
    public float MaxHP = 3;
    public bool IsEnemy;
    public Collider2D[] HitArea;
    public Transform FirePosition;
    public SkeletonUtilityBone AimPosition;

    #region Lazy properties with cache
    protected int moveDirection; // 1 = forward, -1 = backward, 0 = none
    protected string targetTag = "Enemy";
    #endregion
    protected float currentHP;
    protected int weaponLevel;

    public ParticleSystem BuiTrai;
    public ParticleSystem BuiPhai;

    #region Unity component functions
    private void Awake()
    {
        // Unity messages call virtual hooks, so subclasses extend behaviour by overriding these
        // instead of redeclaring the messages.
        OnAwake();
    }

    private void OnEnable()
    {
        OnActiaved();
    }

    void Start()
    {
        OnStart();
    }

    void Update()
    {
        OnUpdate();
        UpdateMove();
    }
    #endregion

    #region Virtual functions
    protected virtual void OnAwake()
    {
        // Overrides must call base, because the other methods rely on these cached components.
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        skeletonRagdoll2D = GetComponent<Spine.Unity.Modules.SkeletonRagdoll2D>();
    }
    protected virtual void OnActiaved()
    {
    }

    protected virtual void OnStart()
    {
        // Subscribes to animation events in Start, after every component's Awake has run.
        InitAnimationEvent();
    }

    protected virtual void OnUpdate()
    {

    }
    #endregion
    #region Anim
    private void InitAnimationEvent()
    {
        skeletonAnimation.state.Start += OnAnimationStart;
        skeletonAnimation.state.Complete += OnAnimationComplete;
        skeletonAnimation.state.Event += OnAnimationEvent;
    }

    public virtual void PlayAnim(string animeName, bool loop = false)
    {
        // Every animation here plays on track 0, so a new one replaces the current one.
        skeletonAnimation.state.SetAnimation(0, animeName, loop);
    }
    protected virtual void OnAnimationStart(TrackEntry entry)
    {
    }

    protected virtual void OnAnimationComplete(TrackEntry entry)
    {
    }

    protected virtual void OnAnimationEvent(TrackEntry entry, Event e)
    {

    }
    #endregion
    public virtual void ResetHp()
    {
        currentHP = MaxHP;
    }

    public virtual bool OnDealDamage(float _damage)
    {
        // Returns true whenever HP is at or below zero, including later hits on a dead character.
        // OnDead runs only while the ragdoll is inactive, so the ragdoll is applied once. With 3
        // HP, a head hit of 1 damage (×3) kills.
        currentHP -= _damage;
        if (currentHP <= 0)
        {
            if (!skeletonRagdoll2D.IsActive)
            {
                OnDead();
            }
            return true;
        }
        else
        {
            PlayAnim(HittedAnim);
            return false;
        }
    }

    protected virtual void OnDead()
    {
        // The aim bone follows the skeleton so the ragdoll can move it; a time scale of 0 freezes
        // the animation.
        AimPosition.mode = SkeletonUtilityBone.Mode.Follow;
        skeletonRagdoll2D.Apply();
        skeletonAnimation.timeScale = 0f;
        OnStopMove();
    }

    public bool IsDead()
    {
        return currentHP <= 0;
    }
    #region Move
    public virtual void OnMove(int direction)
    {
        // Walks start only while alive and idle, so a hit or shot animation blocks movement.
        if (IsDead() || skeletonAnimation.AnimationName != IdleAnim)
        {
            return;
        }
        moveDirection = direction;
        string anim = null;
        if (direction > 0)
        {
            anim = MoveForwardAnim;
            // tau chạy bụi phải
            BuiPhai.Play();
            
        }
        else if (direction < 0)
        {
            anim = MoveBackAnim;
            // tau chạy bụi trái
            BuiTrai.Play();
        }

        // A zero direction sets moveDirection to 0 and returns without changing the animation.
        if (anim == null || skeletonAnimation.AnimationName == anim)
        {
            return;
        }
        skeletonAnimation.state.SetAnimation(0, anim, true);
    }

    public virtual void OnStopMove()
    {
        skeletonAnimation.state.SetAnimation(0, IdleAnim, true);
        moveDirection = 0;
        BuiTrai.Stop();
        BuiPhai.Stop();
    }

    protected virtual void UpdateMove()
    {
        // Moves only while a walk animation plays, so stopping the animation stops the motion.
        // Translation is CurSpeed units per second in local space, mirrored when the skeleton is
        // flipped.
        if (skeletonAnimation.AnimationName == MoveBackAnim || skeletonAnimation.AnimationName == MoveForwardAnim)
        {
            if (moveDirection > 0)
            {
                transform.Translate(Vector3.right * CurSpeed  * Time.deltaTime * (skeletonAnimation.initialFlipX ? -1 : 1));
            }
            else if (moveDirection < 0)
            {
                transform.Translate(Vector3.left * CurSpeed * Time.deltaTime * (skeletonAnimation.initialFlipX ? -1 : 1));
            }
        }
        
    }

    public void SetSpeed(float speedRate)
    {
        // Scales from MoveSpeed rather than CurSpeed, so repeated calls do not compound; a rate of
        // 0.5 with MoveSpeed 1.3 gives 0.65.
        CurSpeed = MoveSpeed * speedRate;
    }
    #endregion
    #region New functions
    public virtual void InitCharacter(BulletType _type, int _level)
    {
        currentBulletType = _type;
        currentBulletPrefab = SingletonMono<MyPoolManager>.instance.GetBulletPrefab(_type, _level);
        // Damage and side are written on the pooled prefab, so every bullet spawned from it
        // afterwards carries them; FireAuto reads the side from there.
        currentBulletPrefab.Damage = GameData.Instance.WeaponInfors.Weapons[(int)_type].UpdataInfors[_level].Dame;
        currentBulletPrefab.IsEnemyBullet = IsEnemy;
        weaponLevel = _level;
        skeletonAnimation.initialSkinName = SingletonMono<GlobalInfo>.instance.SkinList[Random.Range(0, SingletonMono<GlobalInfo>.instance.SkinList.Length)];
        skeletonAnimation.skeleton.SetSkin(skeletonAnimation.initialSkinName);
        // Spear, Hammer and Knife share the "_1" animations on the right-hand bone. Bow uses "_3",
        // fires from the left bone and sets both hand attachments. Other types keep the previous
        // animation names.
        switch (currentBulletType)
        {
            case BulletType.Spear:
                IdleAnim = "idle_1";
                MoveForwardAnim = "walk_forward_1";
                MoveBackAnim = "walk_back_1";
                AimAnim = "idle_shot_1";
                ShootAnim = "shot_1";
                HittedAnim = "hit_1_1";
                FirePosition.GetComponent<BoneFollower>().SetBone("VuKhi_R");
                skeletonAnimation.skeleton.SetAttachment("VukhiR", SingletonMono<GlobalInfo>.instance.SpearAttachmentList[_level]);
                break;
            case BulletType.Bow:
                IdleAnim = "idle_3";
                MoveForwardAnim = "walk_forward_3";
                MoveBackAnim = "walk_back_3";
                AimAnim = "idle_shot_3";
                ShootAnim = "shot_3";
                HittedAnim = "hit_3_1";
                FirePosition.GetComponent<BoneFollower>().SetBone("VuKhi_L"); 
                skeletonAnimation.skeleton.SetAttachment("VukhiR", SingletonMono<GlobalInfo>.instance.BowArrowAttachmentList[_level]);
                skeletonAnimation.skeleton.SetAttachment("VukhiL", SingletonMono<GlobalInfo>.instance.BowAttachmentList[_level]);
                break;
            case BulletType.Hammer:
                IdleAnim = "idle_1";
                MoveForwardAnim = "walk_forward_1";
                MoveBackAnim = "walk_back_1";
                AimAnim = "idle_shot_1";
                ShootAnim = "shot_1";
                HittedAnim = "hit_1_1";
                FirePosition.GetComponent<BoneFollower>().SetBone("VuKhi_R");
                skeletonAnimation.skeleton.SetAttachment("VukhiR", SingletonMono<GlobalInfo>.instance.HammerAttachmentList[_level]);
                break;
            case BulletType.Knife:
                IdleAnim = "idle_1";
                MoveForwardAnim = "walk_forward_1";
                MoveBackAnim = "walk_back_1";
                AimAnim = "idle_shot_1";
                ShootAnim = "shot_1";
                HittedAnim = "hit_1_1";
                FirePosition.GetComponent<BoneFollower>().SetBone("VuKhi_R");
                skeletonAnimation.skeleton.SetAttachment("VukhiR", SingletonMono<GlobalInfo>.instance.KnifeAttachmentList[_level]);
                break;
        }
        currentHP = MaxHP;
        for (int j = 0; HitArea != null && j < HitArea.Length; j++)
        {
            Transform hitArea = HitArea[j].transform;
            // Projectiles lodged under hit areas are pooled or destroyed; looping backward keeps
            // the indices valid if children leave the parent.
            for (int i = hitArea.childCount - 1; i >= 0; i--)
            {
                BaseBullet bullet = hitArea.GetChild(i).GetComponent<BaseBullet>();
                if (bullet != null)
                {
                    bullet.TryReturnToPool();
                }
                else
                {
                    GameObject.Destroy(hitArea.GetChild(i).gameObject);
                }
            }
        }
        skeletonAnimation.timeScale = 1;

        // Removes a ragdoll left from a death, then returns to idle with the aim bone under script
        // control.
        if (skeletonRagdoll2D.IsActive)
        {
            skeletonRagdoll2D.Remove();
        }
        AimPosition.mode = SkeletonUtilityBone.Mode.Override;
        PlayAnim(IdleAnim, true);
    }
   
    public virtual void SetHp(int hp)
    {
        // Sets both maximum and current HP, so it also heals.
        MaxHP = hp;
        currentHP = hp;
    }
    public virtual void SetAttackTime(float min, float max)
    {

    }
    #endregion

    #region Action Events
    public virtual void OnHitHead()
    {
    }

    public virtual void OnHitBody()
    {
    }

    public virtual void OnHitOther()
    {
    }
    #endregion

    public BaseBullet GetCurrentBulletPrefab()
    {
        return currentBulletPrefab;
    }
}
