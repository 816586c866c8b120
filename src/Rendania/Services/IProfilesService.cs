/*
 * Manages profiles: a manifest list, the current profile, creation, renaming, clearing, removal
 * and switching, plus folder path and display name lookups.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UniRx;

namespace Rendania.Services
{
    public interface IProfilesService : IService
    {
        Subject<List<ProfileData>> OnProfilesChanged { get; }
        ProfileData Current { get; }
        List<ProfileData> Manifest { get; }

        void CreateNewProfile(string name);
        void RenameProfile(ProfileData profile, string newName);
        /// <summary>
        /// Clear, remove and change return a UniTask and complete only when awaited. Create and
        /// rename are synchronous, and SaveProfiles is a separate call.
        /// </summary>
        UniTask ClearProfile(ProfileData profile);
        UniTask RemoveProfile(ProfileData profile);
        UniTask ChangeProfile(ProfileData profil);
        void SaveProfiles();
        /// <summary>
        /// Each parameterless overload of GetFolderPath and GetProfileDisplayName has a twin taking
        /// an explicit profile.
        /// </summary>
        string GetFolderPath();
        string GetFolderPath(ProfileData profil);
        string GetProfileDisplayName();
        string GetProfileDisplayName(ProfileData profile);
        string GetPersistentDataPath();
        bool IsDefault(ProfileData profile);
    }
}
