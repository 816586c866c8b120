/*
 * A single panel is reached through Instance. Show sets the villager as current, marks it picked
 * and fills the texts, and Update refreshes them every frame while the panel is active. The panel
 * hides itself when the villager dies or input is canceled, and Hide clears current.
 */
using Rendania.Buildings.UI;
using Rendania.Characters.Villagers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Characters.UI
{
    // Shows the picked villager: who it is, what it does, where it lives and how content it is.
    public class VillagerPanel : PreviewPanel
    {
        public static VillagerPanel Instance;
        public static Villager current;

        [SerializeField] private Image raceIcon;
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text professionText;
        [SerializeField] private TMP_Text resolveText;
        [SerializeField] private TMP_Text houseText;
        [SerializeField] private TMP_Text workplaceText;

        private void Awake()
        {
            // Set on Awake, so Instance is null until the panel object has awoken.
            Instance = this;
        }

        public void Show(Villager villager)
        {
            SetUp();
            current = villager;
            raceIcon.sprite = villager.raceModel.roundIcon;
            villager.ShowPicked();
            UpdateTexts();
        }

        private void Update()
        {
            if (!IsActive() || current == null)
            {
                return;
            }

            // A dead villager or a cancel input closes the panel before any text is read.
            if (!current.IsAlive() || InputService.WasCanceled())
            {
                Hide();
                return;
            }

            UpdateTexts();
        }

        private void UpdateTexts()
        {
            nameText.text = $"{current.state.name} ({current.GetDisplayName()})";
            professionText.text = current.professionModel.displayName.Text;
            // The format keeps a sign: 3 shows as +3, -2 as -2 and 0 as 0.
            resolveText.text = current.GetResolveImpact().ToString("+0;-0;0");
            // Texts.None fills in for a missing house or workplace.
            houseText.text = current.HaveHouse() ? current.GetHouse().DisplayName : GetText(Texts.None);
            workplaceText.text = current.HasWorkplace() ? current.GetWorkplace().DisplayName : GetText(Texts.None);
        }

        public override void Hide()
        {
            // Cleared first, so Update stops refreshing the texts.
            current = null;
            base.Hide();
        }
    }
}
