/*
 * A map marker for one faction's target field. SetUp stores the faction state and model first,
 * because every step after it reads them. It then sets the years-left counter, tints the parts
 * with the faction colour, moves the marker onto the target field and adds the flag. Markers are
 * reused by calling SetUp again.
 */
using Rendania.WorldMap.Model;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Rendania.WorldMap.Controllers
{
public class WorldFactionTargetMarker : WorldMB
{
    [SerializeField]
    private TMP_Text counter;
    [SerializeField]
    private SpriteRenderer counterBg;
    [SerializeField]
    private SpriteRenderer radius;
    private GameObject currentFlag;
    private FactionState state;
    private FactionModel model;


    public void SetUp(FactionState state, FactionModel model)
    {
        this.state = state;
        this.model = model;

        SetUpCounter();
        SetUpColor();
        SetUpPosition();
        SetUpFlag();
        SetActive(true);
    }

    private void SetUpPosition() { transform.position = WorldMapService.GetField(state.targetField).Position; }

    /// <summary>
    /// This shows the years left. For example, a target year of 12 in year 9 shows 3, and it can be
    /// zero or negative once that year has passed.
    /// </summary>
    private void SetUpCounter() { counter.text = (state.targetYear - MB.WorldStateService.WorldState.year).ToString(); }

    private void SetUpColor()
    {
        counter.color = model.color;
        counterBg.color = model.color;
        // Only the hue comes from the faction, and the radius sprite keeps its own alpha.
        radius.color = new Color(model.color.r, model.color.g, model.color.b, radius.color.a);
    }

    private void SetUpFlag()
    {
        // The previous flag is destroyed so that a reused marker does not stack flags from earlier
        // factions.
        if (currentFlag != null)
            currentFlag.Destroy();

        currentFlag = Instantiate(model.flagPrefab, transform);
    }


    private void EditorSetUp()
    {
        this.EnsureComponent(counter, out counter, "Counter");
        this.EnsureComponent(counterBg, out counterBg, "BG");
        this.EnsureComponent(radius, out radius, "Radius");
    }
}
}
