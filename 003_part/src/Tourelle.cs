/*
 * A turret that fires a single projectile when the player first comes within the detection radius.
 * It then destroys itself through its DestructibleObject if it has one. The shotted flag stays set
 * until PlayerBehaviour calls resetTir on respawn.
 */
using UnityEngine;

public class Tourelle : MonoBehaviour
{
    [Header("Shooting settings")]
    [SerializeField] private GameObject boulette;
    [SerializeField] private Transform spawn;
    
    [Header("Detection Settings")]
    [SerializeField] private float detection = 5f;
    private Transform player;
    public bool shotted = false;
    private void Start()
    {
        // If no object is tagged Player, player stays null and Update does nothing.
        player = GameObject.FindGameObjectWithTag("Player")?.transform;
    }

    private void Update()
    {
        if (shotted || player == null) return;
        float dist = Vector2.Distance(transform.position, player.position);
        if (dist <= detection)
        {
            TIR();
        }
    }
    private void TIR()
    {
        // The flag is set before the spawn checks, so the turret counts as fired even when the
        // prefab or spawn point is missing.
        shotted = true;
        if (boulette != null && spawn != null)
        {
            Instantiate(boulette, spawn.position, Quaternion.identity);
            Debug.Log("TIR");
        }
        DestructibleObject destructible = GetComponent<DestructibleObject>();
        if (destructible != null)
        {
            destructible.DestroyObject();
        }
    }
    public void resetTir()
    {
        shotted = false;
    }

    /// <summary>
    /// Draws the detection radius in the editor when the turret is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, detection);
    }
}
