using UnityEngine;

/// <summary>
/// Holds no state or behaviour; the fades show and hide its object.
/// </summary>
public class HomeView : MonoBehaviour
{
}
