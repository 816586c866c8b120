using UnityEngine;

namespace Rendania.View {
    /// <summary>
    /// A request for the user's report screen, from the menu whose canvas asked for it.
    /// </summary>
    public class UserReportCommand {
        /// <summary>
        /// The calling menu's CanvasGroup, carried with the request.
        /// </summary>
        public CanvasGroup callerCanvas;
    }
}
