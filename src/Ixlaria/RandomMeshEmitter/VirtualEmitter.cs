/*
 * A timed emitter point. Setting Active to true records the current time, and CheckTime turns the
 * emitter off once Life seconds have passed since then. Position, ParticleLife and EmmissionAmount
 * are only stored here for callers to read.
 */
using UnityEngine;

namespace Ixlaria.RandomMeshEmitter
{
    public class VirtualEmitter
    {
        Vector3 m_Position;
        bool m_Active;
        float m_Life = 1f;
        float m_ParticleLife = 1f;
        float m_EmmissionAmount = 1f;

        float m_StartTime;

        public Vector3 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        public bool Active
        {
            get { return m_Active; }
            set
            {
                m_Active = value;
                if (value == true)
                {
                    // Setting Active to true again restarts the clock, while setting it to false
                    // keeps the old start time.
                    m_StartTime = Time.time;
                }
            }
        }

        public float Life
        {
            get { return m_Life; }
            set { m_Life = value; }
        }

        public float ParticleLife
        {
            get { return m_ParticleLife; }
            set { m_ParticleLife = value; }
        }

        public float EmmissionAmount
        {
            get { return m_EmmissionAmount; }
            set { m_EmmissionAmount = value; }
        }

        public VirtualEmitter(Vector3 position)
        {
            this.Position = position;
        }

        public void CheckTime()
        {
            // Example: an emitter activated at time 3 with Life 1 becomes inactive on the first
            // check at or after time 4. An emitter that was never activated keeps a start time of
            // 0.
            if (Time.time >= m_StartTime + m_Life)
            {
                Active = false;
            }
        }
    }
}
