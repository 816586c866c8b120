/*
 * Presents a building in the scene as a plan, then a construction site, then a finished building.
 * During construction it sends progress to a ConstructionAnimator, which it sets up on the first
 * update. It also keeps a ConstructionGoodsPiles collection that shows delivered goods on the
 * footprint. Rotation, visibility and warning icons are applied to child transforms.
 * ConstructionFinished and Dispose both hand pooled piles back, and ConstructionFinished also
 * tears down the animator and clears both warning icons.
 */
using Rendania.Model.Sound;
using Rendania.Services;
using Rendania.View.Utils;
using Rendania.Model;
using System;
using TMPro;
using UnityEngine;

namespace Rendania.Buildings
{
    public abstract class BuildingView : GameMB, IDisposable
    {
        [SerializeField]
        private ConstructionAnimator constructionAnimator;
        [SerializeField]
        private Transform rotationParent;
        [SerializeField]
        private Transform uiParent;
        [SerializeField]
        protected GameObject entranceIcon;
        [SerializeField]
        private GameObject noBuildersIcon;
        [SerializeField]
        private GameObject noGoodsIcon;
        [SerializeField]
        private SpritesLayout iconsLayout;

        [SerializeField]
        private SoundRef panelBackgroundSound;

        /// <summary>
        /// Null when no SoundRef is assigned; otherwise every read calls GetNext again instead of
        /// caching a result.
        /// </summary>
        public SoundModel PanelBackgroundSound => panelBackgroundSound?.GetNext();

        public Transform UIParent => uiParent;

        /// <summary>
        /// Emptied by both ConstructionFinished and Dispose; emptying twice does no harm because
        /// the pile dictionary is cleared after each release.
        /// </summary>
        private readonly ConstructionGoodsPiles piles = new ConstructionGoodsPiles();

        /// <summary>
        /// Runs only in debug mode and only for models flagged showDebugName; the DebugName label
        /// under the UI parent gets the display name and is switched on.
        /// </summary>
        private void Start()
        {
            if (!MB.IsDebugMode)
            {
                return;
            }

            if (!GetComponent<Building>().BuildingModel.showDebugName)
            {
                return;
            }

            TMP_Text debugName = uiParent.Find("DebugName").GetComponent<TMP_Text>();
            debugName.text = GetComponent<Building>().BuildingModel.displayName.Text;
            debugName.SetActive(true);
        }

        /// <summary>
        /// Sets the animator up with the footprint size whenever it reports not ready, so callers
        /// only ever send progress.
        /// </summary>
        public void UpdateConstruction(float progress, Vector2Int size)
        {
            if (!constructionAnimator.IsReady)
            {
                constructionAnimator.SetUpBuildingProcess(size);
            }

            constructionAnimator.UpdateScaffoldings(progress);
        }

        public virtual void ShowAsPlan(bool canBePlaced)
        {
            SwitchEntranceIcon(true);
        }

        public virtual void ShowAsConstruction()
        {
            SwitchEntranceIcon(false);
        }

        public void SwitchEntranceIcon(bool isOn)
        {
            entranceIcon.SetActive(isOn);
        }

        public void ConstructionFinished()
        {
            piles.Dispose();
            constructionAnimator.Dispose();
            ShowMissingBuilders(false);
            ShowMissingGoods(false);
        }

        public void ShowMoved(Vector2Int buildingPos, Vector2Int buildingSize)
        {
            piles.UpdatePosition(buildingPos, buildingSize);
        }

        /// <summary>
        /// Turns the content by -90 degrees per step around Y, then shifts its pivot so the turned
        /// footprint again starts at the local origin. For size (3,2), rotation 1 moves the pivot
        /// to (2,0,0) and rotation 2 moves it to (3,0,2). Values outside 0..3 still turn the
        /// content but keep the previous position.
        /// </summary>
        public void ShowRotation(int rotation, Vector2Int size)
        {
            rotationParent.localRotation = Quaternion.Euler(new Vector3(0, rotation * -90));

            if (rotation == 0)
            {
                SetRotatorPosition(new Vector3(0, 0, 0));
            }
            if (rotation == 1)
            {
                SetRotatorPosition(new Vector3(size.y, 0, 0));
            }
            if (rotation == 2)
            {
                SetRotatorPosition(new Vector3(size.x, 0, size.y));
            }
            if (rotation == 3)
            {
                SetRotatorPosition(new Vector3(0, 0, size.x));
            }
        }

        private void SetRotatorPosition(Vector3 localPos)
        {
            rotationParent.localPosition = localPos;
        }

        /// <summary>
        /// Acts only when the requested state differs from the icon's current one, so repeated
        /// calls never rebuild the layout; a missing icon makes it a no-op.
        /// </summary>
        public void ShowMissingBuilders(bool show)
        {
            if (noBuildersIcon && noBuildersIcon.activeSelf != show)
            {
                noBuildersIcon.SetActive(show);
                RebuildIcons();
            }
        }

        public void ShowMissingGoods(bool show)
        {
            if (noGoodsIcon && noGoodsIcon.activeSelf != show)
            {
                noGoodsIcon.SetActive(show);
                RebuildIcons();
            }
        }

        public void Show()
        {
            piles.Show();
            rotationParent.gameObject.SetActive(true);
            uiParent.gameObject.SetActive(true);
        }

        /// <summary>
        /// Deactivates the content, the UI and each pile without releasing anything, so Show brings
        /// back the same state.
        /// </summary>
        public void Hide()
        {
            piles.Hide();
            rotationParent.gameObject.SetActive(false);
            uiParent.gameObject.SetActive(false);
        }

        public void ShowGoodDelivered(string goodName, int amount, Vector2Int field, Vector2Int size)
        {
            piles.ShowGood(goodName, amount, field, size);
        }

        /// <summary>
        /// Replays each stored good through ShowGoodDelivered; a pile shows the given amount rather
        /// than adding to it, so replaying twice does not double the display.
        /// </summary>
        public void RestoreGoods(LimitedGoodsCollection deliveredGoods, Vector2Int field, Vector2Int size)
        {
            foreach (var kvp in deliveredGoods.goods)
            {
                ShowGoodDelivered(kvp.Key, kvp.Value, field, size);
            }
        }

        /// <summary>
        /// Does nothing when no layout is assigned.
        /// </summary>
        protected void RebuildIcons()
        {
            iconsLayout?.Recalculate();
        }

        public void Dispose()
        {
            piles.Dispose();
        }

        /// <summary>
        /// Fills each serialized reference from the child paths under ToRotate, then hides the
        /// entrance icon, which ShowAsPlan switches back on.
        /// </summary>
        public virtual void EditorSetUp()
        {
            this.EnsureComponent(constructionAnimator, out constructionAnimator);
            this.EnsureComponent(rotationParent, out rotationParent, "ToRotate");
            EnsureComponent(entranceIcon, out entranceIcon, "ToRotate/Entrance/Icon");
            this.EnsureComponent(uiParent, out uiParent, "ToRotate/UI");
            this.EnsureComponent(iconsLayout, out iconsLayout, "ToRotate/UI");
            EnsureComponent(noBuildersIcon, out noBuildersIcon, "ToRotate/UI/NoBuildersIcon");
            EnsureComponent(noGoodsIcon, out noGoodsIcon, "ToRotate/UI/NoGoodsIcon");

            entranceIcon?.SetActive(false);
        }

        private void EditorShowElements()
        {
            entranceIcon.SetActive(true);
            noBuildersIcon.SetActive(true);
        }

        private void EditorHideElements()
        {
            entranceIcon.SetActive(false);
            noBuildersIcon.SetActive(false);
        }
    }
}
