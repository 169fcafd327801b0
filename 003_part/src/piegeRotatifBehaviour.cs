/*
 * Spins the object about z at rotationSpeed degrees per second, with rotationHorloge setting
 * direction and scale.
 */
using UnityEngine;

public class piegeRotatifBehaviour : MonoBehaviour
{
    [Header("Parametres rotation")]
    [SerializeField] private float rotationSpeed = 50f;
    [SerializeField] private  float rotationHorloge = -1f;
    private void Update()
    {
        transform.Rotate(0f, 0f, rotationSpeed * rotationHorloge * Time.deltaTime);
    }
}
