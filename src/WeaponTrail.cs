/*
 * Gives a bullet a trail taken from the effect manager and attached as a child, either at the
 * sprite's center or at its bottom edge. The trail switches off when the hit handler raises
 * OnHideTrail, and back on each time this object is enabled.
 */
using UnityEngine;

public class WeaponTrail : MonoBehaviour
{
	private TrailRenderer _trailRenderer;

	[SerializeField]
	private bool _isCenter;

	[SerializeField]
	private float _width = 0.1f;

	private void Awake()
	{
		// Awake runs before the first OnEnable, so the trail exists by the time OnEnable turns it
		// on.
		_trailRenderer = EffectManager.Instance.GetWeaponTrail().GetComponent<TrailRenderer>();
		_trailRenderer.transform.SetParent(transform);
		var size = GetComponent<SpriteRenderer>().bounds.size;
		var y = size.y;
		if (_isCenter)
		{
			_trailRenderer.transform.localPosition = Vector3.zero;
		}
		else
		{
			// Places the trail half the sprite's bounds height below the pivot, so a sprite 0.4
			// units tall puts it 0.2 below.
			_trailRenderer.transform.localPosition = new Vector3(0f, -y / 2f);
		}

		_trailRenderer.startWidth = _width;
		var baseBulletHitEvent = GetComponent<BaseBulletHitEvent>();
		baseBulletHitEvent.OnHideTrail += () => _trailRenderer.enabled = false;
	}

	private void OnEnable()
	{
		_trailRenderer.enabled = true;
	}
}
