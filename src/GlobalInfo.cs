/*
 * Tuning values for the scene, read through SingletonMono<GlobalInfo>.instance. On each StartGame,
 * ActionPhase overwrites EnemySpawnMinY and EnemySpawnMaxY with the map's bounds, then uses the
 * offsets below to place the player and the enemies.
 */
using AFramework;
using UnityEngine;

/// <summary>
/// Save global data
/// VD : Total Bullets, Total Hp,....
/// </summary>

public class GlobalInfo : SingletonMono<GlobalInfo>
{
	[Header("Gameplay")]
	public LayerMask DamageLayer;
	public LayerMask DamageLayerEnemy;
	public LayerMask PlayerLayer;
	public LayerMask HitAreaLayer;
	public LayerMask HitAreaLayerEnemy;
	public int HeadScore = 30;
	public int BodyScore = 20;
	public int OtherPartScore = 10;
		
	[Header("Character Data")]
	public string[] SkinList;
	public string[] SpearAttachmentList;
	public string[] BowAttachmentList;
	public string[] BowArrowAttachmentList;
	public string[] HammerAttachmentList;
	public string[] KnifeAttachmentList;
	
	public const int MaxLevel = 5;
	
	/// <summary>
	/// ActionPhase places the player at this x, and CameraManager subtracts it from the player's x,
	/// so at the start the camera sits at x 0.
	/// </summary>
	public float  MainCharacterOffsetX = -3.3f;
	public float  MainCharacterOffsetY = -3.2f;
	
	/// <summary>
	/// Enemies appear between 19 and 20 units to the right of the player.
	/// </summary>
	public float EnemySpawnFromMainX = 19;
	public float EnemySpawnMinY = -4.5f;
	public float EnemySpawnMaxY = 0.7f; 


}
