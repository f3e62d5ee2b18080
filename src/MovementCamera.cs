/*
 * Orbits this object around the target's start position at 20 degrees per second times speedMove.
 */
using UnityEngine;

public class MovementCamera : MonoBehaviour
{
    public GameObject target;
    Vector3 point;
    public float speedMove = 1.0f;

    void Start()
    {
        point = target.transform.position;
    }

    void Update()
    {
        transform.RotateAround(point, Vector3.up, 20 * Time.deltaTime * speedMove);
    }
}
