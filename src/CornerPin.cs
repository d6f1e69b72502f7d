/*
 * Every frame, edit mode included, writes the four corners into the material as _PtA to _PtD,
 * ordered lower-left, lower-right, upper-right, upper-left, with z 0 and w 1.
 */
using UnityEngine;

[AddComponentMenu("Ixlaria/Corner Pin")]
[ExecuteInEditMode]
public class CornerPin : MonoBehaviour {
	
	public Material material;
	public Vector2 upperLeft;
	public Vector2 upperRight;
	public Vector2 lowerLeft;
	public Vector2 lowerRight;
	
	void Update () {
		material.SetVector ("_PtA", new Vector4 (lowerLeft.x, lowerLeft.y, 0f, 1f));
		material.SetVector ("_PtB", new Vector4 (lowerRight.x, lowerRight.y, 0f, 1f));
		material.SetVector ("_PtC", new Vector4 (upperRight.x, upperRight.y, 0f, 1f));
		material.SetVector ("_PtD", new Vector4 (upperLeft.x, upperLeft.y, 0f, 1f));
	}
}
