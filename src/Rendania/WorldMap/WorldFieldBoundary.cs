/*
 * An outline for one field edge: SetUp tints all its sprite renderers with one colour and shows
 * it, and Hide turns it off.
 */
using UnityEngine;

namespace Rendania.WorldMap
{
	public class WorldFieldBoundary : WorldMB
	{		
		[SerializeField] private SpriteRenderer[] renderers;
		
		public void SetUp(Color color)
		{
			foreach (var renderer in renderers)
				renderer.color = color;

			SetActive(true);
		}
		
		public void Hide()
			=> SetActive(false);
		
		private void EditorSetUp()
		{
			this.EnsureArray(renderers, out renderers);
		}
	}
}
