/*
 * Each frame, after movement, places the camera at a fixed offset from the target and aims it
 * there.
 */
using UnityEngine;

public class TopDownCamera : MonoBehaviour
{
    public Transform target;
    public float height = 10f;
    public float distance = 20f;
    
    void Start()
    {
        
    }

    void LateUpdate()
    {
        Vector3 target = this.target.position;
        // The offset uses world axes, so it ignores the target's rotation; a target at the origin
        // puts the camera at (0, 10, -20).
        Vector3 posicao = target - Vector3.forward * distance + Vector3.up * height;
        transform.position = posicao;
        transform.LookAt(target);
    }
}
