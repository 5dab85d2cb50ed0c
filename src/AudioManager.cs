using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField] AudioClip coin;
    AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    public void CoinCollect()
    {
        source.PlayOneShot(coin);
    }
}
