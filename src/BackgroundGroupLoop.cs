/*
 * A component with no fields and no behaviour.
 */
using UnityEngine;

public class BackgroundGroupLoop : MonoBehaviour
{
}
