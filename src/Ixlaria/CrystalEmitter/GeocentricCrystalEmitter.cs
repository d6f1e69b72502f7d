/*
 * While the left mouse button is held, the emitter creates one crystal per frame as its child,
 * picked from two prefabs and aimed at the mouse point. Releasing the button calls Explode on
 * ExploderObj if one is set. Each GeoCrystal starts at zero scale, grows toward a random cap, and
 * destroys itself once ParticleLife seconds have passed since its Start.
 */
using UnityEngine;

using System;

namespace Ixlaria.CrystalEmitter
{
    public class GeoCrystal : MonoBehaviour 
    {
        private const float GROWTH_RANGE_MIN = 0.05f;
        private const float GROWTH_RANGE_MAX = 0.5f;
    
        public ExploderObject Exploder;
        
        private Vectrosity.VectorLine m_line;
        
        private float m_GrowthSpeed = 0.01f;
        private float m_GrowthTop;
        private Mesh m_Mesh;
        private float m_ParticleLife;
        private float m_BirthTime;
        private Transform m_Transform;
        
        void Start() {
            m_GrowthTop = UnityEngine.Random.Range(GROWTH_RANGE_MIN, GROWTH_RANGE_MAX);
            
            m_Transform = transform;
            m_Transform.localScale = Vector3.zero;
            
            m_BirthTime = Time.time;
            
            this.gameObject.tag = "Exploder";
        }
        
        void Update() {
            if (m_Transform.localScale.x < m_GrowthTop) {
                // Each frame closes a random 1 to 40 percent of the gap to the cap, so the scale
                // nears the cap without passing it: with a cap of 0.4, the first step from 0 is
                // 0.004 to 0.16.
                float tempGrow = (m_GrowthTop - m_Transform.localScale.x) * UnityEngine.Random.Range(0.01f, 0.4f);
                m_Transform.localScale += new Vector3(tempGrow, tempGrow, tempGrow);
            }
            
            // ParticleLife is 0 unless set, and in that case the crystal is destroyed on its first
            // Update.
            if (m_BirthTime + m_ParticleLife <= Time.time) {
                this.Kill();
            }
        }
        
        public void Kill() {
            Destroy(this.gameObject);
        }
        
        public float ParticleLife {
            get {
                return m_ParticleLife;
            }
            set {
                m_ParticleLife = value;
            }
        }
    }


public class GeocentricCrystalEmitter : MonoBehaviour
{
    void Start()
	{
	}
	
	public float EmitTime = 0.1f;
	
	public bool On = false;
	public GeoCrystal Crystal1Prefab;
	public GeoCrystal Crystal2Prefab;
	public float ParticleLife = 5;
	public int EmitAmount = 5;
	public ExploderObject ExploderObj;
	
	private float m_LastEmitTime;
	
	
	/// <summary>
	/// World point under the cursor, 10 units in front of the main camera.
	/// </summary>
	public Vector3 MousePosition
	{
		get
		{
			Vector3 inputPos = Input.mousePosition;
			inputPos.z = 10;
			return Camera.main.ScreenToWorldPoint(inputPos);
		}
	}
	
	void Update()
	{
		if (Input.GetMouseButtonDown(0)) {
			On = true;
		}
		
		if (Input.GetMouseButtonUp(0)) {
			On = false;
			EndEmit();
		}
		
		if (On)
			Emit();
	}
	
	private void Emit()
	{
        CreateGeoCrystal();
    }
	
	void EndEmit() 
	{
		if (ExploderObj) {
			ExploderObj.Explode();
		}
	}
	
	void OnDrawGizmos() 
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(Vector3.zero, MousePosition);
	}
    
    GeoCrystal CreateGeoCrystal()
    {
        GeoCrystal myParticle;
        
        // About 80 percent of crystals use Crystal1Prefab.
        if (UnityEngine.Random.value > 0.2) {
        	myParticle= Instantiate(Crystal1Prefab, Vector3.zero, new Quaternion(0, 0, 0, 0)) as GeoCrystal;
        } else {
        	myParticle= Instantiate(Crystal2Prefab, Vector3.zero, new Quaternion(0, 0, 0, 0)) as GeoCrystal;
        }
        
		myParticle.transform.parent = this.transform;
		myParticle.ParticleLife = this.ParticleLife;
		
		Vector3 myPosition = this.MousePosition;
		myPosition.z = Camera.main.transform.position.z;
		
		myParticle.transform.LookAt(myPosition);
		// LookAt points the local z axis at the target, and this 90 degree turn about x makes
		// local y point there instead. The integer Range on the next line then tilts the crystal
		// by -50 to 49 degrees on x and y.
		myParticle.transform.Rotate(new Vector3(90, 0, 0));
		myParticle.transform.Rotate(new Vector3(UnityEngine.Random.Range(-50, 50),
											UnityEngine.Random.Range(-50, 50), 0));
		
		myParticle.Exploder = this.ExploderObj;
		
		return myParticle;
    }
}
}
