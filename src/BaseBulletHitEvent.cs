/*
 * Turns a projectile's contacts into hits. The bullet's side picks the layers: collisions are
 * matched against damage layers and trigger contacts against hit-area layers. On a match the code
 * climbs the hierarchy to the nearest BaseCharacter and calls OnHit. OnHit applies damage, pushes
 * the ragdoll on a kill, disables the bullet's colliders and spawns an effect. Collisions outside
 * those layers go to OnHitGripe, which does nothing unless overridden.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using AFramework;
using Spine.Unity.Modules;

[RequireComponent(typeof(BaseBullet))]
public class BaseBulletHitEvent : MonoBehaviour
{
    protected BaseBullet mBullet;
    protected Rigidbody2D mBody;
    protected Vector2 mLastForceVector;
    public System.Action OnHideTrail;

    private void Awake()
    {
        mBullet = GetComponent<BaseBullet>();
        mBody = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        // Keeps last frame's velocity, so a kill push uses the motion from before contact.
        mLastForceVector = mBody.velocity;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        LayerMask filterLayer;
        if (mBullet.IsEnemyBullet)
        {
            filterLayer = SingletonMono<GlobalInfo>.instance.DamageLayer;
        }
        else
        {
            filterLayer = SingletonMono<GlobalInfo>.instance.DamageLayerEnemy;
        }
        // Tests the collider's layer bit against the mask; for example, layer 9 is bit 512.
        if ((1 << collision.collider.gameObject.layer & filterLayer) != 0)
        {
            BaseCharacter characterController = null;
            Transform current = collision.transform;
            while (characterController == null && current != null)
            {
                characterController = current.GetComponent<BaseCharacter>();
                current = current.parent;
            }

            if (characterController != null)
            {
                OnHit(characterController, collision.gameObject);
            }
        }
        else
        {
            BaseCharacter characterController = null;
            Transform current = collision.transform;
            while (characterController == null && current != null)
            {
                characterController = current.GetComponent<BaseCharacter>();
                current = current.parent;
            }

            // Called even when no BaseCharacter was found, so overrides must handle null.
            OnHitGripe(characterController, collision.gameObject);

        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        LayerMask filterLayer;
        if (mBullet.IsEnemyBullet)
        {
            filterLayer = SingletonMono<GlobalInfo>.instance.HitAreaLayer;
        }
        else
        {
            filterLayer = SingletonMono<GlobalInfo>.instance.HitAreaLayerEnemy;
        }

        if ((1 << collision.gameObject.layer & filterLayer) != 0)
        {
            BaseCharacter characterController = null;
            Transform current = collision.transform;
            while (characterController == null && current != null)
            {
                characterController = current.GetComponent<BaseCharacter>();
                current = current.parent;
            }

            if (characterController != null)
            {
                OnHit(characterController, collision.gameObject);
            }
        }
    }

    protected virtual void OnHit(BaseCharacter character, GameObject part)
    {
        float totalDamage = mBullet.Damage;

        SoundController.Instance.PlayHitWeaponSound(mBullet.BulletType);

        if (part.name == "HitHead")
        {
            // A head part triples damage, so 10 becomes 30.
            totalDamage *= 3f;
            character.OnHitHead();
        }
        else if (part.name == "HitBody")
        {
            character.OnHitBody();
        }
        else
        {
            character.OnHitOther();
        }

        if (character.OnDealDamage(totalDamage))
        {
            // On a kill, the bone named by the part's BoneFollower must exist under the character
            // with a Rigidbody2D; it is pushed with half the stored velocity.
            string boneName = part.GetComponent<BoneFollower>().boneName;
            character.transform.Find(boneName).GetComponent<Rigidbody2D>().velocity = mLastForceVector * 0.5f;
        }
        // Colliders are switched off so one projectile deals damage only once.
        mBullet.SetColliderStatus(false);
        if (OnHideTrail != null)
        {
            OnHideTrail();
        }
        EffectManager.Instance.SpawnHitEffect(part.transform.position);
    }

    protected virtual void OnHitGripe(BaseCharacter character, GameObject part)
    {
    }
}
