/*
 * Keeps a row of dot sprites for an aim line. Awake spawns dots as children and appends them to
 * Points. Callers place each dot by index with SetPosition, then call UpdateScale and UpdateAlpha
 * to shrink and fade the dots along the row.
 */
using System.Collections.Generic;
using UnityEngine;

public class AimDot : MonoBehaviour
{
    public GameObject DotPrefab;
    public int NumPoint;
    public List<Transform> Points;

    public float StartScale = 1f;
    public float EndScale = 0.1f;

    public float StartAlpha = 1f;
    public float EndAlpha = 0.1f;

    public float TimeStep = 1f;
    void Awake()
    {
        InitDot();
    }

    private void InitDot()
    {
        // Creates NumPoint - 1 dots and appends them after any entries Points already holds from
        // the inspector.
        for (int i = 0, length = NumPoint - 1; i < length; i++)
        {
            var dot = Instantiate(DotPrefab,transform);
            Points.Add(dot.transform);
        }
    }

    public void UpdateScale()
    {
        // The step uses NumPoint, not Points.Count: with StartScale 1, EndScale 0.1 and NumPoint
        // 10, step is 0.09 and the scales run 1, 0.91, 0.82 and so on.
        float step = (StartScale - EndScale)/ NumPoint;
        float curScale = StartScale;
        for (int i = 0,length = Points.Count; i < length; i++)
        {
            var pos = Points[i];
            pos.localScale = new Vector3(curScale,curScale,1);
            curScale -= step;
        }
    }

    public void UpdateAlpha()
    {
        float step = (StartAlpha - EndAlpha) / NumPoint;
        // Starts from the prefab's colour, so only the alpha changes from dot to dot.
        var curColor = DotPrefab.GetComponent<SpriteRenderer>().color;
        curColor.a = StartAlpha;
        for (int i = 0, length = Points.Count; i < length; i++)
        {
            var pos = Points[i];
            pos.GetComponent<SpriteRenderer>().color = curColor;
            curColor.a -= step;
        }
    }

    public void SetPosition(int index,Vector3 position)
    {
        Points[index].position = position;
    }

    public void SetPositionCount(int leng)
    {
    }
}
