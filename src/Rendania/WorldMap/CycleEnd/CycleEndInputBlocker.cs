/*
 * Shows a blocking image while the end-of-cycle sequence runs. The image is enabled when the
 * animation is requested and disabled when the ending is reported over. Editor setup leaves it
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Rendania.WorldMap.CycleEnd
{
	public class CycleEndInputBlocker : WorldMB
	{
		[SerializeField] private Image blend;
		
		void Start()
		{
			PrepareForEvents();
		}

		private void PrepareForEvents()
		{
			WorldBlackboardService.CycleEndAnimationRequested
				.Subscribe(_ => Lock())
				.AddTo(this);

			WorldBlackboardService.CycleEndingEnded
				.Subscribe(_ => Release())
				.AddTo(this);
		}

		private void Lock()
		{
			blend.enabled = true;
		}

		private void Release()
		{
			blend.enabled = false;
		}

		#region Editor
		private void EditorSetUp()
		{
			this.EnsureComponent(blend, out blend);
			blend.enabled = false;
		}
		#endregion
	}
}
