/*
 * Shows the contents of one storage as good slots, a fill bar, an unload limit slider and a
 * delivery button. SetUp stores the storage and releases the panel's lock. Unity's Update then
 * refreshes every element each frame from the storage. Player changes to the slider are written
 * back as the storage's limit, and the button requests an unload.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.View;
using Rendania.View.HUD;
using TMPro;
using UniRx;
using UnityEngine.UI;
using UnityEngine;

namespace Rendania.Buildings.UI
{
  public class BuildingStoragePanel : GameMB
  {
    [SerializeField] ActivationLock activation;
    [SerializeField] TMP_Text progressText;
    [SerializeField] TMP_Text deliveryButtonText;
    [SerializeField] Button deliveryButton;
    [SerializeField] Slider progressBar;
    [SerializeField] Slider limitSlider;
    [SerializeField] List<GoodSlot> slots;

    BuildingStorage storage;
    LockedGoodsCollection Collection => storage.Goods;
    /// <summary>
    /// Set while code writes the slider. Assigning the value can raise the change event, and
    /// without this flag the refresh would write the limit back to the storage as if the player had
    /// moved the slider.
    /// </summary>
    bool isUpdatingSlider;

    void Start()
    {
      StartButton();
    }

    void StartButton()
    {
      deliveryButton.onClick.AsObservable().Subscribe(_ => RequestUnload()).AddTo(this);
      limitSlider.OnValueChangedAsObservable().Subscribe(OnLimitChanged).AddTo(this);
    }

    public void SetUp(BuildingStorage storage)
    {
      this.storage = storage;
      Update();
      SetActivation();
    }

    void SetActivation() => activation.Release(this);

    void Update()
    {
      UpdateSlots();
      UpdateProgressBar();
      UpdateLimitSlider();
      UpdateDeliveryButton();
    }

    void UpdateSlots()
    {
      int index = 0;
      foreach (KeyValuePair<string, int> kvp in Collection.goods)
      {
        // Goods whose full amount is zero or less get no slot.
        if (Collection.GetFullAmount(kvp.Key) <= 0) continue;
        GetOrCreate(slots, index++).SetUp(new Good(kvp.Key, Collection.GetFullAmount(kvp.Key)));
      }
      HideRest(slots, index);
    }

    void UpdateProgressBar()
    {
      int fill = Collection.FullSum();
      progressBar.maxValue = storage.Capacity;
      progressBar.value = fill;
      // The bar's maximum is the capacity, but the text shows the unload limit. For example, a
      // fill of 30, a limit of 50 and a capacity of 100 read "30/50" with the bar at 30%.
      progressText.text = $"{fill}/{storage.GetUnloadLimit()}";
    }

    void UpdateLimitSlider()
    {
      isUpdatingSlider = true;
      limitSlider.maxValue = storage.Capacity;
      limitSlider.value = storage.GetUnloadLimit();
      isUpdatingSlider = false;
    }

    void UpdateDeliveryButton()
    {
      deliveryButton.interactable = storage.CanUnloadBeRequested();
      deliveryButtonText.text = GetText(GetButtonTextKey());
    }

    string GetButtonTextKey()
    {
      // Checked in order: empty first, then an unload that cannot be requested, otherwise deliver.
      if (Collection.Sum() == 0) return "GameUI_BuildingPanel_Storage_Empty";
      if (!storage.CanUnloadBeRequested()) return "GameUI_BuildingPanel_Storage_InProcess";
      return "GameUI_BuildingPanel_Storage_Deliver";
    }

    void RequestUnload() => storage.UnloadRequested();

    void OnLimitChanged(float input)
    {
      if (isUpdatingSlider) return;
      // The slider's float is rounded, so 12.6 becomes a limit of 13.
      storage.SetLimit(Mathf.RoundToInt(input));
    }

    protected virtual void EditorSetUp()
    {
      this.EnsureComponent(progressBar, out progressBar, "StorageFillBar");
      this.EnsureComponent(limitSlider, out limitSlider, "StorageLimitSlider");
      this.EnsureComponent(progressText, out progressText, "StorageFillBar/ProgressText");
      this.EnsureComponent(deliveryButton, out deliveryButton, "DeliveryButton");
      this.EnsureComponent(deliveryButtonText, out deliveryButtonText, "DeliveryButton/Label");
      this.EnsureComponent(activation, out activation);
      EnsureArray(slots, out slots);
    }
  }
}
