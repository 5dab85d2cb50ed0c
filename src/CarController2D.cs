/*
 * Drives a single-player car: once the start timer text reads GO, it moves forward each frame, and
 * each mouse press starts one 30-degree turn. The turn's direction was picked at random on the
 * previous release, and its length is the serialized duration plus the slider value. A collision
 * with anything not tagged gold, AI_Car or Finish fades the sprite to half alpha for two seconds.
 * The object takes its name from the username in DataLoader's loaded result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CarController2D : MonoBehaviour
{
    [SerializeField] float speedForce = 10f;
    [SerializeField] float duration = 5f;
    private  bool buttonHeld = false;
    [SerializeField] float turn_sensitivity = .1f;
    [SerializeField] Slider turnSensitivity;
    private DataLoader dataLoader;
    float turnDirection;  

    float turnBudget;


   

    void Awake()
    {
        dataLoader = GameObject.Find("DataLoader").GetComponent<DataLoader>();
        this.gameObject.name = dataLoader.readJson.Result.username;
    }

    void Update()
    {
        // On the first frame of a press buttonHeld is still false, so the budget has just been
        // reset to turn_sensitivity and is positive. Behaviour then zeroes it, and draining keeps
        // it at or below zero until release.
        if (buttonHeld)
        {
            turnBudget -= turn_sensitivity * Time.deltaTime;
        }
        if (!buttonHeld)
        {
            turnBudget = turn_sensitivity;
        }
        if (StartTimer.STimer.text != "GO")
            return;
        else
            Behaviour();
    }

    private void Behaviour()
    {
        transform.Translate(Vector3.up * speedForce * Time.deltaTime);
        if (Input.GetMouseButton(0))
        {
            buttonHeld = true;
            if (turnBudget > 0)
            {
                 if (turnDirection == 0)
                     StartCoroutine(Rotate(Vector3.forward, 30.0f, duration+turnSensitivity.value));
                else
                    StartCoroutine(Rotate(Vector3.forward,- 30.0f, duration + turnSensitivity.value));
                turnBudget = 0;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            // An integer Range never returns 2, so the next press turns +30 for 0 and -30 for 1.
            turnDirection = UnityEngine.Random.Range(0, 2);
            buttonHeld = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag != "gold" && col.gameObject.tag != "AI_Car" && col.gameObject.tag != "Finish")
        {
            StartCoroutine(ONCOLLISION());
        }
    }

    IEnumerator Rotate(Vector3 axis, float angle, float duration)
    {
        yield return new WaitForSeconds(.1f);
        Quaternion from = transform.rotation;
        Quaternion to = transform.rotation;
        to *= Quaternion.Euler(axis * angle);
        float elapsed = 0.0f;

        while (elapsed < duration)
        {

            // With a duration of 5.5, after 2.75 s the car has turned halfway, 15 degrees; the
            // assignment after the loop lands exactly on the target angle.
            transform.rotation = Quaternion.Slerp(from, to, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }
        transform.rotation = to;
    }


    IEnumerator ONCOLLISION()
    {
        Color temp = gameObject.GetComponentInChildren<SpriteRenderer>().color;
        temp.a = .5f;
        gameObject.GetComponentInChildren<SpriteRenderer>().color = temp;
        // Overlapping hits each wait their own two seconds, so the first one to finish restores
        // full alpha.
        yield return new WaitForSeconds(2);
        temp.a = 1;
        gameObject.GetComponentInChildren<SpriteRenderer>().color = temp;
    }
}
