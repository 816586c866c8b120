/*
 * Holds the map seed of a custom game as text in an input field. SetUp and the button both fill
 * the field with a random integer from RNG. GetSeed parses the text; if it is not a valid integer,
 * it writes a new random seed into the field and returns that.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class CustomGameSeedPanel : MB
    {
        [SerializeField] private TMP_InputField input;
        [SerializeField] private Button button;

        private void Start()
        {
            StartButton();
        }

        private void StartButton()
        {
            button.AddCallback(SetRandomSeed);
        }

        public void SetUp()
        {
            SetRandomSeed();
        }

        public int GetSeed()
        {
            if (!int.TryParse(input.text, out int seed))
            {
                SetRandomSeed();
                seed = int.Parse(input.text);
            }
            return seed;
        }

        private void SetRandomSeed()
        {
            input.text = RNG.Int().ToString();
        }

        public void SetLayout(int seed)
        {
            input.text = seed.ToString();
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(input, out input, "InputField");
            this.EnsureComponent(button, out button, "Button");
        }
    }
}
