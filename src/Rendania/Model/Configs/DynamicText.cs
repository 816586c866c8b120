namespace Rendania.Model.Configs
{
    // A text that is built when it is shown (e.g. from the current key bindings).
    public abstract class DynamicText : SO
    {
        /// <summary>
        /// Called each time the text is shown, so it follows the current state.
        /// </summary>
        public abstract string GetDynamicText();
    }
}
