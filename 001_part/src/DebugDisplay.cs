/*
 * Holds one TextMeshPro UI text reference for other scripts to use.
 */
using UnityEngine;
using TMPro;

public class DebugDisplay : MonoBehaviour
{
    public TextMeshProUGUI debugText;
}
