/*
 * Hides a renderer during the end-of-cycle sequence. It is disabled when the animation is
 * requested and re-enabled when the ending is reported over, and AddTo ties both subscriptions to
 * this component.
 */
using UnityEngine;
using UniRx;

namespace Rendania.WorldMap.CycleEnd
{
	public class CycleEndRendererHider : WorldMB
	{
		[SerializeField]
		private Renderer rend;
		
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
			rend.enabled = false;
		}

		private void Release()
		{
			rend.enabled = true;
		}

		#region Editor
		private void EditorSetUp()
		{
			this.EnsureComponent(rend, out rend);
		}
		#endregion
	}
}
