/*
 * Pins this object to the player's position every frame.
 */
using UnityEngine;

public class Magnet : MonoBehaviour
{
    public Transform playerTransform;

    void Update()
    {
        transform.position = playerTransform.position;
    }

}
