using UnityEngine;

/// <summary>
/// An enemy; the stealth mask marks it so it no longer sees the player.
/// </summary>
public class EnnemiBehaviour : MonoBehaviour
{
    public bool isFurtif;       // Mis à true par le masque furtif
}
