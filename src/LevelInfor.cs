/*
 * Level design data asset. A level names a background by index and lists waves in order. Each wave
 * has a distance and a list of enemies, and each enemy sets its type, level, delay, wait flag,
 * speed, hit points and a MinFR to MaxFR pair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelInfor", menuName = "GameData/Level")]
public class LevelInfor : ScriptableObject
{
    public int BackgroundIndex;
    public List<WaveInfor> Waves = new List<WaveInfor>();

}

[Serializable]
public class WaveInfor
{
    public float Distance;
    public bool FoldOut = true;
    public List<EnemyInfor> Enemies = new List<EnemyInfor>();
}

[Serializable]
public class EnemyInfor
{
    public BulletType Type;
    public ELevel Level;
    public float Delay;
    public bool IsWait = false;
    public float Speed = 1;
    public int Hp = 3;
    public float MinFR = 0.2f;
    public float MaxFR = 1.5f;
}
