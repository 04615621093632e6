/*
 * Shows a floating score by setting the text and position, activating the object and replaying its
 * animator on layer 0.
 */
using TMPro;
using UnityEngine;

public class ScoreUp : MonoBehaviour
{
	[SerializeField]
	private TextMeshPro _txtScore;

	[SerializeField]
	private Animator _ani;

	public void InitScore(Vector3 position, int score)
	{
		_txtScore.text = score.ToString();
		transform.position = position;
		gameObject.SetActive(true);
		_ani.Play(0, 0);
	}
}
