/*
 * Shows the bar and scales its progress transform along x to the given value, such as 0.25 for a
 * quarter.
 */
using UnityEngine;

public class HpBar : MonoBehaviour
{
	public Transform Progress;
	public float Duration = 0.5f;
	private float _countTime;

	public void UpdateProgress(float value)
	{
		Progress.localScale = new Vector3(value, 1f, 1f);
		gameObject.SetActive(true);
		_countTime = Duration;
	}
}
