/*
 * Once at Start, this RectTransform is placed at one of two anchored Y positions depending on the
 * screen aspect ratio.
 */
using UnityEngine;

namespace Rendania.View.HUD
{
	public class NarrowScreenUIPositioner : MB
	{
		[Header("Positions")]
		[SerializeField] float regularYPos = -20f;
		[SerializeField] float narrowScreensYPos = -145f;

		void Start()
		{
			StartPosition();
		}

		void StartPosition()
		{
			RectTransform.SetAnchoredY(IsNarrowScreen() ? narrowScreensYPos : regularYPos);
		}

		bool IsNarrowScreen()
		{
			// A 1920x1200 screen gives 1.6 and counts as narrow; 1920x1080 gives about 1.78 and
			// uses the regular position. The ratio is read only at Start.
			return (float)Screen.width / Screen.height < 1.6842105f;
		}
	}
}
