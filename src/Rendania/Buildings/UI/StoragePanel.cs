/*
 * Storage panel showing the storage's goods. Show fills the goods panel and updates the layouts at
 * once. OnUpdate then refreshes the panel from current.
 */
using UnityEngine;

namespace Rendania.Buildings.UI
{
  public class StoragePanel : BuildingPanel
  {
    public static StoragePanel Instance;

    [SerializeField] private SimpleBuildingStoragePanel goodsPanel;

    private Storage current;

    private void Awake()
    {
      Instance = this;
    }

    public void Show( Storage storage )
    {
      SetUpBuilding( storage );
      current = storage;
      goodsPanel.SetUp( storage.Goods );
      // The layouts are updated after filling, so sizes fit the new list of goods.
      UpdateLayouts();
    }

    protected override void OnUpdate()
    {
      goodsPanel.SetUp( current.Goods );
    }

    protected override void EditorSetUp()
    {
      EnsureComponent( goodsPanel, out goodsPanel, "Content/GoodsPanel" );
      base.EditorSetUp();
    }
  }
}
