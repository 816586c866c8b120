using System;
using System.Linq;
using Pathfinding;
using Rendania.Characters;
using UnityEngine;
using UnityEngine.AI;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene's objects of villagers: professions, needs, housing, resolve and newcomers (issue 14).
        static readonly (string path, Type[] components)[] GameVillagers =
        {
            O("GameController/Villagers", typeof(VillagerPrefabsLayout)),
        };

        static readonly string[] GameVillagersInactive = new string[0];

        /// The races' villager prefabs as the editor saved them: the villager's navigation agent and path seeker sit on
        /// the villager's own object (they move it), not on objects of their own.
        sealed class VillagerPrefabsLayout : MonoBehaviour
        {
            void EditorSetUp()
            {
                foreach (var actor in MB.Settings.Races.SelectMany(r => new Actor[] { r.malePrefab, r.femalePrefab }).Distinct())
                {
                    if (actor.navAgent.gameObject != actor.gameObject)
                    {
                        DestroyImmediate(actor.navAgent.gameObject);
                        actor.navAgent = actor.gameObject.AddComponent<NavMeshAgent>();
                    }
                    if (actor.seeker.gameObject != actor.gameObject)
                    {
                        DestroyImmediate(actor.seeker.gameObject);
                        actor.seeker = actor.gameObject.AddComponent<Seeker>();
                    }
                }
            }
        }
    }
}
