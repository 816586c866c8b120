/*
 * Fills a faction's detail view with its town icon and seven text fields read from the model. It
 * then calls ForceRebuild on the configured layout groups. Show sets the texts before AdjustSizes,
 * so the rebuild works with the new text lengths rather than the previous faction's.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Rendania.WorldMap.Model;

namespace Rendania.View.UI.Wiki
{
    public class WikiFactionPreview : MB
    {
        [SerializeField] TMP_Text nameText;
        [SerializeField] TMP_Text mottoText;
        [SerializeField] TMP_Text goalsText;
        [SerializeField] TMP_Text methodsText;
        [SerializeField] TMP_Text leaderText;
        [SerializeField] TMP_Text opinionText;
        [SerializeField] TMP_Text relationsText;
        [SerializeField] Image icon;
        [SerializeField] LayoutGroup[] layouts;

        /// <summary>
        /// Replaced on every Show, and read by the setup helpers.
        /// </summary>
        FactionModel faction;

        public void Show(FactionModel faction)
        {
            this.faction = faction;

            SetUpIcon();
            // Must run before AdjustSizes, because the layouts are rebuilt around these texts.
            SetUpTexts();
            AdjustSizes();
        }

        void SetUpIcon()
        {
            icon.sprite = faction.townIcon;
        }

        void SetUpTexts()
        {
            // Each field reads the Text of its model entry, so the view shows whatever that entry
            // returns at the moment of Show.
            nameText.text = faction.displayName.Text;
            mottoText.text = faction.mottoText.Text;
            goalsText.text = faction.goalsText.Text;
            methodsText.text = faction.methodsText.Text;
            leaderText.text = faction.leaderText.Text;
            opinionText.text = faction.opinionText.Text;
            relationsText.text = faction.relationsText.Text;
        }

        void AdjustSizes()
        {
            // Calls ForceRebuild on the layouts array, so the layout groups are redone right after
            // the texts change.
            layouts.ForceRebuild();
        }

        void EditorSetUp()
        {
            // Every text and the icon are resolved by a path under Preview/Viewport/Content. The
            // layout groups are passed to EnsureArray.
            this.EnsureComponent(nameText, out nameText, "Preview/Viewport/Content/Name");
            this.EnsureComponent(mottoText, out mottoText, "Preview/Viewport/Content/MottoText");
            this.EnsureComponent(goalsText, out goalsText, "Preview/Viewport/Content/GoalsText");
            this.EnsureComponent(methodsText, out methodsText, "Preview/Viewport/Content/MethodsText");
            this.EnsureComponent(leaderText, out leaderText, "Preview/Viewport/Content/LeaderText");
            this.EnsureComponent(opinionText, out opinionText, "Preview/Viewport/Content/OpinionText");
            this.EnsureComponent(relationsText, out relationsText, "Preview/Viewport/Content/RelationsText");

            this.EnsureComponent(icon, out icon, "Preview/Viewport/Content/Icon");
            this.EnsureArray(layouts, out layouts);
        }
    }
}
