/*
 * Lets a back action press this button. It is registered with BackableService only while enabled,
 * and Back clicks it only when the button is active and interactable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI {

[RequireComponent(typeof(Button))]
public class BackableButton : MB, IBackable {

    void OnEnable() {
      BackableService.Register(this);
    }

    void OnDisable() {
      BackableService.Unregister(this);
    }

    void IBackable.Back() {
      var button = GetComponent<Button>();
      if (button.IsActive() && button.IsInteractable())
        button.onClick.Invoke();
    }

}

}
