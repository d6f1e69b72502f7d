/*
 * Base class for usable panels. Use plays UseClip through this object's AudioSource when both
 * exist, and the editor draws UseRadius as a yellow wire sphere.
 */
using UnityEngine;

public abstract class UseObject : MonoBehaviour
{
    public AudioClip UseClip;
    public float UseRadius = 5f;
    
    public string HelperText = string.Empty;

    public virtual void Use()
    {
        var source = GetComponent<AudioSource>();
        if (source && UseClip)
        {
            source.PlayOneShot(UseClip);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, UseRadius);
    }
}
