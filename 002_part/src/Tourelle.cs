/*
 * Holds a public shot flag, which resetTir clears back to false.
 */
using UnityEngine;

public class Tourelle : MonoBehaviour
{
    public bool shotted = false;

    public void resetTir()
    {
        shotted = false;
    }
}
