using UnityEngine;
using PathologicalGames;

/// <summary>
/// Holds the static SpawnPool the scenery is spawned from; valid only after Awake.
/// </summary>
public class BackgroundPool : MonoBehaviour
{
    public static SpawnPool Pool;

    void Awake()
    {
        Pool = gameObject.AddComponent<SpawnPool>();
    }
}
