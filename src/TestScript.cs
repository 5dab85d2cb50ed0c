/*
 * Moves the object along its local up axis at two units per second.
 */
using UnityEngine;

public class TestScript : MonoBehaviour
{
    void Update()
    {
        transform.Translate(Vector3.up * 2f * Time.deltaTime);
    }
}
