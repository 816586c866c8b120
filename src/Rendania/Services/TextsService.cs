/*
 * Loads localized texts from JSON resources under Texts/ and serves them by key. A missing key
 * falls back to the configured fallback locale, then to the key itself. Loading subscribes to the
 * language preference, loads the fallback texts, and finishes only once the main dictionary
 * arrives. Each language load swaps the dictionary, sets currentLanguage and CurrentCulture, and
 * emits OnTextsChanged. A per-frame update copies CurrentCulture into CultureInfo.CurrentCulture
 * whenever the two differ.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Configs;
using UnityEngine;
using Debug = UnityEngine.Debug;
using System;
using System.Globalization;
using Cysharp.Threading.Tasks;
using UniRx;

namespace Rendania.Services
{
    public class TextsService : Service, ITextsService
    {
        public const string LocalePath = "Texts/";
        public UniRx.Subject<string> OnTextsChanged { get; } = new UniRx.Subject<string>();
        public CultureInfo CurrentCulture { get; private set; } = CultureInfo.CurrentCulture;
        private const string PercSign = "%";
        /// <summary>
        /// A non-breaking space, so the sign cannot wrap onto a new line apart from its number.
        /// </summary>
        private const string PercNBSSign = "\u00A0%";
        private Dictionary<string, string> texts;
        private Dictionary<string, string> fallbackTexts;
        private LanguageConfig currentLanguage;

        public string CurrentLocaCode => currentLanguage.code;
        public LocaConfig Config => Serviceable.Settings.locaConfig;

        protected override IService[] GetDependencies()
            => new IService[]
            {
                Serviceable.ClientPrefsService,
            };

        protected override async UniTask OnLoading()
        {
            PrepareUpdate();
            PrepareForLanguageChanges();
            await LoadFallbackTexts();
            // Holds loading open until the first language load assigns texts; the wait is
            // cancelled with the controller token.
            await UniTask.WaitUntil(
                () => texts != null,
                cancellationToken: Serviceable.Controller.GetToken()
            );
        }

        private void PrepareUpdate()
            => Serviceable.RXService.EveryUpdate().Where(_ => Loaded).Subscribe(_ => SelfUpdate())
                .AddTo(Serviceable.Controller.GetToken());

        private async UniTask LoadFallbackTexts()
        {
            var texts = await GetTextsFromFile(Config.fallbackLoca);
            fallbackTexts = texts;
        }

        private void PrepareForLanguageChanges()
        {
            Serviceable.ClientPrefsService.Language.Subscribe(LoadTexts);
        }

        /// <summary>
        /// The code is validated first, so an unsupported or null code loads the first configured
        /// language; the load is fire-and-forget.
        /// </summary>
        private void LoadTexts(string language) => LoadTextsAsync(ValidateCode(language)).Forget();

        private async UniTask LoadTextsAsync(string language)
        {
            var texts = await GetTextsFromFile(language);
            this.texts = texts;
            currentLanguage = GetLanguage(language);
            SetCulture(language);
            OnTextsChanged.OnNext(language);
        }

        private async UniTask<Dictionary<string, string>> GetTextsFromFile(string language)
        {
            // Loads the TextAsset at "Texts/" plus the code and parses it as a flat key-to-text
            // map.
            return await JSON.FromJsonAsync<Dictionary<string, string>
            >(
                ((await Resources.LoadAsync<TextAsset>(LocalePath + language).ToUniTask()) as TextAsset).text,
                Serviceable.Controller.GetToken()
            );
        }

        public string GetLocaText(string key)
        {
            if (string.IsNullOrEmpty(key))
                return ">Missing key<";
            if (!HasKey(key))
                return GetNoTranslationText(key);
            return texts[key];
        }

        public string GetDefaultLocaText(string key)
        {
            if (string.IsNullOrEmpty(key))
                return ">Missing key<";
            if (!fallbackTexts.ContainsKey(key))
                return GetNoTranslationText(key);
            return fallbackTexts[key];
        }

        public bool HasKey(string key) => texts.ContainsKey(key);

        private string GetNoTranslationText(string key)
        {
            if (fallbackTexts.ContainsKey(key))
                return fallbackTexts[key];
            if (!Serviceable.Controller.Build.hideMissingTextsMarkup)
                return ((">" + key) + "<");
            return key;
        }

        private string ValidateCode(string language)
        {
            if (IsSupported(language))
                return language;
            return Config.languages.First().code;
        }

        /// <summary>
        /// A language counts only if it is active, and experimental languages only in experimental
        /// builds.
        /// </summary>
        public string[] GetSupportedLanguages() => Config.languages.Where(IsActive).Select(s => s.code).ToArray();

        public string GetDisplayNameFor(string code) => GetLanguage(code).displayName;

        /// <summary>
        /// This is an index into the supported list, with -1 when the code is not in it.
        /// </summary>
        public int GetIndexOf(string code) => Array.IndexOf(GetSupportedLanguages(), code);

        public string GetCodeFromDisplayName(string displayName)
            => Config.languages.First(l => l.displayName == displayName).code;

        /// <summary>
        /// First throws when no configured language has this code.
        /// </summary>
        public LanguageConfig GetLanguage(string code) => Config.languages.First(l => l.code == code);
        /// <summary>
        /// The index counts within the supported list, not within the full config list.
        /// </summary>
        public LanguageConfig GetLanguage(int index) => GetLanguage(GetSupportedLanguages()[index]);

        public bool IsSupported(string code)
            => code is not null && Config.languages.Any(l => IsActive(l) && l.code == code);

        private bool IsActive(LanguageConfig lc)
        {
            if (!lc.isActive)
                return false;
            if (lc.isExperimental && !Serviceable.Build.isExperimental)
                return false;

            return true;
        }

        public string GetPercentageSign()
        {
            if (currentLanguage != null && currentLanguage.hasPercentageSpace)
                return PercNBSSign;
            return PercSign;
        }

        /// <summary>
        /// This culture is what FormatDate and FormatSpan use, and what SelfUpdate applies to the
        /// thread.
        /// </summary>
        public void SetCulture(string language) => CurrentCulture = new CultureInfo(GetLanguage(language).culture);

        private void SelfUpdate()
        {
            // Cultures are compared by LCID, so the assignment happens only when the culture
            // actually changes.
            if (CultureInfo.CurrentCulture.LCID == CurrentCulture.LCID)
                return;

            Log.Info($"[LOC] Adjusting culture from {CultureInfo.CurrentCulture.Name} to {CurrentCulture.Name}");
            CultureInfo.CurrentCulture = CurrentCulture;
        }

        public bool ShouldUseRoman()
        {
            if (currentLanguage == null)
                return false;

            return currentLanguage.canUseRomanNumbers;
        }

        public bool IsUserCultureSupported()
        {
            // Compares the OS install culture with every configured code, active or not, by full
            // name, two-letter or three-letter ISO code.
            var systemCulture = CultureInfo.InstalledUICulture;

            foreach (var lc in Config.languages)
                if (systemCulture.Name == lc.code ||
                    systemCulture.TwoLetterISOLanguageName == lc.code ||
                    systemCulture.ThreeLetterISOLanguageName == lc.code)
                    return true;

            return false;
        }
    }
}
