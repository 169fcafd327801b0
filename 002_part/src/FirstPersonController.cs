using UnityEngine;

/// <summary>
/// The player's first-person controller: its walking and running speeds.
/// </summary>
public class FirstPersonController : MonoBehaviour
{
    public float walkSpeed = 5f;    // Vitesse de marche
    public float runSpeed = 9f;     // Vitesse de course
}
