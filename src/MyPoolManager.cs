/*
 * Prewarms object pools for the player, the enemy and each weapon's bullet levels, then hands out
 * pooled instances. Awake builds every cache and fills BulletCaches, a table indexed first by
 * BulletType and then by level, so the Get methods need Awake to have run first.
 */
using UnityEngine;
using AFramework;


public class MyPoolManager : SingletonMono<MyPoolManager>
{
    [System.Serializable]
    public class PoolCacheInfo
    {
        public PooledObject CacheObject;
        /// <summary>
        /// Number of instances BuildCache creates up front.
        /// </summary>
        public int CacheNum=1;

        public void BuildCache()
        {
            ObjectPool.CachePool(CacheObject,CacheNum);
        }

        public PooledObject GetCache()
        {
            return ObjectPool.GetPool(CacheObject).GetObject();
        }
    }

    public PoolCacheInfo PlayerCache;
    public PoolCacheInfo EnemyCache;
    public PoolCacheInfo[] SpearCaches;
    public PoolCacheInfo[] BowCaches;
    public PoolCacheInfo[] HammerCaches;
    public PoolCacheInfo[] KnifeCaches;
    /// <summary>
    /// Six slots are allocated, but only Spear, Bow, Hammer and Knife are filled; the other slots
    /// stay null.
    /// </summary>
    PoolCacheInfo[][] BulletCaches;
    public Player GetPlayer()
    {
        return PlayerCache.GetCache().GetComponent<Player>();
    }
   public Enemy GetEnemy()
    {
        return EnemyCache.GetCache().GetComponent<Enemy>();
    }
   
    public BaseBullet GetBullet(BulletType _type,int level)
    {
        // Level is an index into that type's array, so Bow level 0 means BowCaches[0]; this call
        // takes an object from the pool.
        return BulletCaches[(int)_type][level].GetCache().GetComponent<BaseBullet>();
    }
    public BaseBullet GetBulletPrefab(BulletType _type,int level)
    {
        // Reads the component from the cached prefab itself, without taking an instance from the
        // pool.
        return BulletCaches[(int)_type][level].CacheObject.GetComponent<BaseBullet>();
    }
    
    
    void Awake()
    {
        BulletCaches = new PoolCacheInfo[6][];
        BulletCaches[(int)BulletType.Spear] = SpearCaches;
        for (int i = 0; i < SpearCaches.Length; i++)
        {
            SpearCaches[i].BuildCache();
        }
        BulletCaches[(int)BulletType.Bow] = BowCaches;
        for (int i = 0; i < BowCaches.Length; i++)
        {
            BowCaches[i].BuildCache();
        }
        
        BulletCaches[(int)BulletType.Hammer] = HammerCaches;
        
        for (int i = 0; i < HammerCaches.Length; i++)
        {
            HammerCaches[i].BuildCache();
        }
        
        BulletCaches[(int)BulletType.Knife] = KnifeCaches;
        
        for (int i = 0; i < KnifeCaches.Length; i++)
        {
            KnifeCaches[i].BuildCache();
        }
        
        PlayerCache.BuildCache();
        EnemyCache.BuildCache();
    }
}
