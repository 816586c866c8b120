/*
 * Editor-side helper that rebuilds the modifier list of every ascension difficulty from a
 * per-level table kept in this asset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Ascension")]
    public class AscensionConfig : SO
    {
        [Header("Effects Helper")]
        [SerializeField] AscensionEffect[] modifiers;
        
        /// <summary>
        /// Each ascension difficulty receives the modifiers of all levels up to and including its
        /// ascensionIndex, so levels stack: index 2 gets entries 0, 1 and 2 concatenated in that
        /// order. Difficulties without isAscension are left untouched.
        /// </summary>
        void SetModifiers()
        {
            foreach (DifficultyModel difficulty in Settings.LoadEditorSettings(true).difficulties)
            {
                if (difficulty.isAscension)
                {
                    List<AscensionModifierModel> mods = new();

                    for (int i = 0; i <= difficulty.ascensionIndex; i++)
                    {
                        mods.AddRange(modifiers[i].modifiers);
                    }

                    difficulty.modifiers = mods.ToArray();

                    // Marks the changed difficulty dirty so the editor persists the new array.
                    difficulty.SetAsDirty();
                }
            }
        }

        class AscensionEffect
        {
            public AscensionModifierModel[] modifiers;
        }
    }
}
