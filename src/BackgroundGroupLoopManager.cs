/*
 * Keeps background groups tiling endlessly behind the main camera: each frame, any group that has
 * fallen too far behind the camera's travel jumps three steps to the opposite end.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundGroupLoopManager : MonoBehaviour
{
    public float LimitLeft;
    public float LimitRight;
    public float Step;
    public List<Transform> Groups ;

    private Transform _cameraTransform;
    private float oldX;
    private float _curX;

    private void Awake()
    {
        _cameraTransform = Camera.main.transform;
        oldX = _cameraTransform.position.x;
    }

    void Update()
    {
        _curX = _cameraTransform.position.x;

        if (Groups.Count > 0)
        {
            // The loop only visits the first three entries of Groups, and the jump of three Steps
            // assumes those three are laid out Step apart.
            for( int i = 0; i < 3; i++ )
            {
                if (_curX < oldX)
                {
                    if (Groups[i].position.x > LimitRight + oldX )
                    {
                        Groups[i].position += new Vector3(-Step * 3, 0);
                    }
                }
                else
                {
                    // A camera that has not moved takes this branch too. Example with Step 20,
                    // LimitLeft -25, oldX 0: a group at x -30 moves to 30.
                    if (Groups[i].position.x < LimitLeft + oldX)
                    {
                        Groups[i].position += new Vector3(Step * 3, 0);
                    }
                }
            }
        }

        oldX = _curX;
    }
}
