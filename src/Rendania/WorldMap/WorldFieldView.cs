/*
 * Renders one world field: name label, base and extra currency slots, highlight particles, edge
 * borders, grid overlay and biome VFX. Once the map is ready, it subscribes to field-click and
 * preview-close events to fade the name out and back in, and to the grid client preference; AddTo
 * ties these subscriptions to this object. At Start, each instance also takes the next value of a
 * shared counter as its sorting order.
 */
using System.Collections.Generic;
using Rendania.Model;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using DG.Tweening;

namespace Rendania.WorldMap
{
	public class WorldFieldView : WorldMB
	{
		/// <summary>
		/// The lowest 16-bit signed value, which is the bottom of Unity's sorting order range; it
		/// serves as both the counter's start and the Mod divisor.
		/// </summary>
		private const int minSortingGroupIndex = -32768;

		[SerializeField] private Color activeHighlightColor;
		[SerializeField] private Color inactiveHighlightColor;
		[SerializeField] private TMP_Text nameText;
		[SerializeField] private SpriteRenderer nameBG;
		[SerializeField] private ParticleSystem highlight;
		[SerializeField] private ParticleSystem highlightSparkles;
		[SerializeField] private GameObject grid;
		[SerializeField] private WorldFieldBoundary[] borders;
		[SerializeField] private WorldMapCurrencySlot baseCurrency;
		[SerializeField] private SortingGroup sortingGroup;
		[SerializeField] private List<WorldMapCurrencySlot> extraCurrencies;

        [SerializeField] private float nameFadeDelay;
        [SerializeField] private float nameFadeDuration;
        [Header("Name Fade Anim")]
        [SerializeField] private Ease nameFadeEase = Ease.InOutSine;

        private GameObject currentVFX;
        /// <summary>
        /// Static, so every view shares it; each Start pre-increments it once.
        /// </summary>
        private static int sortingGroupIndex = minSortingGroupIndex;

		private void Start()
		{
			// Event subscriptions wait for the map, but the sorting order is set right away.
			CallWhenMapReady(PrepareForEvents);
			SetUpSortingGroup();
		}

		private void PrepareForEvents()
		{
			PrepareForFieldClicked();
            PrepareForFieldClosed();
            PrepareForGridOptions();
        }

		private void PrepareForFieldClicked()
		{
			WorldMB.WorldBlackboardService.OnPlayableFieldClicked
				.WhenActive(nameText)
				.Subscribe(_ => OnPlayableFieldClicked())
				.AddTo(this);
		}

        private void PrepareForFieldClosed()
        {
            WorldMB.WorldBlackboardService.OnFieldPreviewClosed
                .WhenActive(nameText)
                .Subscribe(_ => OnFieldPreviewClosed())
                .AddTo(this);
        }

        private void PrepareForGridOptions()
		{
			MB.ClientPrefsService.WorldMapGrid
				.Subscribe(SetGrid)
				.AddTo(this);
		}

        /// <summary>
        /// Fades the label and its background to transparent after nameFadeDelay;
        /// OnFieldPreviewClosed fades them back to opaque with the same timing and ease.
        /// </summary>
        private void OnPlayableFieldClicked()
        {
			// Name
            nameBG.DOFade(0, nameFadeDuration).SetDelay(nameFadeDelay).SetEase(nameFadeEase);
            nameText.DOFade(0, nameFadeDuration).SetDelay(nameFadeDelay).SetEase(nameFadeEase);
		}

        private void OnFieldPreviewClosed()
        {
            // Name
            nameBG.DOFade(1, nameFadeDuration).SetDelay(nameFadeDelay).SetEase(nameFadeEase);
            nameText.DOFade(1, nameFadeDuration).SetDelay(nameFadeDelay).SetEase(nameFadeEase);
        }

		public void ShowBorderInDirection(Vector3Int direction, Color color)
			=> GetBorderForDirection(direction).SetUp(color);

		/// <summary>
		/// The borders array must be ordered like WorldMap.CubicDirections. A direction missing
		/// from that array gives an index of -1, and the lookup throws.
		/// </summary>
		private WorldFieldBoundary GetBorderForDirection(Vector3Int direction)
			=> borders[System.Array.IndexOf(WorldMap.CubicDirections, direction)];

