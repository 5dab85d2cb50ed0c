using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera once whenever a screen reports an error through isTrue.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public static bool isTrue;
    [SerializeField] float duration = .3f;
    [SerializeField] float amount = .2f;
    Vector3 origin;

    void Awake()
    {
        origin = transform.localPosition;
    }

    void Update()
    {
        if (isTrue)
        {
            isTrue = false;
            StartCoroutine(Shake());
        }
    }

    IEnumerator Shake()
    {
        for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
        {
            transform.localPosition = origin + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
            yield return null;
        }
        transform.localPosition = origin;
    }
}
