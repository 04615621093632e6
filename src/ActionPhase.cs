using System.Collections;
using System.Collections.Generic;
using AFramework;
using DG.Tweening;
using UnityEngine;

public class ActionPhase : SingletonMono<ActionPhase>
{

    public static System.Action EventOnStartGame;
    public static System.Action EventOnStopGame;
    public static bool IsShowDailyRewardOnLevelFinish;
    [HideInInspector]
    public Player Player;
    public float MinYOfEnemy;
    public LevelInfor CurLevelInfor;
    public static int TotalWave;
    public int TotalEnemiesInScene;
    public List<Enemy> Enemies = new List<Enemy>();
    private Vector3 TemporaryPlayerPos = new Vector3(-4.3f, -3.2f, 0);
    private Vector3 TemporaryEnemyPos = new Vector3(15.3f, -3.2f,0);
    public int CurWaveIndex =0;
    public bool CanRevive;
    public bool IsEndWave;
    public WaveProgress WaveProgress;
    public int TotalEnemyOfLevel;
    public int CurEnemyOfLevelKilled;
    
    
    public void StartGame()
    {
        CanRevive = true;
        SingletonMono<GlobalInfo>.instance.EnemySpawnMinY = MapManager.Instance.MinY;
        SingletonMono<GlobalInfo>.instance.EnemySpawnMaxY = MapManager.Instance.MaxY;
        CurWaveIndex = 0;
        TotalEnemiesInScene = 0;
        CurLevelInfor = MapManager.Instance.Levels[GameController.Instance.CurLevelPlay];
        TotalWave = CurLevelInfor.Waves.Count;
        StopGame();
        Enemies.Clear();

        // Init character
        Player = SingletonMono<MyPoolManager>.instance.GetPlayer();
        Player.transform.position = new Vector3(SingletonMono<GlobalInfo>.instance.MainCharacterOffsetX, SingletonMono<GlobalInfo>.instance.MainCharacterOffsetY, 0f);
#if MODEL3D
        Player.InitCharacter( BulletType.SKIN , GameController. Instance.CurrentSelectedSkin);
#elif MODEL2D
        Player.InitCharacter((BulletType) GameController.Instance.CurrentSelectWeapon, GameController.Instance.CurrentWeaponLevel);
#endif
        Player.UpdateSkin();
        
        UiManager.Instance.GamePage.SetWave(1, TotalWave);
        if (TutorialController.Instance.IsTutorial)
            StartCoroutine(DelaySpawnEnemies());
        else SpawnEnemy();

        if (EventOnStartGame != null) EventOnStartGame();

        TotalEnemyOfLevel = GetTotalEnemyOfLevel();
        if (TotalEnemyOfLevel <= 0) TotalEnemyOfLevel = 1;
        CurEnemyOfLevelKilled = 0;
        UpdateLevelProgress();

    }

    void UpdateLevelProgress()
    {
        WaveProgress.UpdateProgress( CurEnemyOfLevelKilled * 1.0f / TotalEnemyOfLevel);
    }

    IEnumerator DelaySpawnEnemies()
    {
        yield return new WaitUntil(() => !TutorialController.Instance.IsTutorial);
        SpawnEnemy();
    }

    public void StopGame()
    {
        StopAllCoroutines();
        if (Player != null)
        {
            DestroyCharacter( Player );
        }

        if (Enemies != null && Enemies.Count > 0)
        {
            while (Enemies.Count > 0)
            {
                Enemy enemy = Enemies[0];
                Enemies.RemoveAt(0);
                DestroyCharacter( enemy );
            }
        }

        if (EventOnStopGame != null) EventOnStopGame();
    }

    public void OnPlayerDead()
    {
        if (GameController.GameState == GameState.Playing)
        {
            GameController.GameState = GameState.Gameover;
            DOVirtual.DelayedCall(3, () =>
            {
                if (CanRevive)
                {
                    UiManager.Instance.PopupPage.SetRevive();
                }
                else
                {
                    UiManager.Instance.PopupPage.SetGameover();
                }
            });
        }
    }

    public void OnEnemyDead(Enemy _enemy)
    {
        StartCoroutine(CRDestroyCharacter(_enemy, 2f));
        TotalEnemiesInScene--;
        if (TotalEnemiesInScene == 0 && IsEndWave)
        {
            SpawnEnemy();
        }

        CurEnemyOfLevelKilled++;
        UpdateLevelProgress();
    }

