using UnityEngine;

/// <summary>
/// Caméra cinématique 2D avec suivi fluide horizontal et vertical (zone morte, LERP asymétrique).
/// </summary>
public class CameraControl : MonoBehaviour
{
    #region Camera Settings

    [Header("Camera Settings")]
    [SerializeField] private Transform target;                          // Référence au Transform du joueur
    [SerializeField] private float smoothSpeed = 0.125f;                // Vitesse de lissage de la caméra
    [SerializeField] private Vector3 offset = new Vector3(0, 0, -10);   // Décalage relatif à la cible

    #endregion

    #region Vertical Follow Settings

    [Header("Vertical Follow Settings")]
    [SerializeField] private float verticalDeadZone = 1.5f;             // Zone morte verticale avant de déplacer la caméra
    [SerializeField] private float minVerticalOffset = -1f;             // Offset minimum pour éviter le bouncing
    [SerializeField] private float verticalSmoothSpeedUp = 0.03f;       // Vitesse de suivi vers le haut (très lente)
    [SerializeField] private float verticalSmoothSpeedDown = 0.2f;      // Vitesse de suivi vers le bas (plus rapide)

    #endregion

    #region Variables privées

    private float targetYPosition;   // Position Y cible verrouillée par la zone morte
    private float previousPlayerY;   // Position Y du joueur au frame précédent

    #endregion


    // ----------------------------------------------------------------
    // Initialisation
    // ----------------------------------------------------------------

    /// <summary>
    /// Initialise la position Y cible selon la position de départ du joueur.
    /// </summary>
    void Start()
    {
        // Verrouillage de la position Y initiale sur le sol du joueur
        if (target != null)
        {
            // Uses the same formula as desiredYPosition, so the dead zone starts centred on the
            // player. With player y 0 and the defaults, the locked y is -1 + 0 = -1.
            targetYPosition = target.position.y + minVerticalOffset + offset.y;
            previousPlayerY = target.position.y;
        }
    }

    // ----------------------------------------------------------------
    // Suivi caméra
    // ----------------------------------------------------------------

    /// <summary>
    /// Suit le joueur avec un LERP horizontal uniforme et un LERP vertical asymétrique avec zone morte.
    /// </summary>
    void FixedUpdate()
    {
        if (target == null) // Sécurité : on sort si aucune cible assignée
            return;

        // Calcul de la position souhaitée
        Vector3 desiredPosition = target.position + offset; // Position idéale (joueur + offset relatif)

        // Détection de la direction de déplacement vertical
        bool isFalling = target.position.y < previousPlayerY;
        // Stored after the comparison, so the next step compares against this step's height.
        previousPlayerY = target.position.y;

        // Choix de la vitesse selon le sens de déplacement
        float verticalSmoothTime = isFalling ? verticalSmoothSpeedDown : verticalSmoothSpeedUp;

        // Calcul de la position Y avec la zone morte (dead zone)
        float desiredYPosition = target.position.y + minVerticalOffset + offset.y;
        float distanceFromTarget = Mathf.Abs(desiredYPosition - targetYPosition);

        // While the wanted height stays within verticalDeadZone (1.5) of the locked value, the
        // vertical target does not move. Small hops therefore leave the camera still.
        if (distanceFromTarget > verticalDeadZone)
        {
            // Le joueur a bougé au-delà de la tolérance : mise à jour de la cible verticale
            targetYPosition = desiredYPosition;
        }

        // This is a fraction per physics step. When falling, 0.2 closes a fifth of the remaining
        // gap each step. Otherwise 0.03 closes three hundredths, so rising is much slower.
        desiredPosition.y = Mathf.Lerp(transform.position.y, targetYPosition, verticalSmoothTime);

        // Application du lissage horizontal uniforme
        Vector3 smoothedPosition = new Vector3(
            Mathf.Lerp(transform.position.x, desiredPosition.x, smoothSpeed),
            desiredPosition.y,
            offset.z
        );

        // Z always comes from offset.z (-10 by default), whatever the target's z is.
        transform.position = smoothedPosition;
    }
}
