/*
 * Moves a spike between a hidden and a visible height taken from its start position, waiting a
 * random time at each end. isRising flips each time a wait ends, and it starts false, so the first
 * move is a rise. While moving, the spike can jitter sideways. The unshaken position is tracked
 * separately, so the jitter never builds up.
 */
using UnityEngine;

public class spikeBehaviour : MonoBehaviour
{
    [Header("Parametres mouvements")]
    [SerializeField] private float hiddenYOffset = -2f;
    [SerializeField] private float visibleYOffset = 0f;
    [SerializeField] private float moveSpeed = 2f;

    [Header("Timers")]
    [SerializeField] private float minHiddenTime = 1f;
    [SerializeField] private float maxHiddenTime = 3f;
    [SerializeField] private float minVisibleTime = 1f;
    [SerializeField] private float maxVisibleTime = 2f;
    
    [Header("Shaky shaky")]
    [SerializeField] private bool enableShake = true;
    [SerializeField] private float shakeIntensity = 0.05f;
    [SerializeField] private float shakeSpeed = 20f;
    
    private Vector3 hiddenPosition;
    private Vector3 visiblePosition;
    private Vector3 targetPosition;
    
    private bool isRising = false;
    private Vector3 currentPosition;
    
    private float stateTimer;
    private bool isMoving = false;
    
    private Vector3 basePosition;
    private float shakeOffset;
    
    private void Start()
    {
        Vector3 startPos = transform.position;
        
        hiddenPosition = startPos + new Vector3(0f, hiddenYOffset, 0f);
        visiblePosition = startPos + new Vector3(0f, visibleYOffset, 0f);
        
        currentPosition = hiddenPosition;
        transform.position = hiddenPosition;
        
        targetPosition = hiddenPosition;
        
        // The first wait uses the hidden range, because the spike starts hidden.
        stateTimer = Random.Range(minHiddenTime, maxHiddenTime);
        Debug.Log($"Hidden time range: {minHiddenTime} - {maxHiddenTime}");
        Debug.Log($"Visible time range: {minVisibleTime} - {maxVisibleTime}");
        Debug.Log($"First timer: {stateTimer}");
    }
    
    private void Update()
    {
        if (!isMoving)
        {
            stateTimer -= Time.deltaTime;
            
            if (stateTimer <= 0f)
            {
                isMoving = true;
                isRising = !isRising;
                
                if (isRising)
                {
                    targetPosition = visiblePosition;
                }
                else
                {
                    targetPosition = hiddenPosition;
                }
            }
        }
        else
        {
            // With the default offsets of −2 and 0 and a moveSpeed of 2, each move takes about one
            // second.
            currentPosition = Vector3.MoveTowards(currentPosition, targetPosition, moveSpeed * Time.deltaTime);
            
            if (enableShake)
            {
                // The sine-based offset swings between plus and minus shakeIntensity on x only and
                // is never added into currentPosition.
                shakeOffset = Mathf.Sin(Time.time * shakeSpeed) * shakeIntensity;
                transform.position = currentPosition + new Vector3(shakeOffset, 0f, 0f);
            }
            else
            {
                transform.position = currentPosition;
            }
            
            // Within 0.01 units the spike snaps to its target, which also clears any leftover
            // shake offset.
            if (Vector3.Distance(currentPosition, targetPosition) < 0.01f)
            {
                currentPosition = targetPosition;
                transform.position = currentPosition;
                isMoving = false;
                
                // isRising now tells which end was just reached, so it picks the visible or hidden
                // wait range.
                if (isRising)
                {
                    stateTimer = Random.Range(minVisibleTime, maxVisibleTime);
                }
                else
                {
                    stateTimer = Random.Range(minHiddenTime, maxHiddenTime);
                }
            }
        }
    }
}
