using UnityEngine;

namespace Rendania.Controller.Buildings
{
    // An effect shown over a building of the matching size; its particles play as soon as it is spawned.
    public class BuildingSizeEffect : MonoBehaviour
    {
        [SerializeField] private ParticleSystem[] particles;

        private void Start()
        {
            foreach (var particle in particles)
                particle.Play();
        }
    }
}
