/*
 * Creates the shared SpawnPool on Awake and exposes it statically; effects despawn back into it.
 */
using UnityEngine;
using PathologicalGames;
public class EffectPool : MonoBehaviour {

	public static EffectPool Instance;

	public static SpawnPool Pool;
	void Awake()
	{
		Instance  = this;
		Pool =  gameObject.AddComponent<SpawnPool>();
		
	}
}
