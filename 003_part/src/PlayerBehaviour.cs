/*
 * Auto-scrolls the player rightward and resets the level when the player dies. FixedUpdate sets
 * the horizontal velocity and keeps the current vertical velocity, so falling and jumping still
 * work. Die cancels any teleport on the MasksBehaviour, then Respawn reactivates every
 * DestructibleObject, re-arms every Tourelle and moves the player back to where it stood at Start.
 * RespawnPlus does the same but also raises the scroll speed by one unit each call.
 */
using UnityEngine;

public class PlayerBehaviour : MonoBehaviour
{
    [Header("Paramètres d'autoscroll")]
    [SerializeField] private float scrollSpeed = 5f;
    private Rigidbody2D rigB;
    private float speedRatio = 1f;
    private Vector3 startPosition;
    
    private void Start()
    {
        rigB = GetComponent<Rigidbody2D>();
        startPosition = transform.position;
        
        // Vérifier l'Animator
        Animator anim = GetComponent<Animator>();
        if (anim != null)
        {
            Debug.Log("Animator trouvé ! Controller: " + (anim.runtimeAnimatorController != null ? anim.runtimeAnimatorController.name : "NULL"));
            Debug.Log($"Animator enabled: {anim.enabled}");
        }
        else
        {
            Debug.LogError("PAS D'ANIMATOR SUR LE PLAYER !");
        }
    }

    private void FixedUpdate()
    {
        // With scrollSpeed 5 and speedRatio 0.5, the player moves right at 2.5 units per second.
        rigB.linearVelocity = new Vector2(scrollSpeed * speedRatio, rigB.linearVelocity.y);
    }

    private void Update()
    {
    }
    public void Respawn()
    {
        // Inactive objects are included so a destructible already deactivated is found and restored.
        DestructibleObject[] objets = FindObjectsByType<DestructibleObject>(FindObjectsInactive.Include,FindObjectsSortMode.None);
        foreach (var objet in objets)
        {
            // The object is reactivated before its own Respawn runs, so that method runs on an
            // active object.
            objet.gameObject.SetActive(true);
            objet.Respawn();
        }

        Tourelle[] tourelles = FindObjectsByType<Tourelle>(FindObjectsInactive.Include,FindObjectsSortMode.None);
        foreach (Tourelle tourelle in tourelles)
        {
            // Clearing each turret's shot flag lets it fire again the next time the player comes
            // in range.
            tourelle.resetTir();
        }
        
        transform.position = startPosition;
    }

    public void RespawnPlus()
    {
        // The speed increase persists, so each call makes the next run faster.
        scrollSpeed += 1;
        
        DestructibleObject[] objets = FindObjectsByType<DestructibleObject>(FindObjectsInactive.Include,FindObjectsSortMode.None);
        foreach (var objet in objets)
        {
            objet.gameObject.SetActive(true);
            objet.Respawn();
        }

        Tourelle[] tourelles = FindObjectsByType<Tourelle>(FindObjectsInactive.Include,FindObjectsSortMode.None);
        foreach (Tourelle tourelle in tourelles)
        {
            tourelle.resetTir();
        }
        
        transform.position = startPosition;
    }
    
    public void Die()
    {
        MasksBehaviour maskBehaviour = GetComponent<MasksBehaviour>();
        if (maskBehaviour != null)
        {
            maskBehaviour.cancelTP();
        }

        Respawn();
    }

    public void SetSpeedRatio(float ratio)
    {
        speedRatio = ratio;
    }
}
