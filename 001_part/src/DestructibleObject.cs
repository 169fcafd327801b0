/*
 * Hides and restores an object by switching every MeshRenderer and Collider on it and its active
 * children off or on, instead of destroying it. isItDeadge reports whether all of them are off.
 */
using System.Collections;
using UnityEngine;

public class DestructibleObject : MonoBehaviour
{
    public void DestroyObject ()
    {
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
        Collider[] colliders = GetComponentsInChildren<Collider>();

        foreach (MeshRenderer renderer in renderers)
        {
            renderer.enabled = false;
        }

        foreach (Collider collider in colliders )
        {
        collider.enabled = false;
        }
    }
    public void Respawn()
    {
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
        Collider[] colliders = GetComponentsInChildren<Collider>();

        foreach (MeshRenderer renderer in renderers)
        {
            renderer.enabled = true;
        }

        foreach (Collider collider in colliders )
        {
        collider.enabled = true;
        }
    }

     /// <summary>
     /// Must run as a coroutine. WaitForSeconds follows scaled time, so a lower Time.timeScale
     /// lengthens the wait.
     /// </summary>
     private IEnumerator RespawnAfterTime(float duration)
    {
        yield return new WaitForSeconds(duration);

        Respawn();
    }

    /// <summary>
    /// An object with no renderers or colliders counts as destroyed, because neither loop finds
    /// anything enabled.
    /// </summary>
    public bool isItDeadge()
    {
        foreach (MeshRenderer renderer in GetComponentsInChildren<MeshRenderer>())
        {
            if (renderer.enabled)
                return false;
        }

        foreach (Collider collider in GetComponentsInChildren<Collider>())
        {
            if (collider.enabled)
                return false;
        }

        return true;
    }
}
