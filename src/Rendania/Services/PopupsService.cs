/*
 * Creates popups from their prefabs, moves each to the last sibling so it draws above the others,
 * and tracks open popups until PopupClosed removes them.
 */
using Rendania.View.Popups;
using System.Collections.Generic;

namespace Rendania.Services
{
	public class PopupsService : Service, IPopupsService
	{
		List<Popup> activePopups = new();

		private T ShowPopup<T>() where T : Popup
		{
			var instance = Serviceable.PrefabsService.GetInstance<T>();
			instance.transform.SetAsLastSibling();
			activePopups.Add(instance);

			return instance;
		}

		public void PopupClosed(Popup popup)
		{
			activePopups.Remove(popup);
		}
	}
}
