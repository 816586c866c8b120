/*
 * Displays one production recipe as a row with a toggle, a name, the produced good, a grade icon
 * and an optional time. A subclass calls SetUp with the building, recipe model and recipe state.
 * SetUp fills the shared parts and calls the abstract hooks that supply the name, product and
 * recipe. A toggle click goes first to OnToggleClicked, and the checkmark is then re-read from the
 * recipe state.
 */
using System;
using Rendania.Model;
using Rendania.View;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Rendania.Buildings.UI
{
  public abstract class BaseRecipeSlot : GameMB
  {
    [SerializeField]
    protected Button toggleButton;
    [SerializeField]
    protected GameObject toggleCheckmark;
    [SerializeField]
    protected TMP_Text timeText;
    [SerializeField]
    protected TMP_Text nameText;
    [SerializeField]
    protected GoodSlot goodSlot;
    [SerializeField]
    protected Image gradeIcon;
    [SerializeField]
    protected SimpleTooltipRemoteTrigger gradeTrigger;
    [SerializeField]
    private bool useRegularGradeIcon;
    [Header("Settings")]
    [SerializeField]
    private float toggleYWithoutTime = -1.4f;
    private ProductionBuilding building;
    protected RecipeModel recipeModel;
    protected RecipeState recipeState;

    protected abstract void SetUpName();

    protected abstract void OnToggleClicked();

    protected abstract Good GetProduct();

    protected abstract RecipeModel GetRecipe();

    /// <summary>
    /// Registers the handlers once. The grade tooltip fetches its text through GetGradeDesc when it
    /// is shown, so it reflects whichever recipe the last SetUp stored.
    /// </summary>
    protected virtual void Start()
    {
      toggleButton.onClick.AddListener(new UnityAction(ToggleClicked));
      gradeTrigger.SetUp(GetGradeDesc);
    }

    /// <summary>
    /// The fields are stored before the hooks run because the subclass versions of SetUpName,
    /// GetProduct and GetRecipe, and SetUpGood, read them.
    /// </summary>
    protected void SetUp(
      ProductionBuilding building,
      RecipeModel recipeModel,
      RecipeState recipeState)
    {
      this.building = building;
      this.recipeModel = recipeModel;
      this.recipeState = recipeState;
      SetUpName();
      SetUpToggle();
      SetUpGood();
      SetUpGrade();
      SetActive(true);
    }

    private void SetUpToggle() => toggleCheckmark.SetActive(recipeState.active);

    private void SetUpGrade()
    {
      gradeIcon.sprite = useRegularGradeIcon ? recipeModel.grade.icon : recipeModel.grade.frameIcon;
      // The icon is visible only when the grade has a frame icon, whichever of the two sprites was
      // assigned above.
      gradeIcon.enabled = recipeModel.grade.frameIcon != null;
    }

    protected virtual void SetUpGood() => goodSlot.SetUp(GameMB.EffectsService.GetProduction(building, GetProduct(), GetRecipe(), false));

    private string GetGradeDesc() => recipeModel.GetGradeDescription();

    /// <summary>
    /// The subclass changes the recipe state first, and the checkmark is then refreshed from
    /// recipeState.active; swapping the two calls would show the old value.
    /// </summary>
    private void ToggleClicked()
    {
      OnToggleClicked();
      SetUpToggle();
    }

    protected void SetUpTime(float time)
    {
      // Moves the toggle to the serialized Y position whenever a time is displayed.
      toggleButton.GetRectTransform().SetAnchoredY(toggleYWithoutTime);
      // The format shows only the minutes and seconds parts: 95 seconds gives "01:35", while 3700
      // seconds gives "01:40" because the hour part is not shown.
      timeText.text = TimeSpan.FromSeconds((double) time).ToString("mm\\:ss");
      timeText.SetActive(true);
    }

    /// <summary>
    /// Each call passes the current reference and a child path and writes the result back into the
    /// field. The time text starts hidden, and only SetUpTime turns it on.
    /// </summary>
    protected virtual void EditorSetUp()
    {
      this.EnsureComponent<Button>(toggleButton, out toggleButton, "Toggle");
      EnsureComponent(toggleCheckmark, out toggleCheckmark, "Toggle/Checkmark");
      this.EnsureComponent<TMP_Text>(nameText, out nameText, "NameText");
      this.EnsureComponent<GoodSlot>(goodSlot, out goodSlot, "Slots/GoodSlot");
      this.EnsureComponent<Image>(gradeIcon, out gradeIcon, "Grade");
      this.EnsureComponent<SimpleTooltipRemoteTrigger>(gradeTrigger, out gradeTrigger, "Grade");
      this.EnsureComponent<TMP_Text>(timeText, out timeText, "Time");
      timeText.SetActive(false);
    }
  }
}
