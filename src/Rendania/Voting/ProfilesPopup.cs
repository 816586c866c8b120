/*
 * A popup listing up to maxProfiles save profiles, with one ProfileSlot each. It opens when
 * ProfilesPopupRequested fires. It rebuilds its slots when it opens and whenever ProfilesService
 * reports a change, with that subscription tied to the content object's active state. Closing the
 * popup saves all profiles.
 */
using Cysharp.Threading.Tasks;
using Rendania.Services;
using Rendania.View.Popups;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Voting
{
    public class ProfilesPopup : Popup
    {
        public const int maxProfiles = 5;

        [SerializeField] private Button closeButton = default;
        [SerializeField] private Sprite[] icons = default;

        [SerializeField] private List<ProfileSlot> slots = default;

        protected override void Start()
        {
            base.Start();
            PrepareForEvents();
            StartButton();
        }

        private void PrepareForEvents()
        {
            BlackboardService.ProfilesPopupRequested.Subscribe(_ => Show()).AddTo(this);
            MB.ProfilesService.OnProfilesChanged.WhenActive(GetMainParent()).Subscribe(_ => SetUpSlots()).AddTo(this);
        }


        private void StartButton()
        {
            closeButton.onClick.AddListener(Hide);
        }

        public void Show()
        {
            SetUpSlots();
            AnimateShow();
        }

        public override void Hide()
        {
            // Profiles are saved before the base hide runs, so renames made in the slots are
            // written when the popup closes.
            MB.ProfilesService.SaveProfiles();
            base.Hide();
        }

        private void SetUpSlots()
        {
            // Slot i shows manifest entry i with icon i. For example, with 3 profiles, slots 0–2
            // are filled and slots 3–4 are empty. The icons array therefore needs an entry for
            // every filled index, and profiles beyond the fifth are not shown.
            for (int i = 0; i < maxProfiles; i++)
            {
                if (MB.ProfilesService.Manifest.Count > i)
                    this.GetOrCreate(slots, i).SetUp(MB.ProfilesService.Manifest[i], icons[i]);
                else
                    this.GetOrCreate(slots, i).SetUpEmpty();
            }
        }

        protected override GameObject GetMainParent() => content.gameObject;

        #region EditorSetUp

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent(closeButton, out closeButton, "Content/Close");
            this.EnsureArray(slots, out slots);
        }

        #endregion
    }
}
