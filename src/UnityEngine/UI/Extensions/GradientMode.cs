/*
 * Chooses whether a UI gradient is applied in Global or Local mode.
 */
namespace UnityEngine.UI.Extensions
{
    public enum GradientMode
    {
        Global,
        Local
    };
}
