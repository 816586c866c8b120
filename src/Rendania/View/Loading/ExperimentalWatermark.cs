/*
 * Shows this object only in experimental builds, checked once when it starts.
 */
using TMPro;

namespace Rendania.View.Loading
{
	public class ExperimentalWatermark : MB
	{
		private void Start()
		{
			SetActive(MB.Build.isExperimental);
		}
	}
}
