using System.Collections;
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
        // The coroutine runs on this component, so it must be started before the object is
        // deactivated elsewhere, since a disabled object cannot start one.
        StartCoroutine(Respawn(respawnDuration));
    }

    private IEnumerator Respawn(float duration)
    {
        yield return new WaitForSeconds(duration);

        gameObject.SetActive(true);
    }

    public bool isItDeadge()
    {
        return gameObject.activeSelf == false;
    }
}
