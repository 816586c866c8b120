/*
 * Keeps a grid of HUD buttons compacted by moving active buttons to the front whenever any
 * button's active flag changes. Start snapshots each button's ActiveSelf and sets the slot count
 * once from the screen's aspect ratio. Update polls every frame against that snapshot and rebuilds
 * only when something flipped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class ControlHUD : GameMB
    {
        [Header("Settings")]
        [SerializeField]
        int maxRegularSlots = 7;
        [SerializeField]
        int maxNarrowSlots = 6;
        [SerializeField]
        List<SimpleLayoutsElement> buttons = default;
        [SerializeField]
        GridLayout layout = default;

        Dictionary<SimpleLayoutsElement, bool> cache;

        void Start()
        {
            CacheButtons();
            AdjustToScreen();
        }

        void CacheButtons()
        {
            // Update indexes this by every listed button, so it must be filled before the first
            // Update. Duplicate entries in the list would make ToDictionary throw.
            cache = buttons.ToDictionary(b => b, b => b.ActiveSelf);
        }

        void Update()
        {
            bool shouldRebuild = false;
            foreach (var button in buttons)
            {
                if (button.ActiveSelf != cache[button])
                {
                    cache[button] = button.ActiveSelf;
                    shouldRebuild = true;
                }
            }

            if (shouldRebuild)
            {
                // OrderByDescending is stable, so active buttons come first in their list order,
                // followed by inactive ones.
                layout.Rebuild(buttons.OrderByDescending(b => b.ActiveSelf));
            }
        }

        void AdjustToScreen()
        {
            layout.SetAmount(IsNarrowScreen() ? maxNarrowSlots : maxRegularSlots);
        }

        /// <summary>
        /// For example, 1920x1080 gives about 1.78, which counts as regular, while 4:3 gives about
        /// 1.33, which counts as narrow.
        /// </summary>
        bool IsNarrowScreen() => (float)Screen.width / Screen.height < 1.6842105f;

        void EditorSetUp()
        {
            this.EnsureArray(buttons, out buttons);
        }
    }
}
