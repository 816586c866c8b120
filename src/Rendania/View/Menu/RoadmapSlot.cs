/*
 * One roadmap entry. SetUp stores the feature, sets its icon and name, picks the completed or
 * default frame and background, shows the checkmark only when the feature is completed, and then
 * activates the slot.
 */
using Rendania.Model.Configs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Menu
{
    public class RoadmapSlot : MB
    {
        [SerializeField] private Image icon;
        [SerializeField] private Image iconFrame;
        [SerializeField] private Image bg;
        [SerializeField] private GameObject checkmark;
        [SerializeField] private TMP_Text text;

        [Header("Refs")]
        [SerializeField] private Sprite iconFrameDefault;
        [SerializeField] private Sprite iconFrameCompleted;
        [SerializeField] private Sprite bgDefault;
        [SerializeField] private Sprite bgCompleted;

        RoadmapFeature feature;

        public void SetUp(RoadmapFeature feature)
        {
            this.feature = feature;

            SetUpImages();
            SetUpText();
            SetUpCheckmark();

            SetActive(true);
        }

        void SetUpImages()
        {
            icon.sprite = feature.image;
            // The completed flag drives the frame, the background and the checkmark together, so
            // all three always agree.
            iconFrame.sprite = feature.completed ? iconFrameCompleted : iconFrameDefault;
            bg.sprite = feature.completed ? bgCompleted : bgDefault;
        }

        void SetUpText()
        {
            text.SetText(feature.displayName);
        }

        void SetUpCheckmark()
        {
            checkmark.SetActive(feature.completed);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(icon, out icon, "Mask/Icon");
            this.EnsureComponent(iconFrame, out iconFrame, "Mask/Frame");
            this.EnsureComponent(bg, out bg, "BG");
            // Paths are relative to this slot: the icon and frame sit under Mask, and the
            // background sits under BG.
            EnsureComponent(checkmark, out checkmark, "Checkmark");
            this.EnsureComponent(text, out text, "Desc");
        }
    }
}
