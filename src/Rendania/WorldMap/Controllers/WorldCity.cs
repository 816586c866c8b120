/*
 * Colours a city's hex with the material of the biome of the field it stands on.
 */
using UnityEngine;

namespace Rendania.WorldMap.Controllers
{
    public class WorldCity : WorldMB
    {
        [SerializeField] private MeshRenderer hexRenderer;

        public void SetUp(WorldField field)
        {
            hexRenderer.sharedMaterial = field.Biome.material;
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(hexRenderer, out hexRenderer, "Hex");
        }
    }
}
