using UnityEngine;

public class ThrowObject : MonoBehaviour {

    float destroyTimer;

	// Use this for initialization
	void Start ()
	{
        // The object is destroyed in the first frame after about 10 s from Start.
        destroyTimer = 10.0f;
	}
	
	// Update is called once per frame
	void Update () {
        destroyTimer -= Time.deltaTime;
        if (destroyTimer < 0)
        {
            GameObject.Destroy(gameObject);
        }
	}
}
