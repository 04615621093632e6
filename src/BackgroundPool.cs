using UnityEngine;
using PathologicalGames;

/// <summary>
/// Holds the static SpawnPool the scenery is spawned from; valid only after Awake.
/// </summary>
public class BackgroundPool : MonoBehaviour
{
    public static BackgroundPool Instance;

    public static SpawnPool Pool;

    void Awake()
    {
        Instance = this;
        Pool = gameObject.AddComponent<SpawnPool>();
    }
}
