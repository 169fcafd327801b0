using System;

/// <summary>
/// One mask of the player: its cooldown, when it was last used and how long its effect lasts.
/// </summary>
[Serializable]
public class Masque
{
    public float Cooldown;      // Cooldown en secondes
    public float LastUsed;      // Time.time du dernier usage
    public float duration;      // Durée de l'effet en secondes
}
