using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ParticleSystemMultiplier : MonoBehaviour
    {
        // a simple script to scale the size, speed and lifetime of a particle system

        public float multiplier = 1f;

          private void Start()
        {
            var systems = GetComponentsInChildren<ParticleSystem>();
            foreach (var system in systems)
            {
                // Size and speed scale fully by the multiplier, lifetime by half the change:
                // multiplier 3 gives lifetime times 2.
                system.startSize *= multiplier;
                system.startSpeed *= multiplier;
                system.startLifetime *= Mathf.Lerp(multiplier, 1, 0.5f);
                // Clear then Play restarts the system so the new start values take effect at once.
                system.Clear();
                system.Play();
            }
        }
    }
}
