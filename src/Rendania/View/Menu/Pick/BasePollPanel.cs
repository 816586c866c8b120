/*
 * Subclasses supply the pick state, the poll mode and the options. SetUp shows the panel only when
 * the poll system is active, the mode is not Inactive and a state exists. In Automatic mode it
 * starts a poll at once when one can be started. Each frame refreshes the start button, the
 * progress view and the fill from TwitchPollService.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Services.Twitch;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Menu.Pick
{
	/// <summary>
	/// Lets the Twitch chat vote on a pick (started by a button or by itself, as the poll mode says)
	/// and shows how the poll goes.
	/// </summary>
	public abstract class BasePollPanel : MB
	{
		[SerializeField] Button startButton;
		[SerializeField] GameObject progressContent;
		[SerializeField] Image progressBar;

		protected abstract IPickState State { get; }

		protected abstract TwitchPollMode GetPollMode();

		protected abstract string[] GetOptions();

		protected abstract void OnPollStarted();

		void Start()
		{
			startButton.onClick.AddListener(StartPoll);
		}

		public void SetUp()
		{
			var isOn = TwitchPollService.IsPollSystemActive() && GetPollMode() != TwitchPollMode.Inactive && State != null;
			SetActive(isOn);
			if (!isOn)
				return;

			if (GetPollMode() == TwitchPollMode.Automatic && TwitchPollService.CanStartPollFor(State))
				StartPoll();

			UpdatePanel();
		}

		void Update()
		{
			if (State != null)
				UpdatePanel();
		}

		void UpdatePanel()
		{
			startButton.gameObject.SetActive(GetPollMode() == TwitchPollMode.Button && TwitchPollService.CanStartPollFor(State));
			progressContent.SetActive(TwitchPollService.HavePollFor(State));
			progressBar.fillAmount = TwitchPollService.GetPollProgressFor(State);
		}

		void StartPoll()
		{
			// The subclass hook runs before the poll is requested, and the returned task is left
			// to run on its own.
			OnPollStarted();
			TwitchPollService.StartPoolFor(State, GetOptions()).Forget();
		}

		protected string[] GetIndexesAsOptions()
		{
			// Options are the numbers 1 to OptionsAmount as text, so three options give "1", "2"
			// and "3".
			return Enumerable.Range(1, State.OptionsAmount).Select(i => i.ToString()).ToArray();
		}
	}
}
