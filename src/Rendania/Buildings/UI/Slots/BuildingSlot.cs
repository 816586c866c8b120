using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI {
// A building that can be picked for construction.
public class BuildingSlot : GameMB {
    [SerializeField] Image icon;
    [SerializeField] TMP_Text nameText;
    [SerializeField] Button button;

    BuildingModel model;
    Action<BuildingModel> onClick;

    void Start() {
        button.AddCallback(OnClick);
    }

    public void SetUp(BuildingModel model, Action<BuildingModel> onClick) {
        this.model = model;
        this.onClick = onClick;
        icon.sprite = model.icon;
        nameText.text = model.displayName.Text;
        SetActive(true);
    }

    void OnClick() => onClick?.Invoke(model);
}
}
