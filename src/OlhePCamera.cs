/*
 * Turns this object each frame so its forward axis points directly away from the main camera.
 */
using UnityEngine;

public class OlhePCamera : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        Vector3 camPos = Camera.main.transform.position;

        transform.LookAt(transform.position + (transform.position - camPos));
    }
}
