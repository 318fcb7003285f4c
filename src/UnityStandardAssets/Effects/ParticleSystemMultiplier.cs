/*
 * Collects every ParticleSystem component on this object and its children once at Start, alongside
 * a public multiplier that defaults to 1.
 */
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ParticleSystemMultiplier : MonoBehaviour
    {
        public float multiplier = 1;

        private void Start()
        {
            var systems = GetComponentsInChildren<ParticleSystem>();
            foreach (var system in systems)
            {
            }
        }
    }
}
