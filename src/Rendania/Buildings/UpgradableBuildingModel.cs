using System.Collections.Generic;

namespace Rendania.Buildings
{
    // A building model with levels; level 0 is the building as built, every further level is an upgrade.
    public abstract class UpgradableBuildingModel : BuildingModel
    {
        public BuildingLevelModel[] levels = new BuildingLevelModel[0];

        public virtual List<string> GetProblems()
        {
            var problems = new List<string>();
            // Starts at 1 because level 0 is the building as built; every upgrade level needs at
            // least one perk.
            for (var i = 1; i < levels.Length; i++)
            {
                if (levels[i].options.Length == 0)
                    problems.Add($"Level {i} has no perks to pick");
            }

            return problems;
        }
    }
}
