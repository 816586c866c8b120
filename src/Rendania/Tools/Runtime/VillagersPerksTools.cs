/*
 * Console commands that list villager perks and give a perk, named or random, to a chosen or
 * random villager. Every grant goes through Apply, which records the perk's name in the villager's
 * state before the model acts on the villager.
 */
using Rendania.Characters.Villagers;
using Rendania.Services;
using QFSW.QC;
using UnityEngine;
using UnityEngine.Assertions;
using Random = System.Random;

namespace Rendania.Tools.Runtime
{
    public class VillagersPerksTools : Services.Serviceable
    {
        [Command("perks.list", "Lists the names of all villager perks.")]
        public static string ListRewards()
        {
            // Builds a header followed by one perk name per line.
            string rewardsList = "Villagers Perks:";

            foreach (var villagersPerk in Settings.villagersPerks)
            {
                rewardsList += $"\n{villagersPerk.Name}";
            }

            return rewardsList;
        }

        [Command("perks.add-random-villager", "Gives the villager perk with the given name to a random villager.")]
        public static void AddPerkToRandomVillager(string name)
        {
            Assert.IsTrue(IsValidModel(name), $"{name} does not exist in settings!");
            // Checked after the name, so an unknown perk is reported first even when no villager
            // is alive.
            Assert.IsTrue(VillagersService.VillagerCount > 0, "No villager is alive!");

            var model = Settings.GetVillagerPerk(name);
            var villager = VillagersService.Villagers.Values.RandomElement();

            Apply(model, villager);
        }

        [Command("perks.add-villager", "Gives the villager perk with the given name to the villager with the given id.")]
        public static void AddPerkToVillagerById(string name, int villagerId)
        {
            Assert.IsTrue(IsValidModel(name), $"{name} does not exist in settings!");
            Assert.IsTrue(VillagersService.VillagerCount > 0, "No villager is alive!");
            // The id must be a key in the villagers dictionary before GetVillager is called.
            Assert.IsTrue(VillagersService.Villagers.ContainsKey(villagerId), $"No villager with id: {villagerId}");

            var model = Settings.GetVillagerPerk(name);
            var villager = VillagersService.GetVillager(villagerId);

            Apply(model, villager);
        }

        [Command("perks.add-random", "Gives a random villager perk to a random villager.")]
        public static void AddRandomPerkToRandomVillager()
        {
            Assert.IsTrue(VillagersService.VillagerCount > 0, "No villager is alive!");

            // The perk and the villager are drawn independently of each other.
            var model = Settings.villagersPerks.RandomElement();
            var villager = VillagersService.Villagers.Values.RandomElement();

            Apply(model, villager);
        }

        static void Apply(VillagerPerkModel model, Villager villager)
        {
            // The name is stored in otherPerks first, and only then does the model act on the
            // villager.
            villager.state.perks.otherPerks.Add(model.Name);
            model.Apply(villager);
        }

        /// <summary>
        /// Exact Name match against the settings' perk array.
        /// </summary>
        static bool IsValidModel(string name)
            => System.Array.Find(Settings.villagersPerks, g => g.Name == name) != null;
    }
}
