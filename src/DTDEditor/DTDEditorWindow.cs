/*
 * Serializable list of the three editor window choices: Choise, Analytics and Notifications.
 */
using System;

namespace DTDEditor
{
    [Serializable]
    public enum DTDEditorWindow
    {
        Choise,
        Analytics,
        Notifications
    }
}
