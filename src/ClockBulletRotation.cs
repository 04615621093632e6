/*
 * Spins a projectile through its flight. Fire mirrors it for leftward shots, and Update adds
 * RotationSpeed degrees each frame until the body turns kinematic.
 */
using UnityEngine;

public class ClockBulletRotation : BaseBulletRotation
{
    public float RotationSpeed = -10;

    private void Update()
    {
        if (mBody.bodyType == RigidbodyType2D.Kinematic)
        {
            return;
        }
        Vector2 directionOfArrow = transform.rotation * Vector3.right;
        directionOfArrow.Normalize();

        float angle = Mathf.Atan2(directionOfArrow.y, directionOfArrow.x) * Mathf.Rad2Deg;
        // Multiplying by the x scale reverses the spin for leftward shots, so −10 becomes +10
        // degrees a frame.
        angle += RotationSpeed * transform.localScale.x;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    public override void Fire(Vector2 _dir)
    {
        transform.localScale = new Vector3(_dir.x >= 0 ? 1 : -1, 1, 1);
        float angle = Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg;
        if(transform.localScale.x < 0)
        {
            // With the sprite mirrored, 180° is added so it still faces along the shot; a
            // direction of (−1,0) gives 360°.
            angle += 180;
        }
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        enabled = true;
    }
}