		public void ResetBorders()
		{
			foreach (var border in borders)
				border.Hide();
		}

		public void SetName(string name)
		{
			// Only null hides the label; an empty string leaves it active.
			nameText.text = name;
			nameText.SetActive(name != null);
		}

		public void ShowBaseCurrency(MetaCurrency rawCurrency, Vector3Int cubicPos, bool isActive)
		{
			// Hidden when there is no currency or the field is the capital. Otherwise the amount
			// shown is the raw currency after MetaPerksService adjusts it.
			if (rawCurrency.IsNone() || WorldMapService.IsCapital(cubicPos))
			{
				baseCurrency.Hide();
				return;
			}
			
			baseCurrency.SetUp(MB.MetaPerksService.GetMetaCurrencyGain(rawCurrency), isActive);
		}

		public void HideBaseCurrency()
			=> baseCurrency.SetActive(false);

		public void HideExtraCurrency()
			=> this.HideRest(extraCurrencies, 0);

		/// <summary>
		/// The start colour is set first. Clear discards particles emitted with the old colour, and
		/// Play restarts the effect with the new one.
		/// </summary>
		public void Highlight(bool active)
		{
			var main = highlight.main;
			main.startColor = active ? activeHighlightColor : inactiveHighlightColor;
			highlightSparkles.SetActive(active);
			highlight.SetActive(true);
			highlight.Clear(true);
			highlight.Play(true);
		}

		public void Unhighlight()
			=> highlight.SetActive(false);

		/// <summary>
		/// A null prefab leaves no VFX. Callers clear the previous instance first, as ResetView
		/// does.
		/// </summary>
		public void ShowBiome(GameObject vfxPrefab)
		{
			if (vfxPrefab == null) 
				return;

			currentVFX = Instantiate(vfxPrefab, transform);
		}

		/// <summary>
		/// Fills one slot per currency and creates slots as needed. HideRest hides slots past the
		/// count; with two currencies and four slots, slots 2 and 3 are hidden.
		/// </summary>
		public void ShowExtraCurrency(MetaCurrencyRef[] rawCurrencies, bool isActive)
		{
			var index = 0;
			foreach (var rawCurrency in rawCurrencies)
				this.GetOrCreate(extraCurrencies, index++).SetUp(rawCurrency.ToCurrency(), isActive);

			this.HideRest(extraCurrencies, index);
		}

		public void ResetView()
		{
			SetName(null);
			HideBaseCurrency();
			HideExtraCurrency();
			ClearCurrentVFX();
		}

		private void ClearCurrentVFX()
		{
			if (currentVFX == null)
				return;

			Destroy(currentVFX);
		}
        
		private void SetGrid(bool isOn)
			=> grid.SetActive(isOn);
		
		private void SetUpSortingGroup()
		{
			// Orders start at -32767 and rise by one per view. When the counter reaches 0 the
			// order is 0, and at 1 it wraps back to -32767, so values stay in (-32768, 0].
			sortingGroup.sortingOrder = Mod(++sortingGroupIndex, minSortingGroupIndex);
		}
		
		/// <summary>
		/// With a negative m, the result lies in (m, 0]; for example, Mod(5, -32768) = (5 + -32768)
		/// % -32768 = -32763.
		/// </summary>
		private int Mod(int x, int m)
			=> (x % m + m) % m;
		
		/// <summary>
		/// Resolves serialized references by child path and starts with all currency slots hidden.
		/// </summary>
		private void EditorSetUp()
		{
			this.EnsureComponent(nameText, out nameText, "Name");
			this.EnsureComponent(nameBG, out nameBG, "Name/BG");
			EnsureComponent(grid, out grid, "Grid");
			this.EnsureComponent(baseCurrency, out baseCurrency, "BaseCurrencySlot");
			this.EnsureComponent(highlight, out highlight, "Highlight");
			this.EnsureComponent(highlightSparkles, out highlightSparkles, "Highlight/Sparkles");
			this.EnsureComponent(sortingGroup, out sortingGroup, "MeshParent");
			this.EnsureArray(borders, out borders, "Borders");
			this.EnsureArray(extraCurrencies, out extraCurrencies, "ExtraCurrencies");

			baseCurrency.SetActive(false);
			foreach (var e in extraCurrencies)
				e.SetActive(false);
		}
	}
}
