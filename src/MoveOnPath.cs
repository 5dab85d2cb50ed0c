using UnityEngine;

/// <summary>
/// Drives an AI car round its waypoints at the shared Steering speed; at 0 it stands.
/// </summary>
public class MoveOnPath : MonoBehaviour
{
    public static float Steering;
    [SerializeField] Transform[] waypoints;
    int next;

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, waypoints[next].position, Steering * Time.deltaTime);
        if (transform.position == waypoints[next].position)
        {
            next = (next + 1) % waypoints.Length;
        }
    }
}
