/*
 * Each frame copies the target's position plus a fixed offset onto this object, and leaves the
 * object in place while no target is set.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
	public Transform Target;
	public Vector3 Offset;
	private Transform _transform;

	private void Awake()
	{
		_transform = transform;
	}

	private void Update()
	{
		if (Target != null)
		{
			_transform.position = Target.position + Offset;
		}
	}
}
