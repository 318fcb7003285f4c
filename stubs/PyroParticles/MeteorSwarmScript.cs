// Stand-in for the PyroParticles effects package: the meteor swarm keeps where it comes from and
// draws nothing.
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    public class MeteorSwarmScript : MonoBehaviour
    {
        public Transform Source;
    }
}
