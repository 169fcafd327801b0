using UnityEngine;

public partial class DestructibleObject : MonoBehaviour
{
    [SerializeField] private float respawnDuration = 3f;            // Attente en secondes avant la réapparition

    public void DestroyObject()
    {
        gameObject.SetActive(false);
    }

    public void Respawn()
    {
        // Invoke keeps running while the object is inactive, unlike a coroutine, so the object
        // comes back whether it was destroyed before or after this call.
        Invoke(nameof(Reapparaitre), respawnDuration);
    }

    private void Reapparaitre()
    {
        gameObject.SetActive(true);
    }

    public bool isItDeadge()
    {
        return gameObject.activeSelf == false;
    }
}
