/*
 * Turns touch input into a slingshot shot. UpdateAim clamps the pull point to 0.5–3.5 units from
 * the fire position within an allowed angle, turns its distance into a force and previews the
 * path. ShootBullet then fires the equipped bullet opposite the pull. isAiming and mPullPosition
 * link the two calls, so ShootBullet does nothing unless UpdateAim has run first. When a hit or
 * shot animation completes, the player returns to idle.
 */
using AFramework;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using Event = Spine.Event;

public class Player : BaseCharacter
{
	private Transform _transform;

	public Transform BodyTransform;
	[Header("Player Info")]
	public AimDot AimLine;
	public GameObject AimDotPrefab;
	private bool isAiming;
	private Vector3 mPullPosition;
	/// <summary>
	/// A pull distance of 0.5 to 3.5 maps linearly onto a force of 0.5 to 2 by force = (d - 0.5) /
	/// 3 * 1.5 + 0.5, so d = 2 gives 1.25.
	/// </summary>
	private const float AimMinDistance = 0.5f;
	private const float AimMaxDistance = 3.5f;
	private const float AimMinForce = 0.5f;
	private const float AimMaxForce = 2f;
	private Vector2[] newLine;

	protected override void OnAwake()
	{
		base.OnAwake();
		_transform = transform;
		// The aim line is built from the prefab as a child of the player.
		AimLine = Instantiate(AimDotPrefab, transform).GetComponent<AimDot>();
		AimLine.UpdateScale();
		AimLine.UpdateAlpha();
	}

	public override void InitCharacter(BulletType _type, int level)
	{
		base.InitCharacter(_type, level);
		AimLine.gameObject.SetActive(false);
	}

	private bool CanShoot()
	{
		return skeletonAnimation.AnimationName == IdleAnim;
	}

	public void UpdateAim(Vector2 touchLocation)
	{
		TutorialController.Instance.HideAttackTutorial();
		// Aiming is only allowed from idle or while an aim is already running.
		if (IsDead() || (skeletonAnimation.AnimationName != IdleAnim && skeletonAnimation.AnimationName != AimAnim))
		{
			return;
		}

		// The aim animation starts only on the first update of a drag.
		if (!isAiming)
		{
			PlayAnim(AimAnim);
		}

		isAiming = true;
		var firePosition = (Vector2)FirePosition.transform.position;
		var angle = Utility.AngleOffAroundAxis(Vector2.up, firePosition - touchLocation, Vector3.forward, false);
		// Only angles strictly between 0 and 110 degrees are accepted. Outside them, mPullPosition
		// and the preview keep their last values.
		if (angle > 0 && angle < 110f)
		{
			if (Vector2.Distance(touchLocation, firePosition) > AimMaxDistance)
			{
				var normalized = (touchLocation - firePosition).normalized;
				mPullPosition = normalized * AimMaxDistance + firePosition;
			}
			else if (Vector2.Distance(touchLocation, firePosition) < AimMinDistance)
			{
				var normalized = (touchLocation - firePosition).normalized;
				mPullPosition = normalized * AimMinDistance + firePosition;
			}
			else
			{
				mPullPosition = touchLocation;
			}

			// Uses the same distance-to-force formula as ShootBullet, so the preview matches the
			// shot.
			var distance = (Vector2.Distance(firePosition, mPullPosition) - AimMinDistance) / 3f * 1.5f + AimMinForce;
			DisplayTrajectoryLine(distance);
		}
	}

	/// <summary>
	/// Converts a point's distance from the fire position into a force with the same formula, but
	/// without clamping.
	/// </summary>
	public float GetDistance(Vector3 pos1)
	{
		return (Vector2.Distance(FirePosition.transform.position, pos1) - AimMinDistance) / 3f * 1.5f + AimMinForce;
	}

	/// <summary>
	/// Clamps like UpdateAim but without the angle check. A touch 5 units away is pulled in to 3.5
	/// units along the same direction, and a touch exactly on the fire position normalizes to zero
	/// and returns the fire position itself.
	/// </summary>
	public Vector2 GetPullPosition(Vector2 touchLocation)
	{
		Vector2 result;
		var firePosition = (Vector2)FirePosition.transform.position;
		if (Vector2.Distance(touchLocation, firePosition) > AimMaxDistance)
		{
			var normalized = (touchLocation - firePosition).normalized;
			result = normalized * AimMaxDistance + firePosition;
		}
		else if (Vector2.Distance(touchLocation, firePosition) < AimMinDistance)
		{
			var normalized = (touchLocation - firePosition).normalized;
			result = normalized * AimMinDistance + firePosition;
		}
		else
		{
			result = touchLocation;
		}

		return result;
	}

