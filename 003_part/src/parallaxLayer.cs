/*
 * Moves this layer by a fraction of the camera's movement each frame, so that it scrolls at a
 * different rate from the camera. When repeatX is on, it also wraps the layer horizontally to keep
 * it near the camera.
 */
using UnityEngine;

public class parallaxLayer : MonoBehaviour
{
    [Header("Parallax Settings")]
    [SerializeField] private float parallaxSpeed = 0.5f;
    [SerializeField] private bool lockY = true;

    [Header("Repeat Settings")]
    [SerializeField] private bool repeatX = false;
    [SerializeField] private float repeatWidth = 10f;

    private Transform cam;
    private Vector3 previousCamPosition;

    private void Start()
    {
        cam = Camera.main.transform;
        previousCamPosition = cam.position;
    }

    /// <summary>
    /// Runs in LateUpdate so that the camera's movement for this frame is already applied.
    /// </summary>
    private void LateUpdate()
    {
        Vector3 deltaMovement = cam.position - previousCamPosition;
        // With parallaxSpeed 0.5, a camera move of 2 units moves the layer 1 unit.
        Vector3 parallaxMovement = deltaMovement * parallaxSpeed;

        if (lockY)
        {
            parallaxMovement.y = 0f;
        }

        transform.position += parallaxMovement;

        previousCamPosition = cam.position;

        if (repeatX)
        {
            // With repeatWidth 10 and the camera at x 25, a layer at x 14 is below 15 and jumps to
            // 34. At most one jump happens per frame.
            if (transform.position.x < cam.position.x - repeatWidth)
            {
                transform.position += new Vector3(repeatWidth * 2f, 0f, 0f);
            }
            else if (transform.position.x > cam.position.x + repeatWidth)
            {
                transform.position -= new Vector3(repeatWidth * 2f, 0f, 0f);
            }
        }
    }
}