    void SpawnEnemy()
    {
        if (CurWaveIndex >= CurLevelInfor.Waves.Count)
        {
            EffectManager.Instance.SpawnCompletedFireworks();
            GameController.GameState = GameState.Complete;
            GameData.Instance.UnlockLevel(GameController.Instance.CurLevelPlay);
            
            DOVirtual.DelayedCall(2.5f, () =>
          { 
              UiManager.Instance.PopupPage.SetComplete();
          }, true);
           
            return;
        }
        UiManager.Instance.GamePage.SetWave(CurWaveIndex + 1, TotalWave);
        WaveInfor curWave = CurLevelInfor.Waves[CurWaveIndex];
        StartCoroutine(DelaySpawnEnemyOfWave(curWave));
    }

    IEnumerator DelaySpawnEnemyOfWave(WaveInfor wave)
    {
        IsEndWave = false;

        var enemies = wave.Enemies;
        foreach (var enemy in enemies)
        {
            StartCoroutine(DelaySpawnEnemy(enemy));
            if (enemy.IsWait )
                yield return new WaitUntil(() => TotalEnemiesInScene == 0);
        }
        yield return null;

        CurWaveIndex++;
        IsEndWave = true;
        // A wave whose last enemy waited for the scene to clear ends with no enemy left to call
        // for the next one.
        if (TotalEnemiesInScene == 0) SpawnEnemy();
    }
    

    IEnumerator DelaySpawnEnemy(EnemyInfor enemy)
    {
        TotalEnemiesInScene++;
        
        yield return Yielders.Get(enemy.Delay);
        
        var newEnemy = SingletonMono<MyPoolManager>.instance.GetEnemy();
        newEnemy.transform.position = new Vector3(Player.transform.position.x + SingletonMono<GlobalInfo>.instance.EnemySpawnFromMainX + Random.Range(0f, 1f), Random.Range(SingletonMono<GlobalInfo>.instance.EnemySpawnMinY,SingletonMono<GlobalInfo>.instance.EnemySpawnMaxY), 0f);
        
       // Init enemy infor
#if MODEL3D
        newEnemy.InitCharacter(enemy.Type, 0);
#elif MODEL2D
        newEnemy.InitCharacter(enemy.Type, (int) enemy.Level);
#endif
        newEnemy.SetSpeed(enemy.Speed);
        newEnemy.SetHp(enemy.Hp);
        newEnemy.SetAttackTime(enemy.MinFR, enemy.MaxFR);
        GameHelper.OrderByY(newEnemy.transform);
        Enemies.Add(newEnemy);
    }

    public Vector3 MinPosition()
    {
        var minPosition = new Vector3(0, Player.transform.position.y - 1);

        foreach (var enemy in Enemies)
        {
            if ( enemy.transform.position.y < minPosition.y )
            {
                minPosition = enemy.transform.position;
            }
        }

        return minPosition;
    }

    IEnumerator CRDestroyCharacter(BaseCharacter _char, float delayTime)
    {
        Enemy enemy = _char.GetComponent<Enemy>();
        yield return new WaitForSeconds(delayTime);

        if (enemy != null)
        {
            enemy.CreateDieEffect();
            Enemies.Remove(enemy);
        }

        DestroyCharacter(_char);
    }

    void DestroyCharacter(BaseCharacter _char )
    {
        PooledObject poolObject = _char.GetComponent<PooledObject>();
        if ( poolObject != null)
        {
            poolObject.ReturnToPool();
        }
        else
        {
            Destroy(_char.gameObject);
        }
    }

    public void SetRevive()
    {
        GameController.GameState = GameState.Playing;
        CanRevive = false;
        Player.gameObject.SetActive(false);
        Player.gameObject.SetActive(true);
#if MODEL3D
        Player.InitCharacter( BulletType.SKIN , GameController. Instance.CurrentSelectedSkin);
#elif MODEL2D
        Player.InitCharacter((BulletType) GameController.Instance.CurrentSelectWeapon, GameController.Instance.CurrentWeaponLevel);
#endif
        Player.UpdateSkin();
        Player.PlayAnim(Player.IdleAnim,true);
        Player.ResetHp();
    }

    public int GetTotalEnemyOfLevel()
    {
        int result = 0;
        foreach (var wave in CurLevelInfor.Waves)
        {
            result += wave.Enemies.Count;
        }

        return result;
    }
}
