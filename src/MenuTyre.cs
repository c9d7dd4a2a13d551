using UnityEngine;

/// <summary>
/// Marks a garage car's wheel places: front right, front left, rear right, rear left.
/// </summary>
public class MenuTyre : MonoBehaviour
{
}
