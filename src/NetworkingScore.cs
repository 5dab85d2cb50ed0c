/*
 * Counts a car's score: each collision with a gold object destroys that object and adds 50. Only
 * an object tagged Player also plays the coin sound and spawns a ripple that lasts 0.3 seconds,
 * because only that object looks up the SoundManager's AudioManager in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NetworkingScore : MonoBehaviour
{

    public int score;//total score
    AudioManager audioSource;



    [SerializeField] GameObject ripple;


    private void Start()
    {
        if(this.gameObject.tag == "Player")
        {
            audioSource = GameObject.Find("SoundManager").GetComponent<AudioManager>();
        }
       
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "gold")
        {
            
            Destroy(col.gameObject);
            score = score + 50;
            if (this.gameObject.tag == "Player")
            {
                audioSource.CoinCollect();
                GameObject _ripple = Instantiate(ripple, this.gameObject.transform.position, Quaternion.identity);
                Destroy(_ripple, .3f);
            }
        }
    }
   
}
