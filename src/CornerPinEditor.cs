/*
 * Runtime editor for one corner-pinned panel. Start writes the inspector corners, each shifted by
 * offset, and the scale into the material. OnGUI then draws text fields whose contents replace all
 * of those values whenever any field changes, and Update shows or hides the fields with Caps Lock.
 * _PtA to _PtD follow lower-left, lower-right, upper-right, upper-left order, and _PtS carries the
 * scale.
 */
using System;
using UnityEngine;

public class CornerPinEditor : MonoBehaviour {
    
	public int whichPanel;
	public Vector2 upperLeft;
	public Vector2 upperRight;
	public Vector2 lowerLeft;
	public Vector2 lowerRight;
    public Vector2 editorPos = Vector2.zero;
    public Material material;
    public Vector2 offset = Vector2.zero;
	public Vector2 scale = Vector2.one;
    
	private bool m_keyDown;
	private Vector2 m_cursor;
	
	/// <summary>
	/// Text field contents start at 0 and 100 rather than at the inspector values, so the first
	/// edit sends every untouched corner as 0 and the scale as 100 percent.
	/// </summary>
	private string m_stringULx = "0";
	private string m_stringULy = "0";
	private string m_stringLLx = "0";
	private string m_stringLLy = "0";
	private string m_stringURx = "0";
	private string m_stringURy = "0";
	private string m_stringLRx = "0";
	private string m_stringLRy = "0";
    private string m_stringOx = "0";
	private string m_stringOy = "0";
	private string m_stringSy = "100";
	private string m_stringSx = "100";

	private bool m_enabled = true;

	
	void Start () {
		// Shifts the panel by a third of the screen width for each panel number above 1: on a
		// 1920-wide screen, whichPanel 3 adds 1280 and whichPanel 1 adds nothing.
		editorPos.x += Screen.width / 3.0f * (whichPanel - 1);
		m_cursor = editorPos;
		material.SetVector ("_PtA", new Vector4 (lowerLeft.x+offset.x, lowerLeft.y+offset.y, 0f, 1f));
		material.SetVector ("_PtB", new Vector4 (lowerRight.x+offset.x, lowerRight.y+offset.y, 0f, 1f));
		material.SetVector ("_PtC", new Vector4 (upperRight.x+offset.x, upperRight.y+offset.y, 0f, 1f));
		material.SetVector ("_PtD", new Vector4 (upperLeft.x+offset.x, upperLeft.y+offset.y, 0f, 1f));
		// Scale goes in unchanged here, while OnGUI reads it as a percentage.
		material.SetVector ("_PtS", new Vector4 (scale.x, scale.y, 1f, 1f));
	}
	
	void Update () {
		//toggle editor
		if (Input.GetKeyDown(KeyCode.CapsLock) && !m_keyDown) {
			m_keyDown = true;
			m_enabled = !m_enabled;
		} else {
			m_keyDown = false;
		}
	}
	
