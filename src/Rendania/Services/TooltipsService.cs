/*
 * Holds at most one tooltip per concrete runtime type. Register and Unregister key by
 * tooltip.GetType(), while Get looks up typeof(T). Get therefore finds only a tooltip whose
 * concrete type is exactly T, and returns default otherwise. The duplicate check runs only under
 * DebugModes.Assertions, but Dictionary.Add throws on a duplicate type anyway.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services
{
    public class TooltipsService : GameService, ITooltipsService
    {
        private Dictionary<Type, object> tooltips = new Dictionary<Type, object>();

        public void Register<T>(T tooltip)
        {
            if (DebugModes.Assertions)
                Assert.IsFalse(Contains(tooltip), $"Already contains {tooltip.GetType().Name}");

            tooltips.Add(tooltip.GetType(), tooltip);
        }

        public void Unregister<T>(T tooltip)
        {
            if (DebugModes.Assertions)
                Assert.IsTrue(Contains(tooltip), $"Does not contain {tooltip.GetType().Name}");
            tooltips.Remove(tooltip.GetType());
        }

        public T Get<T>() => tooltips.ContainsKey(typeof(T)) ? (T) tooltips[typeof(T)] : default;
        private bool Contains<T>(T tooltip) => tooltips.ContainsKey(tooltip.GetType());
    }
}
