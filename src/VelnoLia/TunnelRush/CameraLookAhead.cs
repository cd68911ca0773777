/*
 * Each frame, aims the camera at a point ahead on the level's path and rolls it so its up vector
 * points along the line to the world origin.
 */
using UnityEngine;

namespace VelnoLia.TunnelRush
{
    public class CameraLookAhead : MonoBehaviour
    {
        [Tooltip("Distance ahead to focus on")]
        public float lookatDist = 20;

        bool insideTunnel = true;
        public bool InsideTunnel
        {
            get
            {
                return insideTunnel;
            }
            set
            {
                insideTunnel = value;
            }
        }



        void Update()
        {
            Vector3 pos = transform.position + lookatDist * Vector3.forward;
            // Shifts the target by the level's offset at the target's depth, minus the camera's
            // own offset.
            pos = pos + GameManager.LevelManager.CalcOffset(pos.z) - GameManager.LevelManager.CameraOffset;
            Vector3 dir = transform.position.normalized;
            // Inside the tunnel, up points toward the world origin; for example, a camera at
            // (0,-5,0) gets up (0,1,0).
            if (insideTunnel) dir = -dir;
            transform.LookAt(pos, dir);
        }
    }
}
