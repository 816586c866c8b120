/*
 * Tooltip for one objective logic, showing its name, description, icon and, when the logic has
 * one, a stored amount. Show fills every part from the given logic before AnimateShow starts. The
 * delay before the tooltip appears comes from the tooltips config in the settings.
 */
using Rendania.Model.Orders;
using Rendania.View.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD.Orders {

    public class OrderObjectiveTooltip : Tooltip {

        [SerializeField] TMP_Text nameText;
        [SerializeField] TMP_Text descText;
        [SerializeField] TextSizer descResizer;
        [SerializeField] Image icon;
        [SerializeField] GameObject storageParent;
        [SerializeField] TMP_Text storageCoutner;

        OrderLogic model;

        public void Show(RectTransform target, OrderLogic model, TooltipSettings tooltipSettings = null) {
            // The logic is stored first because SetUpStoredAmount reads the field, not a
            // parameter.
            this.model = model;
            SetUpTexts(model.DisplayName, model.Description);
            SetUpIcon(model.Icon);
            SetUpStoredAmount();

            AnimateShow(target, tooltipSettings);
        }

        void SetUpTexts(string name, string desc) {
            nameText.text = name;
            descText.text = desc;
        }

        void SetUpIcon(Sprite sprite) {
            icon.sprite = sprite;
        }

        protected override float GetShowDelay() {
            return MB.Settings.tooltipsConfig.modelTooltipDelay;
        }

        void SetUpStoredAmount() {
            // The storage row is hidden when the logic reports no stored amount or when
            // GameController is null. As a result, GetStoredAmount is only read while a game
            // controller exists.
            if (!model.HasStoredAmount || GameController == null) {
                storageParent.SetActive(false);
                return;
            }

            storageCoutner.text = model.GetStoredAmount.ToString();
            storageParent.SetActive(true);
        }

        protected override void EditorSetUp() {
            base.EditorSetUp();
            EnsureComponent(nameText, out nameText, "Name");
            EnsureComponent(descText, out descText, "Desc");
            EnsureComponent(descResizer, out descResizer, "Desc");
            EnsureComponent(icon, out icon, "IconParent/Icon");
            EnsureComponent(storageParent, out storageParent, "StorageCounter");
            EnsureComponent(storageCoutner, out storageCoutner, "StorageCounter/Counter");
        }

    }

}
