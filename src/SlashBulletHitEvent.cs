/*
 * Lodges a slashing bullet in the part it hits. It pushes the bullet a little along the last force
 * direction, then freezes its body and parents it to the part.
 */
using UnityEngine;

public class SlashBulletHitEvent : BaseBulletHitEvent
{
	public float PieceValue = 0.05f;

	protected override void OnHit(BaseCharacter character, GameObject part)
	{
		// A kinematic body is ignored, so a bullet already lodged here does not react again.
		if (mBody.bodyType == RigidbodyType2D.Kinematic)
		{
			return;
		}

		base.OnHit(character, part);
		// Force (20,0) gives depth 0.4, and times 0.05 that is a 0.02-unit push.
		var depth = mLastForceVector.sqrMagnitude * 0.001f;
		// The push follows the force vector, not the bullet's rotation.
		var push =
			new Vector3(mLastForceVector.x, mLastForceVector.y).normalized *
			PieceValue *
			depth;
		transform.position += push;
		mBody.bodyType = RigidbodyType2D.Kinematic;
		mBody.velocity = Vector3.zero;
		mBody.angularVelocity = 0f;
		transform.SetParent(part.transform);
	}
}
