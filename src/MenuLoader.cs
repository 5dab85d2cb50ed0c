/*
 * Spins the object about z at RotSpeed degrees per second while EnRot is set.
 */
using UnityEngine;

public class MenuLoader : MonoBehaviour
{
    [SerializeField] bool EnRot;

    [SerializeField] float RotSpeed;
    void Update()
    {
        if (EnRot)
            transform.Rotate(Vector3.forward * RotSpeed * Time.deltaTime);
    }
}
