/*
 * Describes a background as a ScriptableObject asset: a sun item, a type index, a colour and a
 * list of items. Each item carries a sprite, a colour and sorting settings, plus position, scale
 * and angle taken from BaseObjectInfor. Items can hold child items of the same type, so a
 * background is a tree.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BackgroundInfor", menuName = "GameData/BackgroundInfor")]
public class BackgroundInfor : ScriptableObject
{
    public BackgroundItemInfor Sun;
    public int TypeIndex;
    public Color BgColor = Color.white;
    public List<BackgroundItemInfor> Items = new List<BackgroundItemInfor>();
}

[Serializable]
public class BackgroundItemInfor : BaseObjectInfor
{
    public string Name;
    public Sprite Sprite;
    public Color Color;
    public int SortingOrder;
    public string SortingLayerName;
    public List<BackgroundItemInfor> Childs = new List<BackgroundItemInfor>();
}

[Serializable]
public class BaseObjectInfor
{
    public Vector3 Position;
    public Vector3 Scale;
    public Vector3 Angle;
}
