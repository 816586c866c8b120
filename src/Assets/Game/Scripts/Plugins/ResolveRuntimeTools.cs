using Rendania.Model;
using Rendania.Services;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
    public class ResolveRuntimeTools : Services.Serviceable
    {
        public static void ChangeResolve(float amount)
            => ResolveService.ChangeGlobalResolve(amount);

        public static void ChangeResolve(string race, float amount)
            => ResolveService.ChangeRaceResolve(race, amount);

        public static void AddResolveEffect(string name)
        {
            Assert.IsTrue(IsValidEffect(name), $"{name} does not exist in settings!");

            ResolveService.AddGlobalEffect(Settings.GetResolveEffect(name));
        }

        public static void AddRandomResolveEffect(int amount = 1)
        {
            for (int i = 0; i < amount; i++)
            {
                ResolveService.AddGlobalEffect(Settings.resolveEffects.RandomElement());
            }
        }

        public static void RemoveResolveEffect(string name)
        {
            Assert.IsTrue(IsValidEffect(name), $"{name} does not exist in settings!");

            ResolveService.RemoveGlobalEffect(Settings.GetResolveEffect(name));
        }

        public static void AddRaceResolveEffect(string name, string race)
        {
            Assert.IsTrue(IsValidEffect(name), $"{name} does not exist in settings!");

            ResolveService.AddRaceEffect(race, Settings.GetResolveEffect(name));
        }

        public static void RemoveRaceResolveEffect(string name, string race)
        {
            Assert.IsTrue(IsValidEffect(name), $"{name} does not exist in settings!");

            ResolveService.RemoveRaceEffect(race, Settings.GetResolveEffect(name));
        }

        static bool IsValidEffect(string name)
            => System.Array.Find(Settings.resolveEffects, g => g.Name == name) != null;

        public static string ListEffects()
        {
            string effectsList = "Effects:";

            foreach (var effect in Settings.resolveEffects)
            {
                effectsList += $"\n{effect.Name}";
            }

            return effectsList;
        }
    }
}
