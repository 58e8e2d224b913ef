/*
 * Serializable list of the six target platforms that the editor code can name.
 */
using System;

namespace DTDEditor
{
    [Serializable]
    public enum DTDPlatform
    {
        Android,
        iOS,
        MacOS,
        Windows,
        WebGL,
        WinStore
    }
}
