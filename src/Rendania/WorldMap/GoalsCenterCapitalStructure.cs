/*
 * A capital structure whose click publishes true on the goals popup request stream.
 */
using UnityEngine.EventSystems;

namespace Rendania.WorldMap
{
    public class GoalsCenterCapitalStructure : CapitalStructure, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            MB.BlackboardService.GoalsPopupRequested.OnNext(true);
        }
    }
}
