/*
 * Spawns visual effects at world positions, mostly through EffectPool, and exposes itself through
 * the static Instance set in Awake, so callers must run after that Awake. Completion fireworks are
 * made with Instantiate instead. They are tracked in a list and destroyed two seconds after
 * spawning or all at once by ClearFireworksEffect.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    public static EffectManager Instance;
    public GameObject ScoreUp;
    public GameObject EnemyDie;
    public GameObject Rip;
    public GameObject HeadShoot;
    public GameObject PlayerDie;
    public GameObject WeaponShadow;
    public GameObject WeaponTrail;
    public List<GameObject> FireworksOnCompleted;

    List<GameObject> _listFireworksSpawned = new List<GameObject>();
    private Coroutine _spawnFireworkCoroutine;
    public GameObject HitEffect;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        SpawnScoreUp(new Vector3( -1000 , -1000 ) , 0 );
    }

    public void SpawnScoreUp(Vector3 position, int score)
    {
        var effect = EffectPool.Pool.Spawn(ScoreUp).GetComponent<ScoreUp>();
        effect.InitScore(position, score);
    } 

    public void SpawnEnemyDie( Vector3 position )
    {
        var effect = EffectPool.Pool.Spawn(EnemyDie);
        effect.position = position;
    }

    public void SpawnRip( Vector3 position )
    {
        var effect = EffectPool.Pool.Spawn(Rip);
        effect.position = position;
    }

    public void SpawnHeadShoot(Vector3 position)
    {
        // Raises the effect half a unit above the given point.
        position += new Vector3(0, 0.5f);
        var effect = EffectPool.Pool.Spawn(HeadShoot);
        effect.position = position;

    }

    /// <summary>
    /// Returns the spawned transform so the caller can move or parent it further.
    /// </summary>
    public Transform SpawnPlayerDie(Vector3 position)
    {
        var effect = EffectPool.Pool.Spawn(PlayerDie);
        effect.position = position;

        return effect;
    }

    public Transform SpawnWeaponShadow(Vector3 position)
    {
        var effect = EffectPool.Pool.Spawn(WeaponShadow);
        effect.position = position;
        
        return effect;
    }

    public Transform GetWeaponTrail()
    {
        // Unlike the pooled effects, each call creates a new object that the caller then owns.
        var weaponTrail = Instantiate(WeaponTrail);
        return weaponTrail.transform;
    }

    public void SpawnCompletedFireworks()
    {
        // The handle is kept so that ClearFireworksEffect can stop bursts still pending.
        _spawnFireworkCoroutine = StartCoroutine(DelaySpawnFireworkEffect());
    }

    IEnumerator DelaySpawnFireworkEffect()
    {
        // The delay is drawn once, between 0.3 and 0.5 seconds, so every gap in one run has the
        // same length.
        var wait = new WaitForSeconds(Random.Range(0.3f, 0.5f));
        int time = 5;
        for (int i = 0; i < time; i++)
        {
            // The integer Random.Range excludes its upper bound, so each of the five bursts has 1
            // or 2 fireworks, which gives 5 to 10 in all.
            int number = Random.Range(1, 3);
            for (int j = 0; j < number; j++)
            {
                var firework = Instantiate(FireworksOnCompleted[Random.Range(0, FireworksOnCompleted.Count)]);
                var cameraPosition = Camera.main.transform.position;
                // Placed within 10 units left or right of the camera and 5 units up or down, at z
                // 0.
                firework.transform.position = new Vector3(cameraPosition.x + Random.Range(-10f, 10f), cameraPosition.y + Random.Range(-5f, 5f), 0);
                _listFireworksSpawned.Add(firework);

                // Removing the firework from the list before destroying it means
                // ClearFireworksEffect later only touches fireworks that are still alive.
                DOVirtual.DelayedCall(2f, () =>
                {
                    _listFireworksSpawned.Remove(firework);
                    Destroy(firework);
                });
            }

            yield return wait; 
        }
    }

    public void ClearFireworksEffect()
    {
        if (_spawnFireworkCoroutine != null)
        {
            StopCoroutine(_spawnFireworkCoroutine);
        }

        for (int i = 0; i < _listFireworksSpawned.Count; i++)
        {
            Destroy(_listFireworksSpawned[i]);
        }
        _listFireworksSpawned.Clear();
    }

    public void SpawnHitEffect(Vector3 position)
    {
        var effect = EffectPool.Pool.Spawn(HitEffect);
        effect.position = position;
        // Every hit effect gets this same fixed rotation, whatever the direction of the hit.
        effect.eulerAngles = new Vector3(0, 270, 90);

    }
}
