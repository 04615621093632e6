using UnityEngine;

public static class Utility
{
    /// <summary>
    /// Signed angle in degrees of v off forward around axis, both projected on the plane normal to
    /// axis: positive when v lies counter-clockwise of forward seen from the tip of axis (negated
    /// when clockwise is set). Up off right around Vector3.forward is 90, up off left is -90.
    /// </summary>
    public static float AngleOffAroundAxis(Vector3 v, Vector3 forward, Vector3 axis, bool clockwise = false)
    {
        Vector3 n = axis.normalized;
        Vector3 a = forward - n * Vector3.Dot(forward, n);
        Vector3 b = v - n * Vector3.Dot(v, n);
        float angle = Mathf.Atan2(Vector3.Dot(Vector3.Cross(a, b), n), Vector3.Dot(a, b)) * Mathf.Rad2Deg;
        return clockwise ? -angle : angle;
    }
}
