using UnityEngine;

/// <summary>
/// The shot that WayPoints holds. Nothing calls it yet.
/// </summary>
public class Shoot : MonoBehaviour
{
}
