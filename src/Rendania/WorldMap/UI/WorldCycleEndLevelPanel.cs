/*
 * On an external SetUp call, fills the cycle-end level panel: an experience bar and texts showing
 * the experience gained this cycle and the current level.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
	public class WorldCycleEndLevelPanel : WorldMB
	{
		[SerializeField] TMP_Text gainedExp;
		[SerializeField] TMP_Text level;
		[SerializeField] Slider progressBar;

		public void SetUp()
		{
			SetUpProgressBar();
			SetUpTexts();
		}

		void SetUpProgressBar()
		{
			// The maximum is set before the value because a Slider clamps its value to the current
			// range.
			progressBar.maxValue = MetaStateService.Level.targetExp;
			progressBar.value = MetaStateService.Level.exp;
		}

		void SetUpTexts()
		{
			gainedExp.text = GetText("WorldUI_CycleEnd_GainedExp", MetaStateService.Economy.currentCycleExp);
			level.text = GetText("WorldUI_CycleEnd_Level", MetaStateService.Level.level);
		}

		void EditorSetUp()
		{
			this.EnsureComponent(progressBar, out progressBar, "ExpBar");
			this.EnsureComponent(level, out level, "LevelHeader");
			this.EnsureComponent(gainedExp, out gainedExp, "GainedExp");
		}
	}
}
