/*
 * A marker on the calendar bar: SetUp places it at the given anchored position and writes the
 * name, which is null when names are hidden.
 */
using Rendania.View.HUD;
using TMPro;
using UnityEngine;

namespace Rendania.WorldMap.UI
{
	public class WorldCalendarCitySlot : WorldMB
	{
		[SerializeField] TMP_Text nameText;
		[SerializeField] RectTransform rect;

		public void SetUp(Vector2 anchoredPos, string name)
		{
			rect.anchoredPosition = anchoredPos;
			nameText.text = name;
		}

		void EditorSetUp()
		{
			this.EnsureComponent(rect, out rect);
			this.EnsureComponent(nameText, out nameText, "Name");
		}
	}
}
