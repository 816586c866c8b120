/*
 * On click, returns from the world map to the menu. Unless a tutorial is active, it first saves
 * meta state and then world state; the menu load is started without being awaited.
 */
using Cysharp.Threading.Tasks;
using Rendania.View.HUD;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
	public class QuitWorldButton : WorldMB
	{
		[SerializeField] Button button;

		void Start()
		{
			button.onClick.AddListener(OnClick);
		}

		void OnClick()
		{
			LoadMenu();
		}

		void LoadMenu()
		{
			Save();
			Controller.LoadMenu().Forget();
		}

		void Save()
		{
			if (TutorialService.IsActive())
			{
				return;
			}
			MetaStateService.SaveState();
			WorldStateService.SaveState();
		}

		void Reset()
		{
			this.EnsureComponent(button, out button);
		}
	}
}
