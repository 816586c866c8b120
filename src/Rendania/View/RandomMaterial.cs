using System;
using Rendania.Services;
using UnityEngine;

namespace Rendania.View
{
    public class RandomMaterial : MonoBehaviour
    {
        static readonly Random rng = new Random();

        [SerializeField] Material[] materials;
        [SerializeField] MeshRenderer mesh;

        void Awake()
        {
            mesh.material = materials.RandomElement(rng);
        }
    }
}
