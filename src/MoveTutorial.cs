/*
 * Points the child named ArrowAnim right or left by setting its x scale to 1 or -1.
 */
using UnityEngine;

public class MoveTutorial : MonoBehaviour
{
    public void SetMoveRight()
    {
        transform.Find("ArrowAnim").localScale = new Vector3(1, 1, 1);
    }
    public void SetMoveLeft()
    {
        transform.Find("ArrowAnim").localScale = new Vector3(-1, 1, 1);
    }
}
