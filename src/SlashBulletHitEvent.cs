using UnityEngine;

public class SlashBulletHitEvent : BaseBulletHitEvent
{
	public float PieceValue = 0.05f;

	/// <summary>
	/// Sticks like the piercing hit, but pushes along the last force vector instead of the facing.
	/// </summary>
	protected override void OnHit(BaseCharacter character, GameObject part)
	{
		if (mBody.bodyType == RigidbodyType2D.Kinematic)
		{
			return;
		}

		base.OnHit(character, part);
		var vector = transform.rotation * Vector3.right;
		// Force (20,0) gives d 0.4, and times 0.05 that is a 0.02-unit push.
		var d = mLastForceVector.sqrMagnitude * 0.001f;
		var vector2 =
			new Vector3(mLastForceVector.x, mLastForceVector.y).normalized *
			PieceValue *
			d;
		transform.position += vector2;
		mBody.bodyType = RigidbodyType2D.Kinematic;
		mBody.velocity = Vector3.zero;
		mBody.angularVelocity = 0f;
		transform.SetParent(part.gameObject.transform);
	}
}
