/*
 * Each left click adds a VirtualEmitter at the mouse point. Every frame, each active emitter has
 * CheckTime called, is moved to the mouse point and spawns copies of MeshContainer as children of
 * this object. Each copy's RandomMeshParticle builds a random triangle in Start, pushes its
 * Rigidbody with random force and torque, and destroys itself after ParticleLife seconds,
 * releasing its mesh when destroyed.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

namespace Ixlaria.RandomMeshEmitter {
public class Emitter : MonoBehaviour
{
    void Start()
    {
        // The list is created here; Unity runs Start before this object's first Update, which
        // reads the list.
        m_VirtualEmitterList = new List<VirtualEmitter>();
    }
    
    public Material MeshMaterial;
    public Camera MainCamera;
    public GameObject MeshContainer;
    
    public bool On = true;
    
    public int MaxMeshCount = 1500;
    public float EmmissionAmount = 1;
    public float TotalLife = 1;
    public float ParticleLife = 1;
    
    private int m_MeshCount = 0;
    
    private List<VirtualEmitter> m_VirtualEmitterList;
    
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
        if (Input.GetMouseButtonDown(0))
            Add(MousePosition);
    
        // The child cap is checked once per frame before spawning, so one frame can overshoot it:
        // 1499 children and two emitters each spawning one give 1501.
        if (m_VirtualEmitterList.Count > 0 && On && transform.childCount < MaxMeshCount)
        {
            foreach (VirtualEmitter e in m_VirtualEmitterList) 
            {
                if (e.Active)
                {
                    e.CheckTime();
                    e.Position = MousePosition;
                    
                    // EmmissionAmount is a float, so the count rounds up: 1 spawns one copy and
                    // 1.5 spawns two.
                    for (int i = 0; i < e.EmmissionAmount; i++)
                    {
                        GameObject particle = CreateRandomMeshParticle(e.Position, e.ParticleLife);
                        particle.transform.parent = transform;
                    }
                }
            }
        }
    }
    
    public void ShowHorns(Vector3 position)
    {
    }
    
    public VirtualEmitter Add(Vector3 position)
    {
        VirtualEmitter v = new VirtualEmitter(position);
        // An emitter added while On is false starts inactive.
        v.Active = On;
        v.Life = TotalLife;
        v.ParticleLife = ParticleLife;
        v.EmmissionAmount = EmmissionAmount;
        m_VirtualEmitterList.Add(v);
        
        return v;
    }
    
    private GameObject CreateRandomMeshParticle(Vector3 position, float particleLife)
    {
        GameObject meshObject = Instantiate(MeshContainer) as GameObject;
        // With no parent yet, localPosition is the world position, and setting the parent in
        // Update keeps that position.
        meshObject.transform.localPosition = position;
        
        // MeshContainer needs a RandomMeshParticle, and that component's Start needs a MeshFilter,
        // MeshRenderer and Rigidbody on the same object.
        RandomMeshParticle particle = meshObject.GetComponent<RandomMeshParticle>();
        particle.ParticleLife = particleLife;
        particle.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        
        // Without MeshMaterial the particle keeps the material set on the prefab.
        if (MeshMaterial != null)
		  particle.MeshMaterial = MeshMaterial;
        
        return meshObject;
    }
}


public class RandomMeshParticle : MonoBehaviour
{   
    private Vector3[] m_newVertices;
    private Vector3[] m_normals;
    private Vector2[] m_newUV;
    private int[] m_newTriangles;

    private float m_startTime;
    private Vector3 m_direction;
    private Vector3 m_rotation;

    public Material MeshMaterial;
    private Rigidbody m_body;
    
    private float m_rotationVariance = 2f;
    private float m_directionVariance = 0.03f;
    public float ParticleLife = 0.5f;
    
    void Start() 
    {
        m_newVertices = new Vector3[3];
        m_newVertices[0] = new Vector3(0, 0, 0);
        // Vertex 1 falls up to 0.5 right and down, and vertex 2 up to 0.5 left and down, from
        // vertex 0 at the origin.
        m_newVertices[1] = new Vector3(0.5f * UnityEngine.Random.value, -0.5f * UnityEngine.Random.value, 0);
        m_newVertices[2] = new Vector3(-0.5f * UnityEngine.Random.value, -0.5f * UnityEngine.Random.value, 0);

        m_normals = new Vector3[3];
        m_normals[0] = Vector3.forward;
        m_normals[1] = Vector3.forward;
        m_normals[2] = Vector3.forward;

        m_newUV = new Vector2[3];
        m_newUV[0] = new Vector2(0, 0);
        m_newUV[1] = new Vector2(1, 1);
        m_newUV[2] = new Vector2(-1, 1);
        
        m_newTriangles = new int[3];
        m_newTriangles[0] = 0;
        m_newTriangles[1] = 1;
        m_newTriangles[2] = 2;

        Mesh gameObjectMesh = new Mesh();
        gameObjectMesh.name = "meshyJoes";
        gameObjectMesh.vertices = m_newVertices;
        gameObjectMesh.normals = m_normals;
        gameObjectMesh.uv = m_newUV;
        gameObjectMesh.triangles = m_newTriangles;
        
        this.gameObject.GetComponent<MeshFilter>().mesh = gameObjectMesh;
        this.gameObject.GetComponent<MeshRenderer>().material = MeshMaterial;
        
        m_startTime = Time.fixedTime;
        
        // Force per axis reaches up to 0.03 times 2000, which is 60; torque reaches up to 2 times
        // 5000, which is 10000.
        m_direction = new Vector3(
            UnityEngine.Random.Range(-m_directionVariance, m_directionVariance),
            UnityEngine.Random.Range(-m_directionVariance, m_directionVariance),
            UnityEngine.Random.Range(-m_directionVariance, m_directionVariance));
        m_rotation = new Vector3(
            UnityEngine.Random.Range(-m_rotationVariance, m_rotationVariance),
            UnityEngine.Random.Range(-m_rotationVariance, m_rotationVariance),
            UnityEngine.Random.Range(-m_rotationVariance, m_rotationVariance)
        );

        m_body = this.GetComponent<Rigidbody>();
        m_body.useGravity = true;
        m_body.AddForce(m_direction * 2000);
        m_body.AddTorque(m_rotation * 5000);
    }

    void Update()
    {
        // Mass grows by 1 each rendered frame, so the body gets heavier the longer it lives.
        m_body.mass++;
        
        // Age is measured with fixedTime, the same clock used for m_startTime.
        if (Time.fixedTime - m_startTime > ParticleLife)
            Destroy(this.gameObject);
    }

    void OnDestroy()
    {
        // Destroying the GameObject does not free a Mesh created in code, so it is destroyed here;
        // assigning .mesh in Start made it the sharedMesh.
        Destroy(this.gameObject.GetComponent<MeshFilter>().sharedMesh);
    }
}
}
