/*
 * Shows a modal error popup whose header and description texts depend on an ErrorPopupMode, and
 * sends the player to a new game or to the menu. Show stores the mode before the texts and buttons
 * are set up from it. In the SavesIO mode the new-game button is hidden, and closing the popup
 * retries saving the meta, world and game state.
 */
using Rendania;
using Rendania.Controller;
using Rendania.Services;
using UnityEngine;
using TMPro;
using System;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;

public class ErrorPopup : MB {

	[SerializeField] private Button newGameButton;
	[SerializeField] private Button menuButton;
	[SerializeField] private TMP_Text header;
	[SerializeField] private TMP_Text desc;
	private ErrorPopupMode mode;

	private void Start() {
		StartButtons();
	}

	private void StartButtons() {
		newGameButton.onClick.AddListener(NewGameButtonClicked);
		menuButton.onClick.AddListener(ExitButtonClicked);
	}

	public void Show(ErrorPopupMode mode) {
		this.mode = mode;
		SetUpTexts();
		SetUpButtons(mode);
		SetActive(true);
	}

	private void SetUpTexts() {
		header.text = GetText(GetHeaderKey());
		desc.text = GetText(GetDescKey());
	}

	/// <summary>
	/// Validation and SavesIO each have their own keys; every other mode falls back to the generic
	/// error texts.
	/// </summary>
	private string GetDescKey() {
		switch (mode) {
			case ErrorPopupMode.Validation:
				return "GameUI_ErrorPopup_ValidationRequired_Description";
			case ErrorPopupMode.SavesIO:
				return "GameUI_SaveFailPopup_Desc";
			default:
				return "GameUI_ErrorPopup_Description";
		}
	}

	private string GetHeaderKey() {
		switch (mode) {
			case ErrorPopupMode.Validation:
				return "GameUI_ErrorPopup_ValidationRequired_Header";
			case ErrorPopupMode.SavesIO:
				return "GameUI_SaveFailPopup_Header";
			default:
				return "GameUI_ErrorPopup_Header";
		}
	}

	private void NewGameButtonClicked() {
		GameSaveService.RequestNewGame();
		// The new game is requested before the world map load starts, and the load is not awaited,
		// so Hide runs right after the request.
		Controller.LoadWorldMap().Forget();
		Hide();
	}

	private void ExitButtonClicked() {
		Controller.LoadMenu().Forget();
		Hide();
	}

	private void Hide() {
		if (mode == ErrorPopupMode.SavesIO) {
			TryToSave();
		}
		SetActive(false);
	}

	private void TryToSave() {
		try {
			MetaStateService.SaveState();
			WorldStateService.SaveState();
			GameController.GameServices.StateService.ForceSaveState(); 
		} catch (Exception e) {
			Log.Exception(e);
		}
	}

	private void SetUpButtons(ErrorPopupMode mode) {
		newGameButton.SetActive(mode != ErrorPopupMode.SavesIO);
	}

	private void EditorSetUp() {
		this.EnsureComponent(newGameButton, out newGameButton, "Content/NewGameButton");
		this.EnsureComponent(menuButton, out menuButton, "Content/MenuButton");
		this.EnsureComponent(header, out header, "Content/Header");
		this.EnsureComponent(desc, out desc, "Content/Desc");
	}
}
