/*
 * When enabled, picks the sprite whose index matches the current background type, and keeps the
 * previous sprite if there is no map manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rip : MonoBehaviour
{
	public List<Sprite> Sprites;
	public SpriteRenderer Render;

	private void OnEnable()
	{
		if (MapManager.Instance != null)
		{
			Render.sprite = Sprites[MapManager.Instance.CurBackgroundInfor.TypeIndex];
		}
	}
}
