/*
 * Answers meta-level unlock questions through overloads of IsUnlocked and GetUnlockLevel for
 * effects, buildings, races and traders. IsEssential has the same shape as
 * IGameContentService.IsEssential.
 */
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Meta;
using Rendania.Model.Trade;
using UniRx;

namespace Rendania.Services {
///<summary>Manages conditions upon which meta-game elements are being enabled or disabled</summary>
public interface IMetaConditionsService : IMetaService {
  bool IsEssential(BuildingModel building);
  bool IsEssential(string building);
  bool IsUnlocked(EffectModel model);
  bool IsUnlocked(BuildingModel model);
  bool IsUnlocked(RaceModel model);
  bool IsUnlocked(TraderModel model);

  int GetUnlockLevel(EffectModel model);
  int GetUnlockLevel(BuildingModel model);
  int GetUnlockLevel(RaceModel model);
  int GetUnlockLevel(TraderModel model);

  /// <summary>
  /// Difficulty unlocks can be checked by model or by an integer index.
  /// </summary>
  bool IsUnlocked(DifficultyModel difficulty);
  bool IsDifficultyUnlocked(int index);
}
}
