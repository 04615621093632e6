/*
 * Each firing method takes two bullets from the pool this object belongs to and places them at
 * opposite 0.2-unit offsets around the fire position. It then starts both bullets on nearly the
 * same path. The second bullet gets a slightly stronger or more upward launch, so the pair spreads
 * apart in flight. Each spawned bullet is set up in the same order: position, trajectory,
 * rotation, start and target positions, a collider coroutine, then its team flag and layer mask.
 */
using AFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fires two pooled bullets side by side instead of itself. This instance only supplies the pool
/// and, in FireAuto, the trajectory calculation and the side.
/// </summary>
public class DoubleBullet : BaseBullet
{
	public override void Fire(Vector3 _pos, float _force, Vector2 _dir, BulletType type, bool isEnemyBullet,
		Vector3 targetPosition)
	{
		// Both bullets come from this pool, which is read from this instance's PooledObject
		// component, so that component and its pool must be present.
		var pool = GetComponent<PooledObject>().Pool;
		// Two spawn offsets that mirror each other about _pos. For example, dir (0.6,0.8) gives
		// secondOffset (-0.12,0.16) and firstOffset (0.12,-0.16).
		var secondOffset = new Vector3(-_dir.x, _dir.y) * 0.2f;
		var firstOffset = new Vector3(_dir.x, -_dir.y) * 0.2f;
		// The first bullet takes the given force and direction unchanged.
		var bullet = pool.GetObject().GetComponent<BaseBullet>();
		bullet.SetPos(_pos + firstOffset);
		bullet.TrajectoryHandler.Fire(_force, _dir);
		bullet.RotationHandler.Fire(_dir);
		bullet.InitPosition(SingletonMono<ActionPhase>.instance.Player.transform.position, targetPosition);
		// The collider coroutine runs on the spawned bullet, so it keeps going after this method
		// returns. HideColliderDistance is read from this instance, not from the spawned bullet.
		bullet.StartCoroutine(bullet.CRSetColliderStatusByRange(true, HideColliderDistance));
		bullet.IsEnemyBullet = isEnemyBullet;
		// The layer mask takes the inverse of the enemy flag: a player's bullet gets true and an
		// enemy's bullet gets false.
		bullet.SetLayerMask(!isEnemyBullet);
		bullet.BulletType = type;

		bullet = pool.GetObject().GetComponent<BaseBullet>();
		bullet.SetPos(_pos + secondOffset);
		// The second bullet flies 5% harder and tilted upward. With force 10 and dir (1,0) it
		// fires with force 10.5 along (1,0.1), a direction that is not renormalized.
		bullet.TrajectoryHandler.Fire(_force * 1.05f, _dir + Vector2.up * 0.1f);
		// Rotation still uses the untilted direction, so both bullets start facing the same way.
		bullet.RotationHandler.Fire(_dir);
		bullet.InitPosition(SingletonMono<ActionPhase>.instance.Player.transform.position, targetPosition);
		bullet.StartCoroutine(bullet.CRSetColliderStatusByRange(true, HideColliderDistance));
		bullet.IsEnemyBullet = isEnemyBullet;
		bullet.SetLayerMask(!isEnemyBullet);
		bullet.BulletType = type;
	}

	/// <summary>
	/// The offsets use the unit force direction, so they stay 0.2 long whatever the force. This
	/// overload sets no BulletType on the spawned bullets.
	/// </summary>
	public override void Fire(Vector3 _pos, Vector2 _forceVector, bool isEnemyBullet, Vector3 targetPosition)
	{
		var pool = GetComponent<PooledObject>().Pool;
		var normalized = _forceVector.normalized;
		var secondOffset = new Vector3(-normalized.x, normalized.y) * 0.2f;
		var firstOffset = new Vector3(normalized.x, -normalized.y) * 0.2f;
		var bullet = pool.GetObject().GetComponent<BaseBullet>();
		bullet.SetPos(_pos + firstOffset);
		bullet.TrajectoryHandler.Fire(_forceVector);
		bullet.RotationHandler.Fire(_forceVector);
		bullet.InitPosition(SingletonMono<ActionPhase>.instance.Player.transform.position, targetPosition);
		bullet.StartCoroutine(bullet.CRSetColliderStatusByRange(true, HideColliderDistance));
		bullet.IsEnemyBullet = isEnemyBullet;
		bullet.SetLayerMask(!isEnemyBullet);

		bullet = pool.GetObject().GetComponent<BaseBullet>();
		bullet.SetPos(_pos + secondOffset);
		// The second bullet's force adds 0.5 straight up, so a force of (4,3) becomes (4,3.5).
		bullet.TrajectoryHandler.Fire(_forceVector + Vector2.up * 0.5f);
		bullet.RotationHandler.Fire(_forceVector);
		bullet.InitPosition(SingletonMono<ActionPhase>.instance.Player.transform.position, targetPosition);
		bullet.StartCoroutine(bullet.CRSetColliderStatusByRange(true, HideColliderDistance));
		bullet.IsEnemyBullet = isEnemyBullet;
		bullet.SetLayerMask(!isEnemyBullet);
	}

	/// <summary>
	/// The launch velocity is computed once on this instance's trajectory handler from the start,
	/// the target and the flight time, and both bullets share it.
	/// </summary>
	public override void FireAuto(Vector3 _pos, Vector3 _target, float _flytime, Vector3 targetPosition)
	{
		var velocity = TrajectoryHandler.CalculateAutoFire(_pos, _target, _flytime);
		var normalized = velocity.normalized;
		var secondOffset = new Vector3(-normalized.x, normalized.y) * 0.2f;
		var firstOffset = new Vector3(normalized.x, -normalized.y) * 0.2f;
		var pool = GetComponent<PooledObject>().Pool;
		var bullet = pool.GetObject().GetComponent<BaseBullet>();
		bullet.SetPos(_pos + firstOffset);
		bullet.TrajectoryHandler.Fire(velocity);
		bullet.RotationHandler.Fire(normalized);
		bullet.InitPosition(SingletonMono<ActionPhase>.instance.Player.transform.position, targetPosition);
		bullet.StartCoroutine(bullet.CRSetColliderStatusByRange(true, HideColliderDistance));
		// The team flag comes from this instance's own IsEnemyBullet, since FireAuto takes no
		// flag.
		bullet.IsEnemyBullet = IsEnemyBullet;
		bullet.SetLayerMask(!IsEnemyBullet);

		bullet = pool.GetObject().GetComponent<BaseBullet>();
		bullet.SetPos(_pos + secondOffset);
		// The second bullet gets 4% more speed in the same direction, so a velocity of (5,5)
		// becomes (5.2,5.2).
		bullet.TrajectoryHandler.Fire(velocity * 1.04f);
		bullet.RotationHandler.Fire(normalized);
		bullet.InitPosition(SingletonMono<ActionPhase>.instance.Player.transform.position, targetPosition);
		bullet.StartCoroutine(bullet.CRSetColliderStatusByRange(true, HideColliderDistance));
		bullet.IsEnemyBullet = IsEnemyBullet;
		bullet.SetLayerMask(!IsEnemyBullet);
	}
}
