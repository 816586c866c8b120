/*
 * Opens the roadmap by publishing on the RoadmapPopupRequested stream. RoadmapPopup subscribes to
 * that stream and shows itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Rendania.View.Menu
{
    public class RoadmapButton : MB
    {
        [SerializeField] private Button button;

        void Start()
        {
            button.AddCallback(ShowPopup);
        }

        void ShowPopup()
        {
            BlackboardService.RoadmapPopupRequested.OnNext(Unit.Default);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
        }
    }
}
