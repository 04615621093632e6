/*
 * Launches a dynamic Rigidbody2D either from a direction and force or from a ready velocity. It
 * also solves the velocity that reaches a target in a given time under gravity, and samples the
 * same ballistic formula to preview the path.
 */
using UnityEngine;

public class ArrowBulletTrajectory : BaseBulletTrajectory
{
    public override void Fire(float _force, Vector2 _dir)
    {
        mBody.bodyType = RigidbodyType2D.Dynamic;
        // Speed is force times BasePower; a force of 2 with BasePower 10 gives 20 units per
        // second.
        mBody.velocity = _dir.normalized * _force * BasePower;
        enabled = true;
    }

    public override void Fire(Vector2 _velocity)
    {
        mBody.bodyType = RigidbodyType2D.Dynamic;
        mBody.velocity = _velocity;
        enabled = true;
    }

    public override Vector2 CalculateAutoFire(Vector2 beginPos, Vector2 targetPos, float time)
    {
        // Solves target = begin + v·t + ½g·t² for v; going from (0,0) to (10,0) in 1 s with
        // gravity (0,−9.81) gives (10, 4.905).
        return (targetPos - beginPos - 0.5f * Physics2D.gravity * Mathf.Pow(time, 2)) / (time);
    }

    public override Vector2[] GetTrajactoryLine(Vector2 startPos, Vector2 direction, float power, float timeStep = 5)
    {
        direction.Normalize();
        // sample
        int sampleCount = 25;

        // threshold
        float threshold = 2;

        // output
        Vector2[] lines = new Vector2[sampleCount];
        lines[0] = startPos;

        // direction 
        Vector2 GO = new Vector2(direction.x, direction.y) * power * BasePower;

        // calculate angle
        float angle = Vector2.Angle(GO, new Vector2(1, 0));
        float delta_t = threshold / GO.magnitude;

        // sample each time_step
        for (int i = 1; i < sampleCount; i++)
        {
            // Points are timeStep fixed steps apart; with a 0.02 s fixed step and the default 5,
            // the 25 points are 0.1 s apart and reach 2.4 s.
            float t = i * Time.fixedDeltaTime * timeStep;
            lines[i] = lines[0] + GO * t + 0.5f * Physics2D.gravity * Mathf.Pow(t, 2);
        }
        return lines;
    }
}
