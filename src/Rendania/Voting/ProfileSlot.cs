/*
 * Drives one slot of the profiles popup, which holds either a profile or nothing. Start wires up
 * the buttons, the name field and the remove tooltip once. After that, the popup calls SetUp or
 * SetUpEmpty each time it refreshes, and SwitchContent chooses which widgets are visible. Create,
 * pick, rename, remove and clear are passed on to ProfilesService, and remove and clear first wait
 * for a yes/no decision popup. The profile field is null for an empty slot, so the handlers that
 * use it depend on their widgets being hidden then.
 */
using Cysharp.Threading.Tasks;
using Rendania.Services;
using Rendania.View.HUD;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Voting
{
    public class ProfileSlot : MB
    {
        [SerializeField] private Button newButton = default;
        [SerializeField] private Button pickButton = default;
        [SerializeField] private Button removeButton = default;
        [SerializeField] private Button clearButton = default;
        [SerializeField] private TMP_Text emptyText = default;
        [SerializeField] private TMP_Text dateText = default;
        [SerializeField] private TMP_InputField nameInput = default;
        [SerializeField] private SimpleTooltipRemoteTrigger tooltipTrigger = default;
        [SerializeField] private Image icon = default;

        private ProfileData profile;

        private void Start()
        {
            StartButtons();
            StartInputField();
            StartTooltipTrigger();
        }

        private void StartButtons()
        {
            newButton.AddCallback(CreateProfile);
            pickButton.AddCallback(PickProfile);

            removeButton.AddCallback(RemoveProfile);
            clearButton.AddCallback(ClearProfile);
        }

        private void StartInputField()
        {
            nameInput.onEndEdit.AddListener(RenameProfile);
        }

        private void StartTooltipTrigger()
        {
            // The method itself is passed rather than a string, so the text can follow whichever
            // profile the slot holds later.
            tooltipTrigger.SetUp(GetRemoveTooltipDesc);
        }

        public void SetUp(ProfileData profile, Sprite sprite)
        {
            this.profile = profile;

            SetUpName();
            SetUpDate();
            SetUpIcon(sprite);
            SetUpButtons();

            // SwitchContent reads profile, so it has to run after the field is assigned.
            SwitchContent(true);
            SetActive(true);
        }

        public void SetUpEmpty()
        {
            this.profile = null;

            SwitchContent(false);
            SetActive(true);
        }

        void SetUpIcon(Sprite sprite)
        {
            icon.sprite = sprite;
        }

        private void SetUpDate()
        {
            // creationTime is in milliseconds and is converted to local time. The pattern gives
            // the day, a short month name, the year, and then a 24-hour time with a literal colon.
            dateText.text = MB.RichTextService.FormatDate(MB.TimeService.MsToLocalDateTime(profile.creationTime), "dd MMM yyy HH':'mm");
        }

        private void SetUpName()
        {
            nameInput.text = MB.ProfilesService.GetProfileDisplayName(profile);
        }

        private void SetUpButtons()
        {
            // The default profile cannot be removed. Its button is made non-interactable and drawn
            // with the greyscale material, while other profiles reset the material to null.
            removeButton.interactable = !MB.ProfilesService.IsDefault(profile);
            removeButton.targetGraphic.material = removeButton.interactable
                ? null
                : MB.Prefabs.UIGreyscaleMaterial;
        }

        private void CreateProfile()
        {
            // New profiles are named by their position. With 2 profiles in the manifest, the new
            // one is named "#3".
            MB.ProfilesService.CreateNewProfile($"#{MB.ProfilesService.Manifest.Count + 1}");
        }

        private void PickProfile()
        {
            MB.ProfilesService.ChangeProfile(profile);
        }

        private async UniTaskVoid RemoveProfile()
        {
            // Nothing happens unless the player confirms. The removal is then started but not
            // awaited.
            if (!await GetDecisionPopup().Show(GetRemovePopupHeader(), GetRemovePopupDesc()))
                return;

            MB.ProfilesService.RemoveProfile(profile).Forget();
        }

        private string GetRemovePopupHeader() => GetText("GameUI_GameMenu_RemoveProfile_PopupHeader", MB.ProfilesService.GetProfileDisplayName(profile));

        private string GetRemovePopupDesc() => GetText("GameUI_GameMenu_ResetProgress_PopupDesc", MB.ProfilesService.GetProfileDisplayName(profile));

        private async UniTaskVoid ClearProfile()
        {
            if (!await GetDecisionPopup().Show(GetClearPopupHeader(), GetClearPopupDesc()))
                return;

            MB.ProfilesService.ClearProfile(profile).Forget();
        }

        private string GetClearPopupHeader() => GetText("GameUI_GameMenu_ResetProgress_PopupHeader");

        private string GetClearPopupDesc() => GetText("GameUI_GameMenu_ResetProgress_PopupDesc", MB.ProfilesService.GetProfileDisplayName(profile));

        private void RenameProfile(string input)
        {
            // This runs when editing ends. An unchanged name does nothing. An input that IsNone
            // accepts puts the stored name back into the field. Anything else is renamed through
            // the service.
            if (input == profile.name)
                return;

            if (input.IsNone())
            {
                nameInput.text = profile.name;
                return;
            }

            MB.ProfilesService.RenameProfile(profile, input);
        }

        private void SwitchContent(bool hasProfile)
        {
            // Only the Button component is disabled. On filled slots the new-profile button stops
            // responding, but its GameObject is not hidden.
            newButton.enabled = !hasProfile;

            emptyText.SetActive(!hasProfile);

            removeButton.SetActive(hasProfile);
            clearButton.SetActive(hasProfile);
            dateText.SetActive(hasProfile);
            nameInput.SetActive(hasProfile);
            icon.SetParentActive(hasProfile);
            // The pick button is hidden for empty slots and for the profile that is already in
            // use.
            pickButton.SetActive(ShouldPickButtonBeActive());
        }

        private string GetRemoveTooltipDesc()
        {
            // The default profile gets its own tooltip text, because its remove button is
            // disabled.
            return MB.ProfilesService.IsDefault(profile)
                ? GetText("MenuUI_ProfilesPopup_RemoveButton_DefaultTooltip")
                : GetText("MenuUI_ProfilesPopup_RemoveButton_Tooltip");
        }

        private bool ShouldPickButtonBeActive()
        {
            if (profile == null)
                return false;

            return profile != MB.ProfilesService.Current;
        }

        #region EditorSetUp

        private void EditorSetUp()
        {
            this.EnsureComponent(newButton, out newButton);
            this.EnsureComponent(pickButton, out pickButton, "Pick");
            this.EnsureComponent(removeButton, out removeButton, "Remove");
            this.EnsureComponent(tooltipTrigger, out tooltipTrigger, "Remove");
            this.EnsureComponent(clearButton, out clearButton, "Clear");
            this.EnsureComponent(emptyText, out emptyText, "EmptyText");
            this.EnsureComponent(dateText, out dateText, "Date");
            this.EnsureComponent(nameInput, out nameInput, "Name");
            this.EnsureComponent(icon, out icon, "Name");
        }

        #endregion
    }
}
