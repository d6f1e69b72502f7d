/*
 * Use spawns a random prefab two units above ThrowBox and tags it Exploder. It adds a rigidbody, a
 * collider and a ThrowObject timer if they are missing, then launches the object near-vertically
 * with random spin.
 */
using UnityEngine;

public class PanelThrowObject : UseObject {

    public GameObject ThrowBox;
    public GameObject[] ThrowObjects;

	// Use this for initialization
	void Start () {
	
	}

    public override void Use()
    {
        base.Use();

        var prefab = ThrowObjects[Random.Range(0, ThrowObjects.Length)];

        var instance = Instantiate(prefab, ThrowBox.transform.position + Vector3.up * 2, Quaternion.identity) as GameObject;
        // ThrowObject destroys the instance after ten seconds.
        instance.AddComponent<ThrowObject>();
        instance.tag = "Exploder";

        if (instance.rigidbody == null)
        {
            instance.AddComponent<Rigidbody>();
        }

        // Add BoxCollider if doesn't exits
        if (instance.GetComponentsInChildren<BoxCollider>().Length == 0)
        {
            instance.AddComponent<BoxCollider>();
        }

        var direction = Vector3.up;
        direction.x = Random.Range(-0.2f, 0.2f);
        direction.y = Random.Range(1, 0.8f);
        direction.z = Random.Range(-0.2f, 0.2f);
        // Because the vector is normalized, the launch speed is always 20. Example: x=0.2, y=0.8,
        // z=0.2 tilts the throw about 19 degrees from vertical.
        direction.Normalize();
        instance.rigidbody.velocity = direction * 20;
        instance.rigidbody.angularVelocity = Random.insideUnitSphere * 3;
        instance.rigidbody.mass = 20;
    }
}
