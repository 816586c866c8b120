/*
 * Shows the report form on a UserReportRequested event, hiding the calling menu's canvas group
 * before the screenshot is taken. Send builds the report through the reporting client and sends it
 * with the two typed texts; only a successful send closes the form. Closing makes the caller's
 * canvas visible and clickable again.
 */
using TMPro;
using Unity.Cloud.UserReporting;
using Unity.Cloud.UserReporting.Plugin;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Popups
{
  /// <summary>
  /// The player's report (from a menu's Report button, or the report key anywhere): the screen is captured without the
  /// menu that asked, the player writes what happened, and the report is sent with the capture.
  /// </summary>
  public class UserReportPopup : Popup
  {
    [SerializeField] private TMP_InputField summaryInput;
    [SerializeField] private TMP_InputField descriptionInput;
    [SerializeField] private Button sendButton;
    [SerializeField] private Button closeButton;

    private UserReportCommand command;

    protected override void Start()
    {
      base.Start();
      sendButton.AddCallback(Send);
      closeButton.AddCallback(Hide);
      PrepareForEvents();
    }

    private void PrepareForEvents()
    {
      MB.BlackboardService.UserReportRequested.Subscribe(Show).AddTo(this);
      // While hidden, the report key raises the same request as the menus, with a command that has
      // no caller canvas, so both ways go through Show.
      MB.RXService.EveryUpdate()
        .Where(_ => !IsShown() && MB.InputService.WasTriggered(MB.InputConfig.SubmitReport))
        .Subscribe(_ => MB.BlackboardService.UserReportRequested.OnNext(new UserReportCommand()))
        .AddTo(this);
    }

    private void Show(UserReportCommand command)
    {
      this.command = command;
      // Hidden before TakeScreenshot, so the capture leaves the caller out.
      SetCallerVisible(false);
      UnityUserReporting.CurrentClient.TakeScreenshot();
      summaryInput.text = "";
      descriptionInput.text = "";
      AnimateShow();
    }

    private void Send()
    {
      // The report reaches the callback, where the texts are set and the report is sent.
      UnityUserReporting.CurrentClient.CreateUserReport(report =>
      {
        report.Summary = summaryInput.text;
        report.Description = descriptionInput.text;
        UnityUserReporting.CurrentClient.SendUserReport(report, OnSent);
      });
    }

    private void OnSent(bool success, UserReport report)
    {
      // On a failed send the form stays open with the texts kept.
      if ( success )
        Hide();
    }

    public override void Hide()
    {
      base.Hide();
      SetCallerVisible(true);
    }

    private void SetCallerVisible(bool visible)
    {
      // Commands from the report key carry no canvas, so nothing is hidden or restored.
      if ( command?.callerCanvas == null )
        return;

      command.callerCanvas.alpha = visible ? 1f : 0f;
      command.callerCanvas.blocksRaycasts = visible;
    }

    protected override GameObject GetMainParent() => content.gameObject;
  }
}
