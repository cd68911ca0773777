/*
 * Jitters the object's local position by a random offset each frame; the size of the offset is set
 * by Shake and then eases toward zero.
 */
using UnityEngine;

namespace VelnoLia.TunnelRush
{
    public class CameraShake : MonoBehaviour
    {
        float shakeAmount = 0;
        float shakeDecay = 2;
        // Update is called once per frame
        void Update()
        {
            // With zero delta time, such as when paused, the shake neither moves nor decays.
            if (Time.deltaTime > 0)
            {
                transform.localPosition = Random.insideUnitSphere * shakeAmount;

                shakeAmount = Mathf.Lerp(shakeAmount, 0, shakeDecay * Time.deltaTime);
            }
        }

        public void Shake(float amount)
        {
            shakeAmount = amount;
        }
    }
}
