/*
 * Each frame, sets this object's x to the player's x minus MainCharacterOffsetX, leaving y and z
 * alone, and does nothing while no player exists.
 */
using AFramework;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    void Update()
    {
        if (SingletonMono<ActionPhase>.instance.Player == null) return;
        var xPlayer = SingletonMono<ActionPhase>.instance.Player.transform.position.x;
        var xFinal = SingletonMono<GlobalInfo>.instance.MainCharacterOffsetX;

        Vector3 newPosition = transform.position;
        newPosition.x = xPlayer - xFinal;
        transform.position = newPosition;
    }
}
