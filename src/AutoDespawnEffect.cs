/*
 * Returns a pooled effect to the effect pool once LiveTime seconds of scaled game time have passed
 * since it was enabled.
 */
using UnityEngine;

public class AutoDespawnEffect : MonoBehaviour
{
    public float StartTime;
    public float LiveTime = 1;

    void OnEnable()
    {
        StartTime = Time.time;
    }

    void Update()
    {
        if (Time.time-StartTime>=LiveTime)
        {
            EffectPool.Pool.Despawn(transform);
        }
    }
}
