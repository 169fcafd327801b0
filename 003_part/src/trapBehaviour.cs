/*
 * Kills the player on contact unless the stealth mask is active. A collider missing either
 * PlayerBehaviour or MasksBehaviour is ignored, even if it is tagged Player.
 */
using UnityEngine;

public class trapBehaviour : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            PlayerBehaviour player = collision.GetComponent<PlayerBehaviour>();
            MasksBehaviour mask = collision.GetComponent<MasksBehaviour>();
            if (player != null && mask != null)
            {
                if (!mask.isFurtif())
                {
                    player.Die();
                }
                else
                {
                    Debug.Log("L'attaque ne prend pas, le man est un ninja!");
                }
            }
        }
    }
}
