/*
 * Institution panel that shows the institution's stored goods. OnUpdate refreshes the storage
 * sub-panel from current. Show sets current before calling OnUpdate, so the first draw has data.
 */
using UnityEngine;

namespace Rendania.Buildings.UI
{
  public class InstitutionPanel : BuildingPanel
  {
    public static InstitutionPanel Instance;

    [SerializeField] private SimpleBuildingStoragePanel storagePanel;

    private Institution current;

    private void Awake()
    {
      Instance = this;
    }

    public void Show( Institution institution )
    {
      SetUpBuilding( institution );
      current = institution;
      OnUpdate();
    }

    protected override void OnUpdate()
    {
      storagePanel.SetUp( current.storage.Goods );
    }

    protected override void EditorSetUp()
    {
      EnsureComponent( storagePanel, out storagePanel, "Content/StoragePanel" );
      base.EditorSetUp();
    }
  }
}
