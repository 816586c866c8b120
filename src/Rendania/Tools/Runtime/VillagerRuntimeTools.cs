/*
 * Console commands that list, spawn, send away and kill villagers. Names and counts are checked
 * with assertions before the villager and resolve services are called. Killing by id looks up each
 * id and logs any it cannot find.
 */
using Rendania.Characters.Villagers;
using Rendania.Services;
using QFSW.QC;
using System;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
    public class VillagerRuntimeTools : Services.Serviceable
    {
        [Command("villager.list", "Lists all villagers.")]
        public static string ListVillagers()
        {
            var listText = "Population:";

            foreach (var villager in VillagersService.Villagers.Values)
            {
                // Each line is the villager's ToString output.
                listText += $"\n{villager}";
            }

            return listText;
        }

        [Command("villager.spawn", "Spawns the given number of villagers of the given race.")]
        public static void Spawn(string race, int amount = 1)
        {
            Assert.IsTrue(IsValidRace(race), $"{race} does not exist in settings!");
            // A count of zero or less is rejected here; removing villagers goes through the kill
            // commands instead.
            Assert.IsTrue(amount > 0, "For removing villagers use villager.kill or villager.killByIds!");

            for (int i = 0; i < amount; i++)
            {
                VillagersService.SpawnNewVillager(Settings.GetRace(race));
            }
        }

        [Command("villager.force-leave", "Makes the given number of villagers of the given race leave.")]
        public static void ForceToLeave(string race, int amount = 1)
        {
            Assert.IsTrue(IsValidRace(race), $"{race} does not exist in settings!");
            // The race must have at least amount members; each pass of the loop asks the resolve
            // service for one villager to leave.
            Assert.IsTrue(VillagersService.GetRaceAmount(race) >= amount,
                          $"There are only {VillagersService.GetRaceAmount(race)} specimen!");

            for (int i = 0; i < amount; i++)
            {
                ResolveService.Leave(race);
            }
        }

        [Command("villager.kill", "Kills the given number of villagers.")]
        public static void KillVillagers(int amount = 1)
        {
            Assert.IsTrue(VillagersService.VillagerCount >= amount,
                          $"There are only {VillagersService.VillagerCount} villagers!");
            Assert.IsTrue(amount > 0, "For adding villagers use villager.spawn!");

            // The service chooses which villagers die; the reason string "Command" goes with each
            // loss.
            VillagersService.KillVillagers(amount, VillagerLossType.Death, "Command");
        }

        [Command("villager.killbyids", "Kills the villagers with the given ids.")]
        public static void KillVillagersByIds(params int[] ids)
        {
            // An unknown id is logged and skipped, so the remaining ids are still processed.
            foreach (var id in ids)
            {
                KillVillagerById(id);
            }
        }

        [Command("villager.kill-profession", "Kills the given number of villagers of the given profession.")]
        public static void KillVillagersByProfession(string profession, int amount = 1)
        {
            Assert.IsTrue(IsValidProfession(profession), $"{profession} does not exist in settings");
            Assert.IsTrue(VillagersService.GetProfessionCount(profession) >= amount,
                          $"There are only {VillagersService.GetProfessionCount(profession)} {profession}");

            // Counting down from amount-1 to 0 reaches the first amount entries of the
            // profession's list; because the index descends, removing entry i would leave entries
            // 0 to i-1 where they are.
            for (int i = amount - 1; i >= 0; i--)
            {
                VillagersService.Professions[profession][i].Die(VillagerLossType.Death, "Command");
            }
        }

        [Command("villager.fill-races", "Spawns one villager of every race not yet revealed.")]
        public static void FillAllRaces()
        {
            foreach (var race in RacesService.Races)
            {
                // Revealed races are skipped; one villager is spawned for each race that is not
                // yet revealed.
                if (!RacesService.IsRevealed(race))
                {
                    VillagersService.SpawnNewVillager(race);
                }
            }
        }

        static void KillVillagerById(int id)
        {
            if (!VillagersService.Villagers.TryGetValue(id, out var villager))
            {
                Debug.LogError($"Can't find villager {id}");
                return;
            }
            VillagersService.Villagers[id].Die(VillagerLossType.Death, "Command");
        }

        /// <summary>
        /// Races are checked against RacesService, while IsValidProfession checks the settings'
        /// profession array; both need an exact Name match.
        /// </summary>
        static bool IsValidRace(string raceName)
            => Array.Exists(RacesService.Races, g => g.Name == raceName);

        static bool IsValidProfession(string profession)
            => Array.Exists(Settings.Professions, p => p.Name == profession);
    }
}
