using System;
using System.Linq;
using Pathfinding;
using Rendania.Buildings.UI;
using Rendania.Characters;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.AI;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene's objects of villagers: professions, needs, housing, resolve and newcomers.
        static readonly (string path, Type[] components)[] GameVillagers =
        {
            O("GameController/Villagers", typeof(VillagerPrefabsLayout)),
            O("GameController/hud/Resolve", typeof(ResolvePopupButton)),
            O("GameController/hud/Newcomers", typeof(NewcomersPopupButton)),
            O("GameController/hud/Consumption", typeof(ConsumptionPopupButton)),
            O("Popups/Resolve", typeof(ResolvePopup), typeof(ResolvePopupLayout)),
            O("Popups/Newcomers", typeof(NewcomersPopup)),
            O("Popups/Consumption", typeof(ConsumptionPopup)),
            O("GameController/hud/Panels/House", typeof(HousePanel), typeof(BuildingPanelLayout)),
            O("GameController/hud/Panels/Institution", typeof(InstitutionPanel), typeof(BuildingPanelLayout)),
            O("Tooltips/RaceNeed", typeof(RaceNeedTooltip)),
        };

        /// <summary>
        /// The villagers have no templates held hidden.
        /// </summary>
        static readonly string[] GameVillagersInactive = new string[0];

        /// The races' villager prefabs as the editor saved them: the villager's navigation agent and path seeker sit on
        /// the villager's own object (they move it), not on objects of their own.
        sealed class VillagerPrefabsLayout : MonoBehaviour
        {
            void EditorSetUp()
            {
                // Distinct means a prefab used as both male and female, or by several races, is
                // handled once.
                foreach (var actor in MB.Settings.Races.SelectMany(r => new Actor[] { r.malePrefab, r.femalePrefab }).Distinct())
                {
                    // An agent on another object causes that whole object to be destroyed. A new
                    // NavMeshAgent is added to the villager with default settings, because the old
                    // agent's values are not copied.
                    if (actor.navAgent.gameObject != actor.gameObject)
                    {
                        DestroyImmediate(actor.navAgent.gameObject);
                        actor.navAgent = actor.gameObject.AddComponent<NavMeshAgent>();
                    }
                    // The seeker is handled the same way as the agent: its object is destroyed and
                    // a new default Seeker is added to the villager.
                    if (actor.seeker.gameObject != actor.gameObject)
                    {
                        DestroyImmediate(actor.seeker.gameObject);
                        actor.seeker = actor.gameObject.AddComponent<Seeker>();
                    }
                }
            }
        }

        /// A race's slot in the resolve popup shows its positive other effects in one slot, its negative ones in another.
        sealed class ResolvePopupLayout : MonoBehaviour
        {
            void EditorSetUp()
            {
                // Includes inactive slots. Only the positive effects slot is set to positive, and
                // the negative one keeps its saved value.
                foreach (var slot in GetComponentsInChildren<RaceResolveSlot>(true))
                    SetField(Field<RaceOtherEffectsSlot>(slot, "positiveEffects"), "positiveCategory", true);
            }
        }
    }
}
