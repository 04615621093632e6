/*
 * Each frame, draws a faint tutorial aim line. The player turns the hand's position into a pull
 * point and a distance. The current bullet's trajectory handler then builds a path from the fire
 * point, aimed away from that pull point. Up to the first 10 points of that path are copied into
 * AimLine.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttackTutorial : MonoBehaviour
{
    public Transform Hand;
    public GameObject AimDotPrefab;
    public AimDot AimLine;
    private Vector2[] newLine;
    public Player Player;
    private Vector3 mPullPosition;

    void Awake()
    {
        AimLine = Instantiate(AimDotPrefab, transform).GetComponent<AimDot>();
        AimLine.StartAlpha = 0.3f;
        AimLine.UpdateScale();
        AimLine.UpdateAlpha();
    }

    void Update()
    {
        mPullPosition = Player.GetPullPosition(Hand.position);
        float distance = Player.GetDistance(mPullPosition);

        DisplayTrajectoryLine(distance);
    }

    private void DisplayTrajectoryLine(float distance)
    {
        newLine = Player.GetCurrentBulletPrefab().TrajectoryHandler.GetTrajactoryLine(Player.FirePosition.transform.position, Player.FirePosition.transform.position - mPullPosition, distance, 5f);
        // A 25-point path shows 10 points, a 4-point one shows 4, and a null path hides the line.
        int numPoint = newLine == null ? 0 : (newLine.Length < 10 ? newLine.Length : 10);
        if (newLine != null)
        {
            AimLine.gameObject.SetActive(true);
            AimLine.SetPositionCount(numPoint);
            for (int i = 0; i < numPoint; i++)
            {
                AimLine.SetPosition(i, newLine[i]);
            }
        }
        else
        {
            AimLine.gameObject.SetActive(false);
        }
    }
}
