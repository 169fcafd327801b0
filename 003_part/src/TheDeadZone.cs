/*
 * A trigger volume that calls Die on any Player-tagged collider that has a PlayerBehaviour.
 */
using UnityEngine;

public class TheDeadZone : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            PlayerBehaviour player = collision.GetComponent<PlayerBehaviour>();

            if (player != null)
            {
                player.Die();
            }
        }
    }
}
