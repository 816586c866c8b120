/*
 * Toggles the structure's active state. ShowLevel hides it at level 0 and below and shows it above
 * that, while ShowUpgrade always shows it regardless of newLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using Rendania.Services;
using Rendania.Model;

namespace Rendania.WorldMap
{
    public class CapitalStructureView : WorldMB
    {
        public void ShowLevel(int level)
        {
            SetActive(level > 0);
        }

        public void ShowUpgrade(int newLevel)
        {
            SetActive(true);
        }

        public void Highlight(bool isOn)
        {
            
        }

        private void EditorSetUp()
        {
        }
    }

}
