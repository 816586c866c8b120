/*
 * Declares localization access: the current code and CultureInfo, text lookups by key with a
 * default-language variant, and conversions among language codes, display names, indexes and
 * LanguageConfig values.
 */
using System.Globalization;
using Rendania.Model.Configs;
using UniRx;

namespace Rendania.Services {
public interface ITextsService : IService {

  string CurrentLocaCode { get; }
  CultureInfo CurrentCulture { get; }
  /// <summary>
  /// A UniRx Subject does not replay, so subscribers see only changes pushed after they subscribe.
  /// </summary>
  Subject<string> OnTextsChanged { get; }

  bool IsSupported(string language);

  string[] GetSupportedLanguages();

  string GetLocaText(string key);
  string GetDefaultLocaText(string key);

  string GetDisplayNameFor(string language);

  LanguageConfig GetLanguage(string language);

  int GetIndexOf(string language);

  /// <summary>
  /// Overload of GetLanguage taking an int index instead of a language string.
  /// </summary>
  LanguageConfig GetLanguage(int index);

  string GetCodeFromDisplayName(string displayName);

  string GetPercentageSign();
  bool HasKey(string key);
  bool ShouldUseRoman();
  bool IsUserCultureSupported();

}
}
