/*
 * Keeps a shot flag that resetTir sets back to false.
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
