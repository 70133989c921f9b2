// Stand-in for user32: the window functions the LS library calls, on Mono's own message queue.
// PostMessageW goes to Mono's internal XplatUI.PostMessage (reflection), so a posted WM_KEYDOWN is
// translated and types into a TextBox as on Windows.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

internal unsafe partial class Module1
{
    private static MethodInfo s_miPostMessage;

    internal static bool PostMessageW(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        // A single-line edit ignores Page Up and Page Down (a picture key of the password dialogs
        // posts Page Up); Mono's TextBox moves its caret past the end of a one-character line on
        // them, and the next character typed then throws.
        TextBoxBase pEdit = Control.FromHandle((IntPtr)hWnd) as TextBoxBase;
        if (Msg == 0x0100 && (wParam == 0x21 || wParam == 0x22) && pEdit != null && !pEdit.Multiline)
        {
            return true;
        }
        // A VK_NUMPAD0..9 key is its digit whatever the NumLock state (user32's TranslateMessage);
        // Mono would translate it by its own keyboard state, so it goes untranslated (bit 31 of
        // lParam) and its digit follows it as WM_CHAR.
        if (Msg == 0x0100 && wParam >= 0x60 && wParam <= 0x69 && lParam >= 0)
        {
            return PostMessageW(hWnd, Msg, wParam, lParam | int.MinValue) && PostMessageW(hWnd, 0x0102, wParam - 0x30, lParam);
        }
        if (s_miPostMessage == null)
        {
            Type xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            if (xplat == null)
            {
                return false;
            }
            // XplatUI has two PostMessage overloads; the one taken is (hwnd, msg, wParam, lParam).
            s_miPostMessage = Array.Find(xplat.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic), mi => mi.Name == "PostMessage" && mi.GetParameters().Length == 4);
        }
        Type msgType = s_miPostMessage.GetParameters()[1].ParameterType;
        object result = s_miPostMessage.Invoke(null, new object[] { (IntPtr)hWnd, Enum.ToObject(msgType, (int)Msg), (IntPtr)(int)wParam, (IntPtr)lParam });
        return result is bool && (bool)result;
    }

    /// <summary>Posts one key stroke (down and, with bKeyUp, up) of the virtual key wCode.</summary>
    internal static bool PostMessageEx(HWND__* hWnd, ushort wCode, bool bKeyUp)
    {
        bool bResult = PostMessageW(hWnd, 0x0100, wCode, 0);
        if (bKeyUp)
        {
            bResult = PostMessageW(hWnd, 0x0101, wCode, 0) && bResult;
        }
        return bResult;
    }

    internal static HWND__* GetActiveWindow()
    {
        Form pForm = Form.ActiveForm;
        // Without a window manager Mono knows no active form; the form holding the focus is the one.
        foreach (Form pOpen in Application.OpenForms)
        {
            if (pForm == null && pOpen.ContainsFocus)
            {
                pForm = pOpen;
            }
        }
        return pForm != null ? (HWND__*)pForm.Handle.ToPointer() : null;
    }

    /// <summary>Moves the focus to the control hWndNext of the dialog hWndDlg.</summary>
    internal static bool SetDlgFocus(HWND__* hWndNext, HWND__* hWndDlg)
    {
        Control pNext = Control.FromHandle((IntPtr)hWndNext);
        return pNext != null && pNext.Focus();
    }

    /// <summary>Dispatches the pending messages of this thread.</summary>
    internal static bool LSProcessMessages(uint dwMin, uint dwMax, uint dwFlags)
    {
        Application.DoEvents();
        return true;
    }

    /// <summary>Gives the window the style lStyle through Mono's XplatUI.SetWindowStyle.</summary>
    internal static bool LSSetWindowStyle(HWND__* hWnd, int lStyle)
    {
        Control pControl = Control.FromHandle((IntPtr)hWnd);
        if (pControl == null)
        {
            return false;
        }
        CreateParams cp = (CreateParams)typeof(Control).GetProperty("CreateParams", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pControl, null);
        cp.Style = lStyle;
        typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("SetWindowStyle", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, new object[] { (IntPtr)hWnd, cp });
        return true;
    }
}
