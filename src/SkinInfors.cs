/*
 * Shop data asset listing skins. Each skin has a name, a price, several string fields, and flags
 * for selling by video or by in-app purchase, the latter with an IapKey.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SkinInfors", menuName = "GameData/SkinInfors")]
public class SkinInfors : ScriptableObject
{
    public List<SkinInfor> Skins;
}

[Serializable]
public class SkinInfor
{
    public string Name;
    public string MatNa;
    public string Ao;
    public string VayKho;
    public string Non;
    public float Price;
    public string Skin;
    public string IapKey;
    public bool IsVideo;
    public bool IsIap = true;
}
