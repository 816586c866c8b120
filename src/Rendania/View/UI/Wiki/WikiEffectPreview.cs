/*
 * Shows the details of one effect: its icon inside a frame tinted with the effect's colour, its
 * name, its description and a label for its rarity. Show stores the effect first, because
 * SetUpIcon and SetUpTexts both read it from the field rather than taking it as a parameter.
 */
using DG.Tweening;
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI.Wiki
{
    public class WikiEffectPreview : MB
    {
        [SerializeField] TMP_Text nameText;
        [SerializeField] TMP_Text labelText;
        [SerializeField] TMP_Text descText;
        [SerializeField] Image icon;
        [SerializeField] Image frame;

        /// <summary>
        /// Replaced on every Show, and holds the effect currently on display.
        /// </summary>
        EffectModel effect;

        public void Show(EffectModel effect)
        {
            this.effect = effect;

            SetUpIcon();
            SetUpTexts();
        }

        void SetUpIcon()
        {
            icon.sprite = effect.GetIcon();
            frame.color = effect.GetColor();
        }

        void SetUpTexts()
        {
            nameText.text = effect.DisplayName;
            descText.text = effect.Description;
            // The rarity label is not taken from the effect itself. Instead, the key chosen by
            // GetRarityKey is passed to GetText.
            labelText.text = GetText(GetRarityKey());
        }

        /// <summary>
        /// Maps each listed rarity to its matching text key. Any enum value not listed here gets
        /// the None key instead of throwing.
        /// </summary>
        string GetRarityKey() => effect.rarity switch {
            EffectRarity.Common => Texts.RarityKeys.Common,
            EffectRarity.Uncommon => Texts.RarityKeys.Uncommon,
            EffectRarity.Rare => Texts.RarityKeys.Rare,
            EffectRarity.Epic => Texts.RarityKeys.Epic,
            EffectRarity.Legendary => Texts.RarityKeys.Legendary,
            EffectRarity.Mythic => Texts.RarityKeys.Mythic,
            _ => Texts.RarityKeys.None
        };

        void EditorSetUp()
        {
            // Each text and image is resolved by a child path name relative to this object. The
            // icon and frame sit under IconParent.
            this.EnsureComponent(nameText, out nameText, "Name");
            this.EnsureComponent(descText, out descText, "Desc");
            this.EnsureComponent(labelText, out labelText, "Label");

            this.EnsureComponent(icon, out icon, "IconParent/Icon");
            this.EnsureComponent(frame, out frame, "IconParent/Frame");
        }
    }
}
