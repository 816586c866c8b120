/*
 * Shows one voting option as an image, a description and a name on a button, and passes that
 * option's data to the callback from SetUp on click. Texts come from localization when the key
 * exists, otherwise from the remote texts for the current language.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Voting
{
    public class VotingPopupSlot : MB
    {
        #region construction

        [SerializeField] Image image;
        [SerializeField] Button button;
        [SerializeField] TMP_Text desc;
        [SerializeField] TMP_Text buttonText;

        #endregion

        VoteFeatureData data;
        Action<VoteFeatureData> callback;

        #region life cycle

        /// <summary>
        /// The click listener is added once; each SetUp replaces the callback and data it uses.
        /// </summary>
        void Start() { button.onClick.AddListener(Vote); }

        #endregion

        public void SetUp(VoteFeatureData data, Sprite sprite, Action<VoteFeatureData> callback)
        {
            this.data = data;
            this.callback = callback;
            SetUpImage(sprite);
            SetUpTexts(data);
            SetActive(true);
        }

        void SetUpImage(Sprite sprite) { image.sprite = sprite; }

        void SetUpTexts(VoteFeatureData data)
        {
            desc.text = GetText(data.descTexts, data.descKey);
            buttonText.text = GetText(data.nameTexts, data.nameKey);
        }

        /// <summary>
        /// Lookup order: a known localization key wins; with no remote texts the raw key is shown;
        /// otherwise the entry for the current language, else the first entry. Example: key
        /// unknown, texts en and de, current language fr, so the en text is shown.
        /// </summary>
        string GetText(RemoteTextData[] texts, string key)
        {
            if (TextsService.HasKey(key)) return GetText(key);
            if (texts.Length == 0) return key;
            var text = texts.FirstOrDefault(rt => rt.loca == TextsService.CurrentLocaCode);
            return text == null ? texts.First().text : text.text;
        }

        void Vote() { callback(data); }

        #region editor

        void EditorSetUp()
        {
            this.EnsureComponent(image, out image, "Mask/Image");
            this.EnsureComponent(button, out button, "Button");
            this.EnsureComponent(desc, out desc, "Desc");
            this.EnsureComponent(buttonText, out buttonText, "Button/Text");
        }

        #endregion
    }
}
