/*
 * Lodges a bullet in the part it hits. After the base hit handling it nudges the bullet forward
 * along its facing, freezes its body and parents it to the part. The OnHitGripe case only turns
 * the bullet's collider off.
 */
using UnityEngine;

public class PiecingBulletHitEvent : BaseBulletHitEvent
{
	public float PieceValue = 0.1f;

	protected override void OnHit(BaseCharacter character, GameObject part)
	{
		// A kinematic body is ignored, and that includes a bullet this method has already lodged.
		if (mBody.bodyType == RigidbodyType2D.Kinematic)
		{
			return;
		}

		base.OnHit(character, part);
		// The push follows the bullet's rotated right axis, not its velocity.
		var facing = transform.rotation * Vector3.right;
		// Depth grows with force squared. Force (10,0) gives depth 0.1, and times PieceValue 0.1
		// that is 0.01 units.
		var depth = mLastForceVector.sqrMagnitude * 0.001f;
		var push = new Vector3(facing.x, facing.y).normalized * PieceValue * depth;
		transform.position += push;
		mBody.bodyType = RigidbodyType2D.Kinematic;
		mBody.velocity = Vector3.zero;
		mBody.angularVelocity = 0f;
		// Parenting makes the lodged bullet move with the hit part.
		transform.SetParent(part.transform);
	}

	protected override void OnHitGripe(BaseCharacter character, GameObject part)
	{
		mBullet.SetColliderStatus(false);
	}
}
