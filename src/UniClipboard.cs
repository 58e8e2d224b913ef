/*
 * Offers static clipboard get and set calls that pick a platform backend the first time they are
 * used. On Android the calls go to a Java class through AndroidJavaClass. Elsewhere they reach
 * Unity's GUIUtility.systemCopyBuffer through reflection. The chosen backend is cached in a static
 * field, so the platform check runs only once.
 */
using UnityEngine;
using System;
using System.Reflection;

interface IBoard
{
    void SetText(string str);

    string GetText();
}

class StandardBoard : IBoard
{
    /// <summary>
    /// Stays null until the first lookup and is cached after that, so the reflection search runs
    /// only once.
    /// </summary>
    static PropertyInfo m_systemCopyBufferProperty = null;

    static PropertyInfo GetSystemCopyBufferProperty()
    {
        if (m_systemCopyBufferProperty == null)
        {
            var T = typeof(GUIUtility);
            m_systemCopyBufferProperty = T.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.Public);

            // The public lookup is tried first and the non-public one second, so the property is
            // found whether or not it is public; if both fail, the exception below is thrown.
            if (m_systemCopyBufferProperty == null)
            {
                m_systemCopyBufferProperty = T.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);
            }

            if (m_systemCopyBufferProperty == null)
            {
                throw new Exception("Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed");
            }
        }

        return m_systemCopyBufferProperty;
    }

    public void SetText(string str)
    {
        var p = GetSystemCopyBufferProperty();
        // The property is static, so the target object passed is null.
        p.SetValue(null, str, null);
    }

    public string GetText()
    {
        var p = GetSystemCopyBufferProperty();
        return (string)p.GetValue(null, null);
    }
}

class AndroidBoard : IBoard
{
    /// <summary>
    /// The Java class is looked up when the AndroidBoard is constructed, not when it is first used.
    /// </summary>
    AndroidJavaClass cb = new AndroidJavaClass("jp.ne.donuts.uniclipboard.Clipboard");

    public void SetText(string str)
    {
        // The copied text itself is written to the log on every call.
        Debug.Log($"Set Text At AndroidBoard: {str}");
        cb.CallStatic("setText", str);
    }

    public string GetText()
    {
        return cb.CallStatic<string>("getText");
    }
}

public class UniClipboard
{
    static IBoard _board;
    /// <summary>
    /// Created on first access and reused after that: the Android plugin on Android, else the
    /// standard board.
    /// </summary>
    static IBoard board
    {
        get
        {
            if (_board == null)
            {
                _board = Application.platform == RuntimePlatform.Android ? new AndroidBoard() : (IBoard)new StandardBoard();
            }
            return _board;
        }
    }

    public static void SetText(string str) => board.SetText(str);

    public static string GetText() => board.GetText();
}
