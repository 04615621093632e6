/*
 * Weapon design data asset: each weapon has a type and an ordered list of upgrade entries with
 * damage, price, video count, purchase details, unlock level and order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "WeponInfors", menuName = "GameData/WeponInfors")]
public class WeaponInfors : ScriptableObject
{
    public List<WeaponInfor> Weapons = new List<WeaponInfor>();
}

[Serializable]
public class WeaponInfor
{
    public BulletType WeapType;
    /// <summary>
    /// The number of entries here sets how many unlock records WeaponDatas keeps for this weapon.
    /// </summary>
    public List<WeaponUpdataInfor> UpdataInfors = new List<WeaponUpdataInfor>();
}

[Serializable]
public class WeaponUpdataInfor
{
    public string Name;
    public Sprite Icon;
    public int Dame;
    public int Price;
    public string Attachment;
    public string AttachmentL;
    public int NumVideo;
    public bool IsReady = true;
    public bool IsIAP;
    public bool IsVoSo;
    public string IapKey;
    public float IapPrice;
    public int LevelUnlock;
    public int Order;
}
