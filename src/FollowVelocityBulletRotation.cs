/*
 * Points a bullet along its flight. Fire sets the facing and mirroring from the launch direction
 * and enables the component. Update then turns the bullet each frame to match the rigidbody's
 * velocity, and stops once the body is kinematic. An extra angle offset eases in from zero toward
 * AngleOffset over 0.4 seconds.
 */
using UnityEngine;

public class FollowVelocityBulletRotation : BaseBulletRotation
{
	public float AngleOffset;

	private float mCurrentOffset;

	private float mCurrentTime;

	/// <summary>
	/// Resetting on each enable makes the offset ease in again for a reused bullet.
	/// </summary>
	private void OnEnable()
	{
		mCurrentOffset = 0f;
		mCurrentTime = 0f;
	}

	private void Update()
	{
		if (mBody.bodyType == RigidbodyType2D.Kinematic)
		{
			return;
		}

		var normalized = mBody.velocity.normalized;
		// Adding 180 when mirrored keeps the flipped sprite pointing along its flight.
		var angle = Mathf.Atan2(normalized.y, normalized.x) * Mathf.Rad2Deg;
		if (transform.localScale.x < 0)
		{
			angle += 180f;
		}

		transform.rotation = Quaternion.AngleAxis(angle + mCurrentOffset, Vector3.forward);
		// Time runs 2.5 times faster than real time, so the lerp factor reaches 1 after 0.4
		// seconds.
		mCurrentTime += Time.deltaTime * 2.5f;
		// Mirrored bullets ease toward 180 plus AngleOffset, wrapped to below 360.
		var targetOffset = transform.localScale.x >= 0 ? AngleOffset : 180f + AngleOffset;
		targetOffset %= 360f;
		if (mCurrentOffset != targetOffset)
		{
			mCurrentOffset = Mathf.Lerp(0f, targetOffset, mCurrentTime);
		}
	}

	public override void Fire(Vector2 _dir)
	{
		// A non-negative x faces right, and a negative x mirrors the bullet.
		transform.localScale = new Vector3(_dir.x >= 0 ? 1 : -1, 1f, 1f);
		var angle = Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg;
		if (transform.localScale.x < 0)
		{
			angle += 180f;
		}

		transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		enabled = true;
	}
}
