// Stand-in for Unity's UnityEngine.GUIUtility: only the system clipboard text.
namespace UnityEngine
{
    public class GUIUtility
    {
        public static string systemCopyBuffer { get; set; }
    }
}
