/*
 * Shows a good's amount as a count of active meshes, capped at the number of meshes. With five
 * meshes, amount 3 enables the first three and hands index 3 to HideRest.
 */
using Rendania.Services;
using UnityEngine;

namespace Rendania.Buildings
{
    public class GoodsPile : GameMB
    {
        [SerializeField]
        private MeshRenderer[] meshes;

        public int MaxAmount => meshes.Length;

        public void Show(int amount)
        {
            int index = 0;
            for (; index < amount && index < meshes.Length; index++)
            {
                meshes[index].SetActive(true);
            }
            this.HideRest(meshes, index);
        }

        private void EditorSetUp()
        {
            this.EnsureArray(meshes, out meshes);
        }
    }
}
