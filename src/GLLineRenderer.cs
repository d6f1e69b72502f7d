/*
 * Draws one 260-point LineRenderer along a seeded curve whose parameter t starts at the manager's
 * reg40 and steps back by reg41 per point. Awake fills the per-point arrays and picks the seeds,
 * and Start adds the LineRenderer. Update, which needs lineManager set, recomputes every point.
 * Holding the left mouse button blends the points toward a smoothed mouse position.
 */
using System;
using UnityEngine;

public class GLLineRenderer : MonoBehaviour {
    
	public GLLineManager lineManager;
	public Material lineMat;
	public Color color1 = Color.white;
	public Color color2 = Color.white;
	
	private LineRenderer lr;
	private int n = 260;    
    private int nn;
    
    private float seed1;
    private float seed2;
    private Vector3 pos;

	private float holdBlend;
	private float holdBlendVelocity;
	private Vector3 mousePos = Vector3.zero;
	private Vector3 mousePosVelocity = Vector3.zero;
	private float[] pointBlend;
	private float[] pointBlendVelocity;
	private float[] ptt;
	private float[] ptv;
	private float radiusExpand;
	private float radiusExpandV;
	private float lrStartWidth;
	private bool mouseHeld;
    
    void Awake () {
        // Each seed is 0.0 to 9.9 in steps of 0.1.
        seed1 = UnityEngine.Random.Range(0, 100) * 0.1f;
        seed2 = UnityEngine.Random.Range(0, 100) * 0.1f;

        pointBlend = new float[n];
        pointBlendVelocity = new float[n];
        ptt = new float[n];
        ptv = new float[n];

        for (int i = 0; i < n; i++) {
            pointBlend[i] = 0f;
            pointBlendVelocity[i] = 0f;
            ptt[i] = 0f;
            ptv[i] = 0f;
        }
    }
    
    void Start () {
    	// Start width ranges from 0.0006 to 0.0501.
    	lrStartWidth = 0.0006f + UnityEngine.Random.Range(0, 100) * 0.0005f;
    	
        lr = this.gameObject.AddComponent<LineRenderer>();
        lr.material = lineMat;
        lr.SetWidth(lrStartWidth, 0.0005f);
        
        lr.SetColors(color1, color2);
        lr.SetVertexCount(n);
    }
    
    void Update () {   
        mouseHeld = Input.GetMouseButton(0);
        
        float ts = lineManager.reg41;
        float t = lineManager.reg40;
        float s = 3.5f + seed2 * 0.05f;
        

		holdBlend = Mathf.SmoothDamp(holdBlend, mouseHeld ? 1f : 0f, ref holdBlendVelocity, 0.5f);
		// Only lines with seed1 above 6 (about 40 percent) widen while the mouse is held; the rest
		// keep an end width of 0.005.
		lr.SetWidth(lrStartWidth, seed1 > 6f ? Mathf.Lerp(0.001f, 0.004f + seed2 * 0.003f, holdBlend) : 0.005f);
		Color endColor = color2;
		// Lines with seed1 above 9 take alpha seed1*0.07 (about 0.63 to 0.69) while held.
		endColor.a = Mathf.Lerp(color2.a, seed1 > 9f ? seed1 * 0.07f : color2.a, holdBlend);
		lr.SetColors(color1, endColor);
		Vector3 inp = Input.mousePosition;
		inp.z = 10f;
		// z 10 places the mouse point 10 units in front of the main camera.
		mousePos = Vector3.SmoothDamp(mousePos, Camera.main.ScreenToWorldPoint(inp), ref mousePosVelocity, 0.35f);
		radiusExpand = Mathf.SmoothDamp(radiusExpand, mouseHeld ? 1f : 0f, ref radiusExpandV, 0.2f);
		float mouseAngle =  Mathf.Atan2(mousePos.y, mousePos.x) + Mathf.PI*2f;
        for (int i = 0; i < n; i++) {
			float nn = (float)i/n;
			float mg = Mathf.Sqrt(nn);
        	
        	// pointBlend[i] is the blend toward the mouse; the power of sqrt(i/n) makes points near
        	// the line start follow far less than those near its end.
        	pointBlend[i] = Mathf.SmoothDamp(pointBlend[i], mouseHeld ? Mathf.Pow(mg, 3.0f + Mathf.Abs(seed1)) : 0f, ref pointBlendVelocity[i], 0.5f);
        
            float rr = Mathf.Sin(t)*Mathf.Cos(t*1.123f+seed1) + Mathf.Cos(t*4.411f+seed2)+t*4+ Mathf.Sin(t*0.31f);
            float pp = 2.0f * (Mathf.Cos(t*1.66f) + Mathf.Sin(t*2.32f+seed2) * Mathf.Cos(t*3.217f-seed1)) - t * 0.081f - Mathf.Cos(t*9.167f) * Mathf.Cos(rr);
            // Blending toward pi/2 pulls the point toward z 0, since z is cos(aa) times mg.
            float aa = Mathf.Lerp(rr % (Mathf.PI*2.0f), Mathf.PI*0.5f + seed1*0.1f, pointBlend[i]);
            float pt = Mathf.Lerp(pp, mouseAngle + seed1*0.05f, pointBlend[i]);
            // Point i lies at distance sqrt(i/n) from the origin, because sin and cos of aa split
            // mg between the axes: point 0 sits at the origin and point 65 at 0.5.
            float kk = Mathf.Sin(aa) * mg;
            
            pos.x = Mathf.Cos(pt) * kk;
            pos.y = Mathf.Sin(pt) * kk;
            pos.z = Mathf.Cos(aa) * mg;

			// The rotation angle grows with mg, so outer points twist more than inner ones.
			Matrix4x4 rotation = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(Mathf.Sin(Time.fixedTime*0.1f)*100*mg, Mathf.Cos(Time.fixedTime*0.2f)*100*mg, 0), Vector3.one);
			Vector3 unrotated = pos;
			// Applies the rotation's 3x3 part by hand and scales by s (3.5 to 3.995), then blends
			// toward the mouse point.
			pos.x = Mathf.Lerp((((rotation.m00 * unrotated.x) + (rotation.m01 * unrotated.y)) + (rotation.m02 * unrotated.z))*s, mousePos.x, pointBlend[i]);
			pos.y = Mathf.Lerp((((rotation.m10 * unrotated.x) + (rotation.m11 * unrotated.y)) + (rotation.m12 * unrotated.z))*s, mousePos.y, pointBlend[i]);
			pos.z = Mathf.Lerp((((rotation.m20 * unrotated.x) + (rotation.m21 * unrotated.y)) + (rotation.m22 * unrotated.z))*s, 0f, pointBlend[i]);
    
            lr.SetPosition(i, pos);
            // The manager raises reg40 by reg41 each frame, so next frame point i+1 gets the t
            // that point i had this frame; the curve part of the shape therefore travels along the
            // line by one point per frame.
            t -= ts;
        }
    }
    
    float CosineInterpolate(float y1, float y2, float t) {
        // Cosine easing: ft goes from 0 to 1 as t goes from 0 to 1, and t 0.5 gives 0.5.
        float ft = (1.0f - Mathf.Cos(t * Mathf.PI)) / 2;
        return (y1 * (1 - ft)) + (y2 * ft);
   }
}
