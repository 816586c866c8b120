/*
 * Fills a list of BuildingWorkerSlot objects, one per workplace of a production building, and
 * hides the ones left over. SetUp stores the building, and Unity's per-frame Update then refreshes
 * every slot with its workplace and current villager. All slots share one RacesMenu.
 */
using System.Collections.Generic;
using Rendania.Characters.Villagers;
using Rendania.Model.Orders;
using Rendania.Orders;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

namespace Rendania.Buildings.UI
{
    public class BuildingWorkersPanel : GameMB
    {
        [SerializeField] private List<BuildingWorkerSlot> slots;
        [SerializeField] private RacesMenu menu;

        private ProductionBuilding building;

        public void SetUp(ProductionBuilding building)
        {
            this.building = building;
            Update();
        }

        private void Update()
        {
            UpdatSlots();
        }

        private void UpdatSlots()
        {
            var index = 0;
            // index advances together with i, so slot n always gets workplace n and worker n;
            // HideRest is handed the number of slots used.
            for (var i = 0; i < building.Workplaces.Length; i++)
                this.GetOrCreate(slots, index).SetUp(building, building.Workplaces[index], GetWorkerAt(index++), menu);

            this.HideRest(slots, index);
        }

        private Villager GetWorkerAt(int index)
        {
            // A worker id of 0 marks an empty workplace and yields null, which the slot shows as
            // an empty place.
            if (building.Workers[index] == 0)
            {
                return null;
            }

            return VillagersService.GetVillager(building.Workers[index]);
        }

        public void Show()
        {
            // A building with no workplaces keeps the panel hidden.
            SetActive(building.Workplaces.Length > 0);
        }

        public void Hide()
        {
            // Closing the panel also closes any open race menu.
            menu.Hide();
            SetActive(false);
        }

        public bool Initilized()
        {
            return building != null;
        }

        #region Editor

        protected virtual void EditorSetUp()
        {
            EnsureArray(slots, out slots);
            this.EnsureComponent(menu, out menu, "RacesMenu");
            menu.SetActive(false);
        }

        #endregion
    }
}
