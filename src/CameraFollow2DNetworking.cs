/*
 * Keeps a camera that is a child of a car above that car, clamped to a serialized rectangle at z
 * -10. Update sets the position, and LateUpdate runs after it each frame to undo any rotation the
 * camera inherits from the turning parent.
 */
using UnityEngine;

public class CameraFollow2DNetworking : Photon.MonoBehaviour
{
    Transform target;

    [SerializeField] float MinX, MaxX, MinY, MaxY;

    Quaternion iniRot;

    void Start()
    {
        iniRot = this.transform.rotation;
        target = this.transform.parent;
    }

    void Update()
    {
        this.transform.position = new Vector3(
                                               Mathf.Clamp(target.position.x ,MinX ,MaxX),
                                               Mathf.Clamp(target.position.y, MinY, MaxY),
                                               
                                               -10  
                                               );
    }

    private void LateUpdate()
    {
        this.transform.rotation = iniRot;
    }
}
