/*
 * Moves the object around a horizontal circle centred on its start position, turning it to face
 * its direction of travel and playing its animation every frame.
 */
using UnityEngine;

internal class RobotScript : MonoBehaviour
{
    public float radius = 4.0f;
    public float velocity = 1.0f;

    private float angle;
    private Vector3 center ;
    
    private Vector3 lastPos;

    void Start()
    {
        this.center = this.gameObject.transform.position;
    }

    void Update()
    {
        this.animation.Play();
    }

    void FixedUpdate()
    {
        // Update position
        var pos = this.gameObject.transform.position;
        // At angle 0 the object sits radius units along +z from the center. The angle grows by
        // velocity radians per second, so radius 4 with velocity 1 covers about 4 units per
        // second.
        pos.x = center.x + Mathf.Sin(angle)*radius;
        pos.z = center.z + Mathf.Cos(angle)*radius;
        this.gameObject.transform.position = pos;

        // Update forward
        this.gameObject.transform.forward = pos - lastPos;
        lastPos = pos;

        // Update angle
        this.angle += Time.deltaTime*velocity;
    }
}
