/*
 * Deactivates its game object once the controller is ready if the current biome is the first or
 * second tutorial and the matching inspector flag is set; this code never turns it back on.
 */
using UnityEngine;

namespace Rendania.Tutorial.Views
{
    public class HideForTutorial : GameMB
    {
        #region construction

        [SerializeField] bool hideInFirstTutorial = true;
        [SerializeField] bool hideInSecondTutorial = false;

        #endregion

        #region life cycle

        void Start() { CallWhenControllerReady(Refresh); }

        #endregion

        void Refresh()
        {
            if (hideInFirstTutorial && TutorialService.IsFirstTutorial(Biome))
                SetActive(active: false);

            if (hideInSecondTutorial && TutorialService.IsSecondTutorial(Biome))
                SetActive(active: false);
        }
    }
}
