/*
 * Drives a networked car, with one copy of it on each client for each player. Only the owner's
 * copy reads the mouse, moves and turns. The static speedForce is shared by all cars on a client:
 * Awake zeroes it, and PlayerUI sets it while a match runs. While AIManager.IsTrue holds, every
 * copy broadcasts CallFunction, and Behaviour only runs after PlayerUI.Istrue is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarControllerNetworking : MonoBehaviour
{
    [SerializeField] private GameObject _Camera;
    public static float speedForce = 10f;
    [SerializeField] float duration = 5f;
    private  bool buttonHeld = false;
    [SerializeField] float turn_sensitivity = .1f;
    PhotonView photonView; 
    float turnDirection;  

    float turnBudget;

    PlayerUI playerUI;
    [SerializeField]int _id;
    private DataLoader dataLoader;
    void Awake()
    {
        dataLoader = GameObject.Find("DataLoader").GetComponent<DataLoader>();
        playerUI = GetComponent<PlayerUI>();
        // Every spawned car resets the shared speed, so all cars stand still until PlayerUI's
        // Update raises it.
        speedForce = 0;
        photonView = GetComponent<PhotonView>();
        _id = photonView.ownerId;
        this.gameObject.name = dataLoader.readJson.Result.username;
    }

    void Update()
    {
        
        if(AIManager.IsTrue)
        {
            // This is sent every frame while the flag holds, from every copy. CallFunction only
            // switches things on, so repeated calls leave the same state.
            photonView.RPC("CallFunction", PhotonTargets.All);
        }
        if (!photonView.isMine)
        {
            return;
        }
        // The turn budget resets to turn_sensitivity while the button is up and drains while held;
        // a turn spends it all, so one press makes one turn.
        if (buttonHeld)
        {
            turnBudget -= turn_sensitivity * Time.deltaTime;
        }
        if(!buttonHeld)
        {
            turnBudget = turn_sensitivity;
        }
       
        if(playerUI.Istrue)
        {
            Behaviour();
        }
    }
    [PunRPC]
    private void CallFunction()
    {
        // Only the owned car's camera becomes active, so each client views through its own car,
        // while PlayerUI is enabled on every copy.
        if(photonView.isMine)
            _Camera.SetActive(true);
        playerUI.enabled = true;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag != "gold" && col.gameObject.tag != "AI_Car" && col.gameObject.tag != "Finish")
        {
            // The fade and the fuel leak run on every client that sees the collision, not only the
            // owner's.
            StartCoroutine(ONCOLLISION());
            playerUI.ONGASLEAK();
        }
    }

    private void Behaviour()
    {
        transform.Translate(Vector3.up * speedForce * Time.deltaTime);

        if (Input.GetMouseButton(0))
        {
            buttonHeld = true;
            if (turnBudget > 0)
            {
                // turnDirection: 0 turns +30° about z, 1 turns -30°.
                if (turnDirection == 0)
                    StartCoroutine(Rotate(Vector3.forward, 30.0f, duration));
                else
                    StartCoroutine(Rotate(Vector3.forward, -30.0f, duration));
                turnBudget = 0;
            }
            
        }
        if (Input.GetMouseButtonUp(0))
        {
            // The integer Range excludes the max, so the direction is re-rolled to 0 or 1 on each
            // release.
            turnDirection = UnityEngine.Random.Range(0, 2);
            buttonHeld = false;
        }
    }

    IEnumerator Rotate(Vector3 axis, float angle, float duration)
    {
        yield return new WaitForSeconds(.1f);
        Quaternion from = transform.rotation;
        Quaternion to = transform.rotation;
        to *= Quaternion.Euler(axis * angle);
        float elapsed = 0.0f;

        // The duration here is the serialized field, 5 by default, so each turn eases over five
        // seconds.
        while (elapsed < duration)
        {

            transform.rotation = Quaternion.Slerp(from, to, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }
        transform.rotation = to;
    }

    IEnumerator ONCOLLISION()
    {
        // PlayerUI fetches its AudioSource only for the owned car, so the hit sound is limited to
        // that car.
        if (photonView.isMine)
        {
            playerUI.PlayHit();
        }
        Color temp = gameObject.GetComponentInChildren<SpriteRenderer>().color;
        temp.a = .5f;
        gameObject.GetComponentInChildren<SpriteRenderer>().color = temp;
        yield return new WaitForSeconds(2);
        temp.a = 1;
        gameObject.GetComponentInChildren<SpriteRenderer>().color = temp;
    }


}
