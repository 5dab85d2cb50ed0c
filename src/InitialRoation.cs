/*
 * Applies a rotation of zero degrees about each axis once, at start.
 */
using UnityEngine;

public class InitialRoation : MonoBehaviour
{

    void Start()
    {
        transform.Rotate(0, 0, 0);
    }

}
