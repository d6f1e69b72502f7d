using UnityEngine;

/// <summary>
/// Renders the main camera into a screen-sized texture for cornerPinMaterial. An object named "Main
/// Camera" must exist at Start.
/// </summary>
public class RenderTextureHelper : MonoBehaviour {

	// Material this script will use for corner pins calculations
	public Material cornerPinMaterial;
	
	/// <summary>
	/// Scale is screen pixels / 100 plus 0.01, so 1920x1080 gives 19.21 on x and 10.81 on z.
	/// </summary>
	void Start (){
		// Apply scale
		gameObject.transform.localScale = new Vector3 (Screen.width / 100f + 0.01f, 1 , Screen.height / 100f + 0.01f);
		
		// Create a new render texture that matches our current screen size
		RenderTexture rt = new RenderTexture (Screen.width, Screen.height, 16);
		rt.isPowerOfTwo = false;
		rt.antiAliasing = 8;
		
		// Set the new render texture as our main camera render target
		GameObject.Find("Main Camera").camera.targetTexture = rt;
		
		// Adjust our camera viewport size
		GameObject.Find("Main Camera").camera.rect = new Rect(0, 0, 1, (float)Screen.width / Screen.height);
		
		// Set our render texture as the main texture for our corner pin calculations
		cornerPinMaterial.SetTexture("_MainTex", rt);
	}
	
	void Update (){}
}
