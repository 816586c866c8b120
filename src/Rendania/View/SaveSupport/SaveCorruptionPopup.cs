/*
 * Asks the player how to handle a corrupted save file when the save IO service publishes a
 * non-null corruption task. The description names the file using the task's display-name key. The
 * backup button and its label show whether a backup exists and when it was made. Choosing backup
 * or delete records the decision on the task, completes its source, drops the task and hides the
 * popup. The contact button opens the configured support URL without resolving the task.
 */
using Rendania.Model.SaveSupport;
using Rendania.View.Popups;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.SaveSupport
{
  public class SaveCorruptionPopup : Popup
  {
    [SerializeField] private Button backupButton;
    [SerializeField] private Button deleteButton;
    [SerializeField] private Button contactButton;

    [SerializeField] private TMP_Text descText;
    [SerializeField] private TMP_Text backupDateText;

    /// <summary>
    /// The pending task, set by Show and cleared once a decision is made.
    /// </summary>
    private SaveCorruptionTask task;

    protected override void Start()
    {
      StartButtons();
      PrepareForEvents();
    }

    private void StartButtons()
    {
      backupButton.AddCallback(PickBackup);
      deleteButton.AddCallback(Delete);
      contactButton.AddCallback(Contact);
    }

    private void PrepareForEvents()
    {
      SavesIOService.CorruptionTask
        .Where(t => t != null)
        .Subscribe(Show)
        .AddTo(this);
    }

    private void Show(SaveCorruptionTask task)
    {
      this.task = task;
      SetUpTexts();
      SetUpBackupButton();
      AnimateShow();
    }

    /// <summary>
    /// With no backup, the backup button cannot be clicked, so only delete and contact remain.
    /// </summary>
    private void SetUpBackupButton() => backupButton.interactable = task.backupExist;

    private void SetUpTexts()
    {
      descText.text = GetText("MenuUI_SaveCorruptionPopup_Desc", GetText(task.fileDisplayNameKey));
      backupDateText.text = GetBackupText();
    }

    private string GetBackupText()
    {
      if ( !task.backupExist )
        return GetText("MenuUI_SaveCorruptionPopup_NoBackup");

      return GetText(
        "MenuUI_SaveCorruptionPopup_LastBackup",
        MB.RichTextService.FormatDate(task.backupDate, "dd MMM HH':'mm"));
    }

    private void PickBackup() => SetResult(SaveCorruptionDecision.Backup);

    private void Delete() => SetResult(SaveCorruptionDecision.Delete);

    private void Contact() => Application.OpenURL(MB.Settings.savesSupportConfig.SupportUrl);

    private void SetResult(SaveCorruptionDecision decision)
    {
      // The decision is written before the source completes, so code awaiting the task can read
      // it. The task is cleared before the popup hides.
      task.decision = decision;
      task.completionSource.TrySetResult();
      task = null;
      Hide();
    }

    protected override GameObject GetMainParent() => content.gameObject;

    #region IEditorInit

    protected override void EditorSetUp()
    {
      base.EditorSetUp();
      this.EnsureComponent(backupButton, out backupButton, "Content/Backup");
      this.EnsureComponent(deleteButton, out deleteButton, "Content/Delete");
      this.EnsureComponent(contactButton, out contactButton, "Content/Contact");
      this.EnsureComponent(descText, out descText, "Content/Desc");
      this.EnsureComponent(backupDateText, out backupDateText, "Content/Backup/DateText");
    }

    #endregion
  }
}
