/*
 * Exposes one inspector-assigned TextMeshPro text field and has no behaviour of its own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DebugDisplay : MonoBehaviour
{
    public TextMeshProUGUI debugText;
}
