/*
 * Quit button that disables itself and saves the profiles, meta state and world state unless save
 * is off. It then quits after five frames.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Menu
{
    public class QuitAppButton : MB
    {
        [SerializeField] private Button button;
        [SerializeField] private bool save = true;

        void Start()
        {
            button.onClick.AddListener(OnClick);
        }

        void OnClick()
        {
            SaveAndQuit().Forget();
        }

        async UniTaskVoid SaveAndQuit()
        {
            // Disabling the button first stops repeated clicks from saving again and scheduling
            // more quits.
            button.interactable = false;
            ExecuteSaves();

            // If this object is destroyed during the wait, the wait is cancelled and the
            // application does not quit.
            await Tasks.DelayFrame(5, GetDestroyToken());

            Application.Quit();
        }

        void ExecuteSaves()
        {
            if (!save)
            {
                return;
            }

            ProfilesService.SaveProfiles();
            MetaStateService.SaveState();
            WorldStateService.SaveState();
        }

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
        }
    }
}
