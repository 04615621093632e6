/*
 * Uses the same despawn timer as AutoDespawnEffect but counts real time, so the effect still
 * expires when Time.timeScale is zero or slowed.
 */
using UnityEngine;

public class AutoDespawnEffect2 : MonoBehaviour
{
    public float StartTime;
    public float LiveTime = 1;

    void OnEnable()
    {
        StartTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (Time.realtimeSinceStartup-StartTime>=LiveTime)
        {
            EffectPool.Pool.Despawn(transform);
        }
    }
}