	public void ShootBullet(Vector2 touchLocation)
	{
		if (!isAiming || IsDead())
		{
			return;
		}

		isAiming = false;
		// If the preview line is hidden, the release returns to idle without firing.
		if (!AimLine.gameObject.activeSelf)
		{
			PlayAnim(IdleAnim, true);
			return;
		}

		AimLine.gameObject.SetActive(false);
		PlayAnim(ShootAnim);
		var force = (Vector2.Distance(FirePosition.transform.position, mPullPosition) - AimMinDistance) / 3f * 1.5f +
		            AimMinForce;
		// The shot travels from the pull point back through the fire position, opposite to the
		// drag.
		var direction = (Vector2)(FirePosition.transform.position - mPullPosition);
		currentBulletPrefab.Fire(FirePosition.transform.position, force, direction.normalized,
			(BulletType)GameController.Instance.CurrentSelectWeapon, false,
			SingletonMono<ActionPhase>.instance.MinPosition());
		SoundController.Instance.PlayAttackWeaponSound((BulletType)GameController.Instance.CurrentSelectWeapon);
	}

	private void DisplayTrajectoryLine(float distance)
	{
		newLine = currentBulletPrefab.TrajectoryHandler.GetTrajactoryLine(FirePosition.transform.position,
			FirePosition.transform.position - mPullPosition, distance, AimLine.TimeStep);
		// At most 30 points of the path are drawn.
		var numPoint = newLine.Length < 30
			? newLine.Length
			: 30;
		if (newLine != null)
		{
			// The aim marker sits on the path's second point.
			AimPosition.transform.position = newLine[1];
			AimLine.gameObject.SetActive(true);
			AimLine.SetPositionCount(numPoint);
			for (var i = 0; i < numPoint; i++)
			{
				AimLine.SetPosition(i, newLine[i]);
			}
		}
		else
		{
			AimLine.gameObject.SetActive(false);
		}
	}

	public override bool OnDealDamage(float _damage)
	{
		SoundExt.PlaySound(SoundController.Instance.PlayerTakeDam);
		GameController.Instance.ShakeCam1();
		return base.OnDealDamage(_damage);
	}

	public override void OnMove(int direction)
	{
		base.OnMove(direction);
	}

	protected override void OnDead()
	{
		base.OnDead();
		AimLine.gameObject.SetActive(false);
		SingletonMono<ActionPhase>.instance.OnPlayerDead();
		SoundExt.PlaySound(SoundController.Instance.PlayerDie);
		GameController.Instance.ShakeCam2();
	}

	public void UpdateSkin()
	{
		// The current skin index selects the entry. Each slot gets its named attachment, or none
		// when the name is empty.
		var info = GameData.Instance.SkinInfors.Skins[GameController.Instance.CurrentSkin];
		skeletonAnimation.Skeleton.SetSkin(info.Skin);
		skeletonAnimation.loop = true;
		skeletonAnimation.Skeleton.SetAttachment("MatNa", string.IsNullOrEmpty(info.MatNa) ? null : info.MatNa);
		skeletonAnimation.Skeleton.SetAttachment("Ao", string.IsNullOrEmpty(info.Ao) ? null : info.Ao);
		skeletonAnimation.Skeleton.SetAttachment("VayKho", string.IsNullOrEmpty(info.VayKho) ? null : info.VayKho);
		skeletonAnimation.Skeleton.SetAttachment("Non", string.IsNullOrEmpty(info.Non) ? null : info.Non);
	}

	public void SetMaxHP()
	{
		MaxHP = 10000;
		currentHP = 10000;
	}

	protected override void OnAnimationStart(TrackEntry entry)
	{
	}

	protected override void OnAnimationComplete(TrackEntry entry)
	{
		if ((entry.animation.name == HittedAnim) || (entry.animation.name == ShootAnim))
		{
			PlayAnim(IdleAnim, true);
		}
	}

	protected override void OnAnimationEvent(TrackEntry entry, Event e)
	{
	}
}
