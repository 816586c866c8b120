/*
 * Declares tutorial progress as a ReactiveProperty of TutorialPhase, with status checks, moves to
 * a given phase, intro flags, per-biome checks and skip or reset.
 */
using Rendania.Tutorial.Model;
using Rendania.WorldMap;
using UniRx;

namespace Rendania.Services {
public interface ITutorialService : IMetaService {

  /// <summary>
  /// A UniRx ReactiveProperty holds its current value and gives it to each new subscriber at once.
  /// </summary>
  ReactiveProperty<TutorialPhase> Phase { get; }

  bool IsFnished();
  bool IsActive();
  bool IsFinishedOrDisabled();
  void Progress(TutorialPhase phase);

  void ResetTo(TutorialPhase phase);

  void MarkIntroCompleted();
  void ResetIntro();

  bool IsFirstTutorial(BiomeModel biome);
  bool IsSecondTutorial(BiomeModel biome);
  bool IsAnyTutorial(BiomeModel biome);

  void SkipTutorial();
  void ResetTutorial();

}
}
