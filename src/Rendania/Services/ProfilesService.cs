/*
 * Keeps the list of save profiles (the manifest), tracks which profile is active and maps each
 * profile to its save folder. On loading it reads Profiles.save through SavesIOService, or builds
 * a one-entry list when the file is absent or the read returns null. It then makes the entry with
 * the newest pick time current and stamps it with the present time. The first manifest entry is
 * the default profile: its files sit directly in the persistent data root, and clearing it deletes
 * only three named save files. Switching or clearing the active profile goes through a logout that
 * tears down the meta controller, shows the transition and reloads the menu. Manifest edits raise
 * OnProfilesChanged, and ChangeProfile writes the manifest to disk.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using System;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine.Assertions;
using Rendania.Buildings.UI;
using Rendania.Controller;
using Rendania.Model.State;
using Rendania.Tools;
using Newtonsoft.Json;
using Debug = UnityEngine.Debug;
using Rendania.Model;

namespace Rendania.Services
{
    public class ProfilesService : Service, IProfilesService
    {
        /// <summary>
        /// Emits the Manifest list instance itself, so subscribers see later in-memory edits
        /// through it.
        /// </summary>
        public UniRx.Subject<List<ProfileData>> OnProfilesChanged { get; } = new UniRx.Subject<List<ProfileData>>();
        public ProfileData Current { get; private set; }
        public List<ProfileData> Manifest { get; private set; }

        /// <summary>
        /// Stored in the persistent data root, next to the default profile's saves and the
        /// per-profile folders.
        /// </summary>
        public const string ManifestFileName = "Profiles.save";

        protected override IService[] GetDependencies()
            => new IService[]
            {
                Serviceable.TimeService,
                Serviceable.TextsService,
            };

        protected override async UniTask OnLoading()
        {
            // Manifest must be assigned before SetLastProfile, which reads it.
            var manifest = await PrepareManifest();
            Manifest = manifest;
            SetLastProfile();
        }

        private async UniTask<List<ProfileData>> PrepareManifest()
        {
            if (!IsManifestStored())
                return CreateNewManifest();
            return await LoadManifest();
        }

        /// <summary>
        /// The single entry has no id or name; being at index 0 it is the default profile, so its
        /// display name falls back to the localized default label.
        /// </summary>
        private List<ProfileData> CreateNewManifest() =>
            new List<ProfileData>
            {
                new ProfileData
                {
                    creationTime = Serviceable.TimeService.Time,
                    lastPickTime = Serviceable.TimeService.Time,
                },
            };

        private async UniTask<List<ProfileData>> LoadManifest()
        {
            // When the file is unreadable, Get waits for a corruption decision; a Delete decision
            // returns null, and the ?? then rebuilds a fresh one-entry manifest.
            return await Serviceable.SavesIOService.Get<List<ProfileData>>(
                GetManifestPath(),
                Texts.SaveFiles.ProfilesNameKey
            ) ?? CreateNewManifest();
        }

        private bool IsManifestStored() => File.Exists(GetManifestPath());

        private string GetManifestPath() =>
            Path.Combine(GetPersistentDataPath(), ManifestFileName);

        private void SetLastProfile()
        {
            Assert.IsTrue(Manifest.Count > 0, "Profile manifest is empty!");
            // Picks the largest lastPickTime, e.g. entries picked at 100 and 250 yield the second;
            // restamping it keeps it newest on the next launch once the manifest is saved.
            Current = Manifest.MaxBy(p => p.lastPickTime);
            Current.lastPickTime = Serviceable.TimeService.Time;
        }

        public void CreateNewProfile(string name)
        {
            // The GUID id becomes the profile's folder name under the persistent data root;
            // lastPickTime stays 0, so a new profile is not auto-picked on load over profiles
            // picked before.
            Manifest.Add(new ProfileData
            {
                id = Guid.NewGuid().ToString(),
                name = name,
                creationTime = Serviceable.TimeService.Time,
            });
            DispatchChangeEvent();
        }

        public async UniTask ChangeProfile(ProfileData profile)
        {
            Assert.AreNotEqual(profile, Current, $"Profile {profile.id} is already picked!");
            // Saving after the logout persists the new profile's fresh lastPickTime.
            await PerformLogout(profile);
            SaveProfiles();
        }

        private async UniTask PerformLogout(ProfileData newProfile, Action<ProfileData> transitionCallback = null)
        {
            Log.Info("[PROF] Perform logout");
            // The meta controller is destroyed before the transition loads, and Current is swapped
            // only after the transition is shown.
            Serviceable.MetaController.DestroyController();
            await Serviceable.Controller.LoadTransition();
            // The callback receives the outgoing profile before Current changes; ClearProfile uses
            // it to delete the saves of the profile it then re-enters.
            transitionCallback?.Invoke(Current);
            newProfile.lastPickTime = Serviceable.TimeService.Time;
            Current = newProfile;
            await Serviceable.Controller.LoadMenu();
        }

        public async UniTask RemoveProfile(ProfileData profile)
        {
            // The default is index 0 and cannot be removed, so Manifest.First() below is a
            // different profile from the one being removed.
            Assert.IsFalse(IsDefault(profile), "Default profile can't be removed!");
            if (profile == Current)
                await ChangeProfile(Manifest.First());
            RemoveProfileSaves(profile);
            // This changes the in-memory manifest; it is written to disk by the next SaveProfiles
            // call.
            Manifest.Remove(profile);
            DispatchChangeEvent();
        }

        public async UniTask ClearProfile(ProfileData profile)
        {
            if (profile == Current)
            {
                // Clearing the active profile logs out and back into the same profile, deleting
                // its saves during the transition, while the game is torn down.
                await PerformLogout(profile, RemoveProfileSaves);
                DispatchChangeEvent();
            }
            else
            {
                RemoveProfileSaves(profile);
                DispatchChangeEvent();
            }
        }

        private void RemoveProfileSaves(ProfileData profile)
        {
            if (IsDefault(profile))
                RemoveDefaultProfileSaves(profile);
            else
                RemoveAllProfileFiles(profile);
        }

        /// <summary>
        /// The default profile shares its folder with Profiles.save and the other profiles'
        /// folders, so only these three save files are deleted, never the directory.
        /// </summary>
        private void RemoveDefaultProfileSaves(ProfileData profile)
        {
            RemoveFile(profile, "MetaSave.save");
            RemoveFile(profile, "WorldSave.save");
            RemoveFile(profile, "Save.save");
        }

        private void RemoveAllProfileFiles(ProfileData profile)
        {
            // A profile that never wrote any file has no folder, and there is nothing to delete.
            if (!Directory.Exists(GetFolderPath(profile))) return;
            var directory = new DirectoryInfo(GetFolderPath(profile));
            foreach (var file in directory.GetFiles()) file.Delete();
            directory.Delete(true);
        }

        /// <summary>
        /// Renaming neither raises OnProfilesChanged nor saves the manifest.
        /// </summary>
        public void RenameProfile(ProfileData profile, string newName) => profile.name = newName;

        public void SaveProfiles()
        {
            JsonIO.SaveToFile(Manifest, GetManifestPath());
            Log.Info("[PROF] Profiles manifest saved!");
        }

        public string GetFolderPath() => GetFolderPath(Current);

        public string GetFolderPath(ProfileData profile)
        {
            if (IsDefault(profile))
                return GetPersistentDataPath();
            return Path.Combine(GetPersistentDataPath(), profile.id);
        }

        public string GetPersistentDataPath()
        {
            // An experimental build without its own app stores data in a path where the default
            // app name is replaced by the experimental app name.
            if (!Serviceable.Build.isExperimental || Serviceable.Build.HasSeparateExperimentalApp())
                return Application.persistentDataPath;
            return Application.persistentDataPath.Replace(
                Serviceable.Build.GetDefaultAppName(),
                Serviceable.Build.GetExperimentalAppName()
            );
        }

        private bool FileExist(ProfileData profile, string fileName)
            => File.Exists(GetPathFor(profile, fileName));

        private void RemoveFile(ProfileData profile, string fileName)
        {
            if (FileExist(profile, fileName))
                File.Delete(GetPathFor(profile, fileName));
        }

        private string GetPathFor(ProfileData profile, string fileName) => Path.Combine(GetFolderPath(profile), fileName);

        private ProfileData GetDefaultProfile() => Manifest.First();

        private void DispatchChangeEvent() => OnProfilesChanged.OnNext(Manifest);

        public string GetProfileDisplayName() => GetProfileDisplayName(Current);

        public string GetProfileDisplayName(ProfileData profile)
        {
            // Only the default profile falls back to the localized label when its name is unset;
            // other profiles return their name as it is.
            if (IsDefault(profile) && profile.name.IsNone())
                return GetText("MenuUI_ProfilesPopup_Default");
            return profile.name;
        }

        /// <summary>
        /// Default-ness is positional: index 0 of the manifest. A profile that is not in the
        /// manifest gives -1 and counts as non-default.
        /// </summary>
        public bool IsDefault(ProfileData profile) => Manifest.IndexOf(profile) == 0;
    }
}
