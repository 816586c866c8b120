/*
 * Boots the program in a TestGame with no settlement and checks that the app and meta services
 * loaded, the menu scene is open and it shows the default profile.
 */
using Rendania.Controller;
using UnityEngine.SceneManagement;
using Xunit;

namespace Rendania.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheStartLoadsTheAppAndMetaServicesAndOpensTheMenu()
        {
            using var game = new TestGame();

            Assert.True(MainController.Instance.AppServices.Loaded);
            Assert.True(MetaController.Instance.MetaServices.Loaded);
            Assert.Equal(MainController.MenuScene, SceneManager.GetActiveScene().name);
            Assert.Contains("Menu/Profiles/profileText: Default profile", game.Screen());
        }
    }
}
