/*
 * Wraps three FloatOptionsSliderPanel sliders that choose the reputation needed to win, the
 * reputation penalty that loses the game, and the penalty rate. Each slider reads its option array
 * from Settings.customGameConfig. SetUp starts each slider at its configured default index, and
 * SetLayout restores saved indexes. The getters either turn the picked index back into an option
 * amount or return the raw index for saving.
 */
using Rendania.Model.Configs.CustomGame;
using UnityEngine;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class CustomGameReputationPanel : MB
    {
        [SerializeField] private FloatOptionsSliderPanel reputation;
        [SerializeField] private FloatOptionsSliderPanel penalty;
        [SerializeField] private FloatOptionsSliderPanel penaltyRate;

        private CustomGameConfig Config => Settings.customGameConfig;

        public void SetUp()
        {
            SetUpSliders();
        }

        private void SetUpSliders()
        {
            reputation.SetUp(Config.reputationOptions, Config.reputationDefaultIndex);
            penalty.SetUp(Config.reputationPenaltyOptions, Config.reputationPenaltyDefaultIndex);
            penaltyRate.SetUp(Config.reputationPenaltyRateOptions, Config.reputationPenaltyRateDefaultIndex);
        }

        public void SetLayout(int reputationIndex, int reputationPenaltyIndex, int reputationPenaltyRateIndex)
        {
            reputation.SetIndex(reputationIndex);
            penalty.SetIndex(reputationPenaltyIndex);
            penaltyRate.SetIndex(reputationPenaltyRateIndex);
        }

        public int GetReputationToWin()
        {
            // Option amounts are floats. This getter and the penalty getter round them to whole
            // reputation values, while the per-second rate below keeps the float.
            return Config.reputationOptions[reputation.GetPickedIndex()].amount.RoundToInt();
        }

        public int GetReputationPenaltyToLoose()
        {
            return Config.reputationPenaltyOptions[penalty.GetPickedIndex()].amount.RoundToInt();
        }

        public float GetReputationPenaltyPerSec()
        {
            return Config.reputationPenaltyRateOptions[penaltyRate.GetPickedIndex()].amount;
        }

        public string GetPickedBlueprintsConfig()
        {
            // The blueprints config is read using the reputation slider's index, so
            // blueprintsConfigs is used entry for entry alongside reputationOptions.
            return Config.blueprintsConfigs[reputation.GetPickedIndex()].Name;
        }

        public int GetReputationIndex() => reputation.GetPickedIndex();

        public int GetReputationPenaltyIndex() => penalty.GetPickedIndex();

        public int GetReputationPenaltyRateIndex() => penaltyRate.GetPickedIndex();

        private void EditorSetUp()
        {
            this.EnsureComponent(reputation, out reputation, "Content/Left/Scroll View/Viewport/Content/Reputation");
            this.EnsureComponent(penalty, out penalty, "Content/Left/Scroll View/Viewport/Content/ReputationPenalty");
            this.EnsureComponent(penaltyRate, out penaltyRate, "Content/Left/Scroll View/Viewport/Content/ReputationPenaltyRate");
        }
    }
}
