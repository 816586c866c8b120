// Stand-in for Unity's GUIUtility (the system clipboard is not reached: the copied text is kept here).
namespace UnityEngine
{
    public class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
