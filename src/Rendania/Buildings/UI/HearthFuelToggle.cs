using Rendania.Model;
using Rendania.View;
using TMPro;
using UnityEngine;

namespace Rendania.Buildings.UI
{
  // A good the hearths can burn: whether their fire keepers may bring it as fuel.
  public class HearthFuelToggle : GameMB
  {
    [SerializeField] private ToggleButton toggle;
    [SerializeField] private TMP_Text label;

    public void SetUp( GoodModel good )
    {
      label.text = good.displayName.Text;
      // Read and written in HearthService by good name only, so the choice is not tied to one
      // hearth.
      toggle.SetUp( HearthService.CanBeBurned( good.Name ), isOn => HearthService.SetCanBeBurned( good.Name, isOn ) );
      SetActive( true );
    }
  }
}
