using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    Transform _tran;
    public float Speed = 100;
    // Use this for initialization
    void Awake()
    {
        _tran = transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Vector3.back turns clockwise as seen from the default 2D camera, at Speed degrees per
        // second.
        _tran.Rotate(Vector3.back * Speed * Time.deltaTime);
    }
}
