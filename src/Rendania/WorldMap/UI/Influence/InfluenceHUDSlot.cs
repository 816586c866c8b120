/*
 * Shows one faction's influence. It displays an icon, a ratio bar, a winner marker, the influence
 * count and an optional label, and it has a tooltip trigger that shows the same name text. A state
 * with no faction stands for the player and uses the player icon and name from the influences
 * config.
 */
using Rendania.Model;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI.Influence
{
    public class InfluenceHUDSlot : WorldMB
    {
        [SerializeField] private Image icon;
        [SerializeField] private Slider bar;
        [SerializeField] private GameObject winnerMarker;
        [SerializeField] private TMP_Text counter;
        [SerializeField] private SimpleTooltipRemoteTrigger trigger;
        
        [Header("Optional")]
        [SerializeField] private TMP_Text label;


        /// <summary>
        /// Replaced on each SetUp; the tooltip reads it when the tooltip opens.
        /// </summary>
        private InfluenceState state;


        private void Start()
        {
            StartTrigger();
        }

        private void StartTrigger()
        {
            // Passes a delegate, not a string, so the tooltip text is built from the state current
            // at hover time.
            trigger.SetUp(GetLabelText);
        }


        public void SetUp(InfluenceState state)
        {
            this.state = state;
            SetUpIcon();
            SetUpBar();
            SetUpLabel();
            SetUpWinnerMarker();
            SetUpCounter();
            SetActive(true);
        }

        private void SetUpIcon()
        {
            // No faction means the player's own entry, so the player icon from the influences
            // config is used.
            icon.sprite = state.faction.IsNotNone() ? 
                Settings.GetFaction(state.faction).townIcon : 
                Settings.influencesConfig.playerFactionIcon;
        }

        private void SetUpBar()
        {
            // The service supplies the bar value as a ratio.
            bar.value = InfluencesService.GetInfluencesRatio(state);
        }

        private void SetUpWinnerMarker()
        {
            // Marks the faction that won the previous round.
            winnerMarker.SetActive(state.prevWinner);
        }

        private void SetUpCounter()
        {
            counter.text = InfluencesService.GetInfluenceFor(state).ToString();
        }

        private void SetUpLabel()
        {
            // The label is optional on the prefab; without it, the name appears only in the
            // tooltip.
            if(label == null) return;
            label.SetText(GetLabelText());
        }

        private string GetLabelText()
        {
            return state.faction.IsNotNone() ? 
                Settings.GetFaction(state.faction).displayName.Text : 
                Settings.influencesConfig.playerFactionName.Text;
        }


        /// <summary>
        /// Also tries to find the optional label; SetUpLabel skips it if it is still missing.
        /// </summary>
        protected void EditorSetUp()
        {
            this.EnsureComponent(trigger, out trigger);
            this.EnsureComponent(icon, out icon, "Icon");
            this.EnsureComponent(bar, out bar, "Bar");
            EnsureComponent(winnerMarker, out winnerMarker, "WinnerMarker");
            this.EnsureComponent(counter, out counter, "Counter");
            this.EnsureComponent(label, out label, "Label");
        }
    }
}
