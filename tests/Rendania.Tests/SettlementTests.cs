using Rendania.Controller;
using UnityEngine.SceneManagement;
using Xunit;

namespace Rendania.Tests
{
    /// The settlement's start and its map, time and HUD (issue 12), played through the program as the player starts it.
    public class SettlementTests
    {
        // J37
        [Fact]
        public void EmbarkingStartsANewSettlementFromTheEmbarksConditions()
        {
            using var game = TestGame.InANewSettlement();
            var conditions = MB.MetaStateService.GameConditions;

            Assert.Equal(MainController.GameScene, SceneManager.GetActiveScene().name);
            Assert.True(GameController.IsGameActive);
            Assert.Equal(conditions.biome, MB.Biome.Name);
            Assert.Equal(conditions.initialVillagers.Count, MB.VillagersService.VillagerCount);
            Assert.Contains("-- pickable Hearth: Hearth", game.Screen());
        }
    }
}
