/*
 * Ignores hits once landed, slows the projectile to a tenth of its speed after a hit, and counts
 * plain collisions with a character as hits too.
 */
using UnityEngine;

public class BounceBulletHitEvent : BaseBulletHitEvent
{
    protected override void OnHit(BaseCharacter character, GameObject part)
    {
        if (mBody.bodyType == RigidbodyType2D.Kinematic)
        {
            return;
        }
        base.OnHit(character, part);
        mBody.velocity *= 0.1f;
    }

    protected override void OnHitGripe(BaseCharacter character, GameObject part)
    {
        if (character == null || mBody.bodyType == RigidbodyType2D.Kinematic)
        {
            return;
        }
        OnHit(character, part);
    }
}
