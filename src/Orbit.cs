/*
 * Circles the object around center in the xy-plane at rotationSpeed degrees per second, while
 * easing its distance toward radius at up to radiusSpeed units per second.
 */
using UnityEngine;

public class Orbit : MonoBehaviour
{
    public Transform center;
    
    public float radius = 2f;
    public float radiusSpeed = 0.5f;
    public float rotationSpeed = 80f;

    private Vector3 desiredPosition;
    private Vector3 axis = Vector3.forward;

    private void OnEnable()
    {
        // On enable the object is placed exactly radius away along its current direction from
        // center. If it sits on center, the direction normalizes to zero and it stays there.
        transform.position = (transform.position - center.position).normalized * radius + center.position;
    }

    void Update()
    {
        transform.RotateAround(center.position, axis, rotationSpeed*Time.deltaTime);
        desiredPosition = (transform.position - center.position).normalized * radius + center.position;
        // MoveTowards caps each frame's correction, so a changed radius is approached gradually.
        transform.position = Vector3.MoveTowards(transform.position, desiredPosition, Time.deltaTime * radiusSpeed);
    }
}
