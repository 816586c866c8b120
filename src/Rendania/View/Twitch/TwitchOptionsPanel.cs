/*
 * Polls the Twitch service every frame to swap the login and logout buttons and rewrite the
 * account and chat status lines. The chat game toggle is filled from the prefs on each enable and
 * writes straight back to them, saving at once. Logging in runs asynchronously; logging out is
 * called directly.
 */
using Cysharp.Threading.Tasks;
using Rendania.Services.Twitch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Twitch {
    // The Twitch part of the options: signing the streamer in and out, the account and the chat's connection
    // (Texts.UI.TwitchOptionsPanelTexts), and the chat game switched on or off (kept in the Twitch prefs).
    public class TwitchOptionsPanel : MB {

        [SerializeField] private Button loginButton;
        [SerializeField] private Button logoutButton;
        [SerializeField] private TMP_Text accountText;
        [SerializeField] private TMP_Text chatStatusText;
        [SerializeField] private ToggleButton chatGameToggle;

        private void Start() {
            // LogIn is asynchronous; Forget starts it without waiting, so the panel sees the
            // result only through IsLoggedIn.
            loginButton.AddCallback(() => TwitchService.LogIn().Forget());
            logoutButton.AddCallback(TwitchService.LogOut);
        }

        private void OnEnable() {
            // Set up on every enable, so the toggle shows the stored value even if it changed
            // while the panel was closed.
            chatGameToggle.SetUp(TwitchPrefsService.ChatGameEnabled.Value, SetChatGame);
        }

        private void Update() {
            // Read every frame rather than subscribed, so the buttons and texts follow any change
            // within a frame.
            var loggedIn = TwitchService.IsLoggedIn.Value;
            loginButton.gameObject.SetActive(!loggedIn);
            logoutButton.gameObject.SetActive(loggedIn);
            // The broadcaster's name is read only when logged in.
            accountText.text = loggedIn
                ? GetText("MenuUI_Options_Twitch_LoggedIn", TwitchService.Broadcaster.displayName)
                : GetText("MenuUI_Options_Twitch_LoggedOut");
            chatStatusText.text = GetChatStatusText();
        }

        private string GetChatStatusText() {
            switch (TwitchService.GetChatStatus()) {
                case ChatConnectionStatus.Connecting: return GetText("MenuUI_Options_Twitch_ChatGame_Status_Connecting");
                case ChatConnectionStatus.Connected: return GetText("MenuUI_Options_Twitch_ChatGame_Status_Connected");
                case ChatConnectionStatus.Disconnected:
                    // The wait is rounded up to whole seconds: 2.1 seconds shows as 3.
                    return GetText("MenuUI_Options_Twitch_ChatGame_Status_Disconnected", Mathf.CeilToInt(TwitchService.GetTimeToNextChatReonnect()));
                // Any other status shows the waiting text.
                default: return GetText("MenuUI_Options_Twitch_ChatGame_Status_Waiting");
            }
        }

        private void SetChatGame(bool isOn) {
            TwitchPrefsService.ChatGameEnabled.Value = isOn;
            // Saved on each change, not when the options close.
            TwitchPrefsService.Save();
        }

        private void EditorSetUp() {
            EnsureComponent(loginButton, out loginButton, "Login");
            EnsureComponent(logoutButton, out logoutButton, "Logout");
            EnsureComponent(accountText, out accountText, "Account");
            EnsureComponent(chatStatusText, out chatStatusText, "ChatStatus");
            EnsureComponent(chatGameToggle, out chatGameToggle, "ChatGame");
        }
    }
}
