/*
 * Console commands that change resolve, either for all races or for one race, and that add or
 * remove resolve effects looked up by name in the settings. Commands that take an effect name
 * first assert that the name is in the settings' effect array. They then pass the looked-up model
 * to the resolve service.
 */
using Rendania.Model;
using Rendania.Services;
using QFSW.QC;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
    public class ResolveRuntimeTools : Services.Serviceable
    {
        [Command("resolve.change", "Changes the resolve of all races by the given amount.")]
        public static void ChangeResolve(float amount)
            => ResolveService.ChangeGlobalResolve(amount);

        [Command("resolve.change", "Changes the resolve of the given race by the given amount.")]
        public static void ChangeResolve(string race, float amount)
            => ResolveService.ChangeRaceResolve(race, amount);

        [Command("resolve.add-effect", "Adds the resolve effect with the given name to all races.")]
        public static void AddResolveEffect(string name)
        {
            // UnityEngine.Assertions calls compile only when UNITY_ASSERTIONS is defined, so in
            // other builds an unknown name goes straight to GetResolveEffect.
            Assert.IsTrue(IsValidEffect(name), $"{name} does not exist in settings!");

            ResolveService.AddGlobalEffect(Settings.GetResolveEffect(name));
        }

        [Command("resolve.add-random-effect", "Adds the given number of random resolve effects to all races.")]
        public static void AddRandomResolveEffect(int amount = 1)
        {
            // Each pass draws independently, so the same effect can be added more than once; an
            // amount of 0 or less adds nothing.
            for (int i = 0; i < amount; i++)
            {
                ResolveService.AddGlobalEffect(Settings.resolveEffects.RandomElement());
            }
        }

        [Command("resolve.remove-effect", "Removes the resolve effect with the given name from all races.")]
        public static void RemoveResolveEffect(string name)
        {
            Assert.IsTrue(IsValidEffect(name), $"{name} does not exist in settings!");

            ResolveService.RemoveGlobalEffect(Settings.GetResolveEffect(name));
        }

        [Command("resolve.add-race-effect", "Adds the resolve effect with the given name to the given race.")]
        public static void AddRaceResolveEffect(string name, string race)
        {
            Assert.IsTrue(IsValidEffect(name), $"{name} does not exist in settings!");

            ResolveService.AddRaceEffect(race, Settings.GetResolveEffect(name));
        }

        [Command("resolve.remove-race-effect", "Removes the resolve effect with the given name from the given race.")]
        public static void RemoveRaceResolveEffect(string name, string race)
        {
            Assert.IsTrue(IsValidEffect(name), $"{name} does not exist in settings!");

            ResolveService.RemoveRaceEffect(race, Settings.GetResolveEffect(name));
        }

        /// <summary>
        /// Exact, case-sensitive match on Name against the settings array; finding any one match is
        /// enough.
        /// </summary>
        static bool IsValidEffect(string name)
            => System.Array.Find(Settings.resolveEffects, g => g.Name == name) != null;

        [Command("resolve.list-effects", "Lists the names of all resolve effects.")]
        public static string ListEffects()
        {
            // Builds a header followed by one effect name per line, e.g. "Effects:\nA\nB" for two
            // effects named A and B.
            string effectsList = "Effects:";

            foreach (var effect in Settings.resolveEffects)
            {
                effectsList += $"\n{effect.Name}";
            }

            return effectsList;
        }
    }
}
