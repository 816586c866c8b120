/*
 * Carries the capital structure and upgrade to preview as one request object.
 */
using Rendania.Model;

namespace Rendania.WorldMap
{
  public class CapitalUpgradePreviewRequest
  {
    public CapitalStructureModel structure;
    public CapitalUpgradeModel upgrade;

    public CapitalUpgradePreviewRequest(CapitalStructureModel structure, CapitalUpgradeModel upgrade)
    {
      this.structure = structure;
      this.upgrade = upgrade;
    }
  }
}
