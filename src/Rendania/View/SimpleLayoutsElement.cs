namespace Rendania.View {
    /// <summary>
    /// A plain element (a group, a panel) that layouts place among their slots.
    /// </summary>
    public class SimpleLayoutsElement : MB, ISlot {
    }
}
