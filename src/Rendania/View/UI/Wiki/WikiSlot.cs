/*
 * A base slot whose subclasses supply the icon, the unlock state, the unlock level and the click
 * action. SetUpSlot reads these to draw the icon in colour or greyscale and show the lock text;
 * Pick runs the same action as a click.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI.Wiki
{
    /// <summary>
    /// An entry of a wiki category: its icon and name, or what unlocks it while it is locked.
    /// </summary>
    public abstract class WikiSlot : MB
    {
        [SerializeField] Button button;
        [SerializeField] Image icon;
        [SerializeField] TMP_Text text;
        [SerializeField] TMP_Text lockedText;
        [SerializeField] GameObject highlight;

        protected abstract Sprite GetIcon();

        protected abstract bool IsUnlocked();

        protected abstract int GetUnlockLevel();

        protected abstract void OnClick();

        void Start()
        {
            button.onClick.AddListener(OnClick);
        }

        protected void SetUpText(string value)
        {
            text.text = value;
        }

        protected void SetUpSlot()
        {
            var isUnlocked = IsUnlocked();
            icon.sprite = GetIcon();
            // A null material puts back the default; locked slots get the greyscale one.
            icon.material = isUnlocked ? null : Prefabs.UIGreyscaleMaterial;
            lockedText.gameObject.SetActive(!isUnlocked);
            // Unlocked slots get null text, with the locked text hidden anyway.
            lockedText.text = isUnlocked ? null : GetLockedText();
        }

        string GetLockedText()
        {
            var level = GetUnlockLevel();
            // A level above 0 names it: level 3 gives the level key with 3; 0 or below gives the
            // plain locked key.
            return level > 0
                ? GetText(Texts.UI.WikiPopupTexts.LockedByLevelSlotKey, level)
                : GetText(Texts.UI.WikiPopupTexts.LockedSlotKey);
        }

        public void Pick() => OnClick();

        public void Highlight() => highlight.SetActive(true);

        public void Unhilight() => highlight.SetActive(false);
    }
}
