/*
 * A singleton component with an empty Awake, so it adds no behaviour.
 */
using AFramework;
using TMPro;
using UnityEngine;

public class GameManager : SingletonMono<GameManager>
{
    private void Awake()
    {
    }
}
