/*
 * On Awake, gives the mesh one material picked at random from the list, using a Random instance
 * shared by all instances of the component.
 */
using System;
using Rendania.Services;
using UnityEngine;

namespace Rendania.View
{
    public class RandomMaterial : MonoBehaviour
    {
        static readonly System.Random rng = new System.Random();

        [SerializeField] Material[] materials;
        [SerializeField] MeshRenderer mesh;

        void Awake()
        {
            mesh.material = materials.RandomElement(rng);
        }
    }
}
