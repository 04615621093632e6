/*
 * Keeps an arrow's nose pointed along its flight. Fire sets the launch angle and enables the
 * component. Update then turns the sprite a little toward its velocity each frame, and stops once
 * the body turns kinematic on landing. AngleOffset is added to every angle written and removed
 * before the heading is read.
 */
using UnityEngine;

public class ArrowBulletRotation : BaseBulletRotation
{
    public float AngleOffset = 0;
    private const float HeadWeight = 1.5f;

    private void Update()
    {
        if (mBody.bodyType == RigidbodyType2D.Kinematic)
        {
            return;
        }
        // Removing AngleOffset first lets the heading read below be the true flight direction.
        transform.RotateAround(transform.position, Vector3.forward, -AngleOffset);

        Vector2 directionOfArrow = transform.rotation * Vector3.right;
        directionOfArrow.Normalize();

        Vector2 velocity = Physics2D.gravity + mBody.velocity;
        velocity.Normalize();

        // The weight (1/3)^π is about 0.032, so each frame the nose moves only slightly toward
        // velocity plus gravity; adding gravity makes the arrow dip earlier.
        Vector2 rotation = directionOfArrow + velocity * Mathf.Pow(1.0f / (HeadWeight * 2), Mathf.PI);
        rotation = rotation.normalized;
        float angle = Mathf.Atan2(rotation.y, rotation.x) * Mathf.Rad2Deg + AngleOffset;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    public override void Fire(Vector2 _dir)
    {
        // Flips the sprite vertically for leftward shots so it is not drawn upside down.
        transform.localScale = new Vector3(1, _dir.x >= 0 ? 1 : -1, 1);
        float angle = Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg + AngleOffset;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        enabled = true;
    }
}
