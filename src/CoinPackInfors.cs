/*
 * An asset of coin packs. GameData registers each pack's Key as a consumable store product, so
 * every pack needs a Key.
 */
using System.Collections.Generic;
using AFramework;
using UnityEngine;

[CreateAssetMenu(fileName = "CoinPackInfors",menuName = "GameData/CoinPackInfors" )]
public class CoinPackInfors : ScriptableObject
{
    public List<IapInfor> CoinPacks;
}

[System.Serializable]
public class IapInfor
{
    public string PackName;
    public string Key ;
    public Sprite Icon ;
    public string Price ;
    public int Value ;
}