	void OnGUI () {
		if (!m_enabled) return;
		
		// m_cursor moves down per row and is reset to editorPos after the fields are
		// drawn, so the layout starts at the same place every OnGUI call.
		m_cursor.x += 80;
		// Each row puts its label 80 pixels left of the fields, the x field at the cursor, a comma
		// at +62 and the y field at +70. Rows step 27 pixels within a pair and 37 between pairs.
		GUI.Label(new Rect(10+m_cursor.x-80, 10+m_cursor.y, 100, 20), "Upper Left:");
		m_stringULx = GUI.TextArea(new Rect(10+m_cursor.x, 10+m_cursor.y, 60, 20), m_stringULx, 200);
		m_stringULy = GUI.TextArea(new Rect(10+m_cursor.x+70, 10+m_cursor.y, 60, 20), m_stringULy, 200);
		GUI.Label(new Rect(10+m_cursor.x+62, 10+m_cursor.y, 10, 20), ",");
		
		m_cursor.y += 27;
		GUI.Label(new Rect(10+m_cursor.x-80, 10+m_cursor.y, 100, 20), "Lower Left:");
		m_stringLLx = GUI.TextArea(new Rect(10+m_cursor.x, 10+m_cursor.y, 60, 20), m_stringLLx, 200);
		m_stringLLy = GUI.TextArea(new Rect(10+m_cursor.x+70, 10+m_cursor.y, 60, 20), m_stringLLy, 200);
		GUI.Label(new Rect(10+m_cursor.x+62, 10+m_cursor.y, 10, 20), ",");
		
		m_cursor.y += 37;
		GUI.Label(new Rect(10+m_cursor.x-80, 10+m_cursor.y, 100, 25), "Upper Right:");
		m_stringURx = GUI.TextArea(new Rect(10+m_cursor.x, 10+m_cursor.y, 60, 20), m_stringURx, 200);
		m_stringURy = GUI.TextArea(new Rect(10+m_cursor.x+70, 10+m_cursor.y, 60, 20), m_stringURy, 200);
		GUI.Label(new Rect(10+m_cursor.x+62, 10+m_cursor.y, 10, 20), ",");
		
		m_cursor.y += 27;
		GUI.Label(new Rect(10+m_cursor.x-80, 10+m_cursor.y, 100, 25), "Lower Right:");
		m_stringLRx = GUI.TextArea(new Rect(10+m_cursor.x, 10+m_cursor.y, 60, 20), m_stringLRx, 200);
		m_stringLRy = GUI.TextArea(new Rect(10+m_cursor.x+70, 10+m_cursor.y, 60, 20), m_stringLRy, 200);
		GUI.Label(new Rect(10+m_cursor.x+62, 10+m_cursor.y, 10, 20), ",");
		
        m_cursor.y += 37;
        GUI.Label(new Rect(10+m_cursor.x-80, 10+m_cursor.y, 100, 25), "Scale:");
        m_stringSx = GUI.TextArea(new Rect(10+m_cursor.x, 10+m_cursor.y, 60, 20), m_stringSx, 200);
		m_stringSy = GUI.TextArea(new Rect(10+m_cursor.x+70, 10+m_cursor.y, 60, 20), m_stringSy, 200);
		GUI.Label(new Rect(10+m_cursor.x+62, 10+m_cursor.y, 10, 20), ",");
		
		m_cursor.y += 27;
		GUI.Label(new Rect(10+m_cursor.x-80, 10+m_cursor.y, 100, 25), "Offset:");
		m_stringOx = GUI.TextArea(new Rect(10+m_cursor.x, 10+m_cursor.y, 60, 20), m_stringOx, 200);
		m_stringOy = GUI.TextArea(new Rect(10+m_cursor.x+70, 10+m_cursor.y, 60, 20), m_stringOy, 200);
		GUI.Label(new Rect(10+m_cursor.x+62, 10+m_cursor.y, 10, 20), ",");
		
		m_cursor = editorPos;

		// GUI.changed is set when any field above was edited during this event.
		if (GUI.changed) {
			try {
		        // int.Parse throws on empty, decimal or non-numeric text. The catch then skips all
		        // five SetVector calls, so the material keeps its previous values until every
		        // field parses.
		        Vector2 tempOffset = new Vector2(int.Parse(m_stringOx), int.Parse(m_stringOy));
		        // The offset is added to each corner: lower-left x "10" with offset x "5" gives
		        // 15.
		        Vector2 tempLL = new Vector2(int.Parse(m_stringLLx)+tempOffset.x, int.Parse(m_stringLLy)+tempOffset.y);
		        Vector2 tempLR = new Vector2(int.Parse(m_stringLRx)+tempOffset.x, int.Parse(m_stringLRy)+tempOffset.y);
		        Vector2 tempUL = new Vector2(int.Parse(m_stringULx)+tempOffset.x, int.Parse(m_stringULy)+tempOffset.y);
		        Vector2 tempUR = new Vector2(int.Parse(m_stringURx)+tempOffset.x, int.Parse(m_stringURy)+tempOffset.y);
		        // Scale is typed as a percentage: "150" becomes 1.5.
		        Vector2 tempScale = new Vector2(int.Parse(m_stringSx)*0.01f, int.Parse(m_stringSy)*0.01f);
		        
		        material.SetVector("_PtA", new Vector4(tempLL.x, tempLL.y, 0.0f, 1.0f));
		        material.SetVector("_PtB", new Vector4(tempLR.x, tempLR.y, 0.0f, 1.0f));
		        material.SetVector("_PtC", new Vector4(tempUR.x, tempUR.y, 0.0f, 1.0f));
		        material.SetVector("_PtD", new Vector4(tempUL.x, tempUL.y, 0.0f, 1.0f));
		        material.SetVector("_PtS", new Vector4(tempScale.x, tempScale.y, 0.0f, 1.0f));
		    } catch (Exception) {

		    }
		}
	}
}
