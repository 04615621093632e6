using AFramework;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using Event = Spine.Event;

/// <summary>
/// Aiming works like a slingshot. The touch point is clamped to 0.5 to 3.5 units from the fire
/// position, and the shot goes the opposite way.
/// </summary>
public class Player : BaseCharacter
{
	private Transform _transform;

	public Transform BodyTransform;
	[Header("Player Info")]
	public AimDot AimLine;
	public GameObject AimDotPrefab;
	private bool isAiming;
	private Vector3 mTemp;
	private const float AimMinDistance = 0.5f;
	private const float AimMaxDistance = 3.5f;
	private const float AimMinForce = 0.5f;
	private const float AimMaxForce = 2f;
	private Vector2[] newLine;

	protected override void OnAwake()
	{
		base.OnAwake();
		_transform = transform;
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
		// Aiming starts only from idle or continues an aim already under way.
		if (IsDead() || (skeletonAnimation.AnimationName != IdleAnim && skeletonAnimation.AnimationName != AimAnim))
		{
			return;
		}

		// The aim animation starts once per drag.
		if (!isAiming)
		{
			PlayAnim(AimAnim);
		}

		isAiming = true;
		var vector2 = (Vector2)FirePosition.transform.position;
		var num = Utility.AngleOffAroundAxis(Vector2.up, vector2 - touchLocation, Vector3.forward, false);
		// Only angles strictly between 0 and 110 degrees are accepted. Outside them, mTemp and the
		// preview keep their last values.
		if (num > 0 && num < 110.0)
		{
			if (Vector2.Distance(touchLocation, vector2) > 3.5f)
			{
				var normalized = (touchLocation - vector2).normalized;
				var val2 = normalized * 3.5f + vector2;
				mTemp = val2;
			}
			else if (Vector2.Distance(touchLocation, vector2) < 0.5f)
			{
				var normalized = (touchLocation - vector2).normalized;
				var val2 = normalized * 0.5f + vector2;
				mTemp = val2;
			}
			else
			{
				mTemp = touchLocation;
			}

			// Maps clamped distance 0.5 to 3.5 onto force 0.5 to 2. A 2-unit pull gives
			// 1.5/3*1.5+0.5 = 1.25. ShootBullet and GetDistance use the same formula.
			var distance = (Vector2.Distance(vector2, mTemp) - 0.5f) / 3f * 1.5f + 0.5f;
			DisplayTrajectoryLineRenderer2(distance);
		}
	}

	public float GetDistance(Vector3 pos1)
	{
		var num = (Vector2.Distance(FirePosition.transform.position, pos1) - 0.5f) / 3f * 1.5f + 0.5f;
		return num;
	}

	/// <summary>
	/// Same clamp as UpdateAim, but it changes no state.
	/// </summary>
	public Vector2 GetTempPosition(Vector2 touchLocation)
	{
		Vector2 result;
		var vector2 = (Vector2)FirePosition.transform.position;
		if (Vector2.Distance(touchLocation, vector2) > 3.5f)
		{
			var normalized = (touchLocation - vector2).normalized;
			var val2 = normalized * 3.5f + vector2;
			result = val2;
		}
		else if (Vector2.Distance(touchLocation, vector2) < 0.5f)
		{
			var normalized = (touchLocation - vector2).normalized;
			var val2 = normalized * 0.5f + vector2;
			result = val2;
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
		// If the preview never showed, no valid angle was reached, so return to idle without
		// firing.
		if (!AimLine.gameObject.activeSelf)
		{
			PlayAnim(IdleAnim, true);
			return;
		}

		AimLine.gameObject.SetActive(false);
		PlayAnim(ShootAnim);
		var force = (Vector2.Distance(FirePosition.transform.position, mTemp) - 0.5f) / 3f * 1.5f +
		            0.5f;
		// The direction runs from the pull point back to the fire position, opposite the drag.
		var normalized = (Vector2)(FirePosition.transform.position - mTemp);
		currentBulletPrefab.Fire(FirePosition.transform.position, force, normalized.normalized,
			(BulletType)GameController.Instance.CurrentSelectWeapon, false,
			SingletonMono<ActionPhase>.instance.MinPosition());
		SoundController.Instance.PlayAttackWeaponSound((BulletType)GameController.Instance.CurrentSelectWeapon);
	}

	private void DisplayTrajectoryLineRenderer2(float distance)
	{
		newLine = currentBulletPrefab.TrajectoryHandler.GetTrajactoryLine(FirePosition.transform.position,
			FirePosition.transform.position - mTemp, distance, AimLine.TimeStep);
		// The preview draws at most 30 points.
		var num = newLine.Length < 30
			? newLine.Length
			: 30;
		if (newLine != null)
		{
			// The aim marker sits on the arc's second point, so the line needs at least two
			// points.
			AimPosition.transform.position = newLine[1];
			AimLine.gameObject.SetActive(true);
			AimLine.SetPositionCount(num);
			for (var i = 0; i < num; i++)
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
		var info = GameData.Instance.SkinInfors.Skins[GameController.Instance.CurrentSkin];
		var data = skeletonAnimation;
		data.Skeleton.SetSkin(info.Skin);
		data.loop = true;
		// An empty slot name clears that attachment.
		data.Skeleton.SetAttachment("MatNa", string.IsNullOrEmpty(info.MatNa) ? null : info.MatNa);
		data.Skeleton.SetAttachment("Ao", string.IsNullOrEmpty(info.Ao) ? null : info.Ao);
		data.Skeleton.SetAttachment("VayKho", string.IsNullOrEmpty(info.VayKho) ? null : info.VayKho);
		data.Skeleton.SetAttachment("Non", string.IsNullOrEmpty(info.Non) ? null : info.Non);
	}

	public void SetMaxHP()
	{
		// Raises both the cap and current HP, so the player starts full.
		MaxHP = 10000;
		currentHP = 10000;
	}

	protected override void OnAnimationStart(TrackEntry entry)
	{
	}

	protected override void OnAnimationComplete(TrackEntry entry)
	{
		// After a hit or shot the player returns to looping idle. The aim animation holds until
		// release.
		if ((entry.animation.name == HittedAnim) || (entry.animation.name == ShootAnim))
		{
			PlayAnim(IdleAnim, true);
		}
	}

	protected override void OnAnimationEvent(TrackEntry entry, Event e)
	{
	}
}
