/*
 * Names four keybind kinds, numbered implicitly from 0 to 3.
 */
namespace Rendania.View
{
    public enum KeybindType
    {
        InputModifierMore, InputModifierAlternative, ResetRecipesPopup, RemovalButton
    }
}
