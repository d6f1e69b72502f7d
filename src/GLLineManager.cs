/*
 * Spawns numLines child objects, each with a GLLineRenderer linked back here. Every frame it
 * updates state that those renderers read from the public reg fields: reg40 is a running time
 * advanced by reg41. Update also eases a rotation r toward angles computed from o and v, and
 * publishes those angles with their cosines and sines.
 */
using System;
using UnityEngine;

public class GLLineManager : MonoBehaviour {
    
    public Color color1 = Color.white;
    public Color color2 = Color.white;
    public Material lineMaterial;
    public int numLines = 18;
    
    private float _off = 0.055f;
    private float _sweep = 0.75f;
    private float _zm = 1f;
    private float _zmt = 1f;
    private float _dec = 1.14f;
    private Vector3 initialPos = new Vector3(0.6f, 0.3f, -0.5f);
    private Vector3 r = Vector3.zero;
    private Vector3 rr = Vector3.zero;
    private int _t;
    private float prevTime;
    private float _ot;
    
    public float reg90;
    public float reg41;
    public float reg01;
    public float reg02;
    public float reg03;
    public float reg04;
    public float reg05;
    public float reg06;
    public float reg10;
    public float reg11;
    public float reg12;
    public float reg40;
    public float reg80;
    public float reg79;
    public float reg78;
    public float reg77;
    public float reg76;
    public float reg75;
    public float reg74;
    public float reg73;
    public float reg72;
    public float reg71;
    public float reg70;
    
    private Vector3 o;
    private Vector3 v;
    private Vector3 c;
    private Vector3 s;
    
    void Start () {
        for (int i = 0; i < numLines; i++) {
        	GameObject line = new GameObject("line_0"+i.ToString());
        	line.transform.parent = this.transform;
            GLLineRenderer lineRenderer = line.AddComponent<GLLineRenderer>();
            // Dims color1 per line by a random factor: Range(0, 100) gives 0 to 99, so the factor
            // runs from 1.0 down to 0.604.
            lineRenderer.color1 = color1 * (1.0f - UnityEngine.Random.Range(0, 100) * 0.004f);
            lineRenderer.color2 = color2;
            lineRenderer.lineMat = lineMaterial;
            lineRenderer.lineManager = this;
        }
    }
    
    void Awake () {
        o = initialPos;
        v = o;
    }
    
    void Update () {
        // The multiplier is 0.7 when fixedTime is 0 and approaches 1.0 as fixedTime grows, so _dec
        // shrinks every frame, fastest at first.
        _dec *= 0.7f + (1.0f-Mathf.Pow(0.9f, 27.0f*Time.fixedTime)) * 0.3f;
    
	    _zm = _zm*0.8f + _zmt*0.2f;
	    
	    // Resets o to initialPos each frame. The next two lines then give it a length of 0.1 times
	    // its length plus _zm, about 1.084 with _zm at 1.
	    o += initialPos - o;
	    _ot = 0.1f + _zm * invsqrt(o.x * o.x + o.y * o.y + o.z * o.z);
	    o *= _ot;
	    
	    v  = (o - v) * _dec;
	    rr.x = -Mathf.Atan2(v.x, Mathf.Sqrt(v.x * v.x + v.y * v.y));
	    rr.y =  Mathf.Atan2(-v.x, v.y);
	    // r moves toward rr by the sine of the gap, a step that shrinks as the gap closes.
	    r.y += Mathf.Sin(rr.y - r.y);
	    r.x += Mathf.Sin(rr.x - r.x);
	    
	    c.x = Mathf.Cos(r.x); s.x = Mathf.Sin(r.x);
	    c.y = Mathf.Cos(r.y); s.y = Mathf.Sin(r.y);
	    c.z = Mathf.Cos(r.z); s.z = Mathf.Sin(r.z);
        
	    reg01 = r.y;
	    reg02 = Mathf.Cos(r.y); reg03 = Mathf.Sin(r.y);
	    reg04 = r.x;
	    reg05 = Mathf.Cos(r.x); reg06 = Mathf.Sin(r.x);
        
	    reg41 = _off;
	    reg40 += _off;
    }
    
    private float invsqrt (float x) {
        return 1.0f/Mathf.Sqrt(x);
    }
}
