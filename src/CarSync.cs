/*
 * Syncs a car's position and rotation over Photon. The owner writes both in each serialize pass,
 * and other clients store them and move their copy 10% of the remaining gap each frame. Awake
 * seeds the targets with the spawn pose, so a remote copy holds still before its first update.
 */
using UnityEngine;

public class CarSync : MonoBehaviour
{
    private Vector3 realPosition;
    private Quaternion realRotation;


    private PhotonView photonView;
    void Awake()
    {
        realPosition = transform.position;
        realRotation = transform.rotation;
    }
    void Start()
    {
        photonView = GetComponent<PhotonView>();
    }

    void Update()
    {
        
        if (!photonView.isMine)
        {
            transform.position = Vector3.Lerp(transform.position, realPosition, 0.1f);
            transform.rotation = Quaternion.Lerp(transform.rotation, realRotation, 0.1f);
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
        }else if(stream.isReading)
        {
            // Reads must follow the write order: position first, then rotation.
            realPosition = (Vector3)stream.ReceiveNext();
            realRotation = (Quaternion)stream.ReceiveNext();
        }
    }
}
