/*
 * Picks a random sprite from Cars once, in Awake; an integer Range never returns Cars.Length.
 */
using UnityEngine;

public class RandomCars : MonoBehaviour
{

    [SerializeField] Sprite[] Cars;
    private void Awake()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = Cars[Random.Range(0, Cars.Length)];
    }
}
