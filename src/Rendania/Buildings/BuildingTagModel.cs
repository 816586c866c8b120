/*
 * Asset data for a building tag: its icon, tooltip, whether it is shown, and a worker slot
 * animation name.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
    [CreateAssetMenu(menuName = "Building/Tag")]
    public class BuildingTagModel : SO
    {
        public Sprite icon;
        public LocaText tooltip;
        public bool visible = true;
        public string workerSlotAnim;
    }
}
