/*
 * Defines the inputs a view mode reacts to and the mode contract. A mode has start and exit hooks,
 * and HandleInput returns the IViewMode to use next.
 */
namespace Rendania.Services {
public enum ModeInput {
  RaceButtonClick,
  RaceHighlightKeyDown,
  RaceHighlightKeyUp,
  FireButtonClick,
  BuildingPanelShown,
  MoveBuildingClicked,
  ConstructionStarted,
  ConstructionCompleted,
  BuildingDestructionButtonClicked,
  ConstructionCategoryClicked,
  MonitorAlertClicked,
  HarvestSlotSelected,
  HarvestSlotUnselected,
  Cancel
}

public interface IViewMode {

  bool CanBeCancelled { get; }

  void OnStart();
  void OnExit();
  IViewMode HandleInput(ModeInput input);
}
}
