using System;
using UnityEngine;

/// <summary>
/// One line of n points whose shape follows the manager's time and, while the left button is held,
/// pulls toward the smoothed mouse position.
/// </summary>
public class GLLineRenderer : MonoBehaviour {
    
	public GLLineManager lineManager;
	public Material lineMat;
	public Color color1 = Color.white;
	public Color color2 = Color.white;
	
	private LineRenderer lr;
	private int n = 260;    
    private int nn;
    
    private float md1;
    private float md2;
    private Vector3 pos;

	private float ltm;
	private float ltmv;
	private Vector3 mp = Vector3.zero;
	private Vector3 mpv = Vector3.zero;
	private float[] lt;
	private float[] ltv;
	private float[] ptt;
	private float[] ptv;
	private float radiusExpand;
	private float radiusExpandV;
	private float lrStartWidth;
	private bool m;
    
    void Awake () {
        // Per-line random seeds in 0.0 to 9.9 that vary phase, width and alpha between lines.
        md1 = UnityEngine.Random.Range(0, 100) * 0.1f;
        md2 = UnityEngine.Random.Range(0, 100) * 0.1f;

        lt = new float[n];
        ltv = new float[n];
        ptt = new float[n];
        ptv = new float[n];

        for (int i = 0; i < n; i++) {
            lt[i] = 0f;
            ltv[i] = 0f;
            ptt[i] = 0f;
            ptv[i] = 0f;
        }
    }
    
    void Start () {
    	lrStartWidth = 0.0006f + UnityEngine.Random.Range(0, 100) * 0.0005f;
    	
        lr = this.gameObject.AddComponent<LineRenderer>();
        lr.material = lineMat;
        lr.SetWidth(lrStartWidth, 0.0005f);
        
        lr.SetColors(color1, color2);
        lr.SetVertexCount(n);
    }
    
    void Update () {   
        m = Input.GetMouseButton(0);
        
        float ts = lineManager.reg41;
        float t = lineManager.reg40;
        float s = 3.5f + md2 * 0.05f;
        

		ltm = Mathf.SmoothDamp(ltm, m ? 1f : 0f, ref ltmv, 0.5f);
		// Only lines with md1 above 6 (about 40 percent) widen while the mouse is held; the rest
		// keep an end width of 0.005.
		lr.SetWidth(lrStartWidth, md1 > 6f ? Mathf.Lerp(0.001f, 0.004f + md2 * 0.003f, ltm) : 0.005f);
		Color ccc = new Vector4(color2.r, color2.g, color2.b, color2.a);
		// Lines with md1 above 9 take alpha md1*0.07 (about 0.63 to 0.69) while held.
		ccc.a = Mathf.Lerp(color2.a, md1 > 9f ? md1 * 0.07f : color2.a, ltm);
		lr.SetColors(color1, ccc);
		Vector3 inp = Input.mousePosition;
		inp.z = 10f;
		mp = Vector3.SmoothDamp(mp, Camera.main.ScreenToWorldPoint(inp), ref mpv, 0.35f);
		radiusExpand = Mathf.SmoothDamp(radiusExpand, m ? 1f : 0f, ref radiusExpandV, 0.2f);
		// Adding 2π keeps the mouse angle positive; the cosine and sine it feeds are unchanged.
		float mppmd1 =  Mathf.Atan2(mp.y, mp.x) + Mathf.PI*2f;
        for (int i = 0; i < n; i++) {
			float nn = (float)i/n;
			float mg = Mathf.Sqrt(nn);
        	
        	// lt[i] is the blend toward the mouse; the power of sqrt(i/n) makes points near the
        	// line start follow far less than those near its end.
        	lt[i] = Mathf.SmoothDamp(lt[i], m ? Mathf.Pow(mg, 3.0f + Mathf.Abs(md1)*1.0f) : 0f, ref ltv[i], 0.5f);
        
            float rr = Mathf.Sin(t)*Mathf.Cos(t*1.123f+md1) + Mathf.Cos(t*4.411f+md2)+t*4+ Mathf.Sin(t*0.31f);
            float pp = 2.0f * (Mathf.Cos(t*1.66f) + Mathf.Sin(t*2.32f+md2) * Mathf.Cos(t*3.217f-md1)) - t * 0.081f - Mathf.Cos(t*9.167f) * Mathf.Cos(rr);
            float aa = Mathf.Lerp(rr % (Mathf.PI*2.0f), Mathf.PI*0.5f + md1*0.1f, lt[i]);
            float pt = Mathf.Lerp(pp, mppmd1 + md1*0.05f, lt[i]);
            float kk = Mathf.Sin(aa) * mg;
            
            pos.x = Mathf.Cos(pt) * kk;
            pos.y = Mathf.Sin(pt) * kk;
            pos.z = Mathf.Cos(aa) * mg;

			Matrix4x4 mMat = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(Mathf.Sin(Time.fixedTime*0.1f)*100*mg, Mathf.Cos(Time.fixedTime*0.2f)*100*mg, 0), Vector3.one);
			Vector3 mTmpPos = new Vector3(pos.x, pos.y, pos.z);
			pos.x = Mathf.Lerp((((mMat.m00 * mTmpPos.x) + (mMat.m01 * mTmpPos.y)) + (mMat.m02 * mTmpPos.z))*s, mp.x, lt[i]);
			pos.y = Mathf.Lerp((((mMat.m10 * mTmpPos.x) + (mMat.m11 * mTmpPos.y)) + (mMat.m12 * mTmpPos.z))*s, mp.y, lt[i]);
			pos.z = Mathf.Lerp((((mMat.m20 * mTmpPos.x) + (mMat.m21 * mTmpPos.y)) + (mMat.m22 * mTmpPos.z))*s, 0f, lt[i]);
    
            lr.SetPosition(i, pos);
            // Stepping t back per point spreads one curve along the line, each point sampling an
            // earlier moment.
            t -= ts;
        }
    }
    
    float CosineInterpolate(float y1, float y2, float t) {
        float ft = (1.0f - Mathf.Cos(t * Mathf.PI)) / 2;
        return (y1 * (1 - ft)) + (y2 * ft);
   }
}
