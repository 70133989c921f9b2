/*
 * Holds static helpers that work on native structures through pointers, plus a set of ApplyColors
 * overloads that colour Windows Forms controls. The pointer helpers either return the destination
 * or pass a field's address to BasicStringCStr. Each ApplyColors call gets a design object pointer
 * and one control. It reads that object's dwFlags once and chooses between the caller's colour
 * (dwOption 1) and fixed system colours (bits 4 and 8). No state is kept between calls, so a
 * control's colours change only when an overload is called for it again.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Data.Sql;
using System.Data.SqlClient;
using Microsoft.Win32;
using std;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Returns self without reading other. A caller that chains assignments gets the destination
    /// pointer back, and no field of self is changed.
    /// </summary>
    internal static unsafe _Container_base_aux* AssignContainerBaseAux(_Container_base_aux* self, _Container_base_aux* other)
    {
        return self;
    }
    /// <summary>
    /// self must point to a live logic_error. No check is made here; the field's address goes
    /// straight to BasicStringCStr, and whatever that returns is passed back unchanged.
    /// </summary>
    internal static unsafe sbyte* LogicErrorWhat(logic_error* self)
    {
        // The message is read through BasicStringCStr from the Message field. Its offset
        // must match the layout of the object that stored the message.
        return BasicStringCStr(&self->Message);
    }
    /// <summary>
    /// Same precondition as LogicErrorWhat: self must point to a live runtime_error, because the
    /// address of its Message field is passed on without a check.
    /// </summary>
    internal static unsafe sbyte* RuntimeErrorWhat(runtime_error* self)
    {
        // Uses the same Message offset as LogicErrorWhat, so both error types must keep the
        // message field at that position.
        return BasicStringCStr(&self->Message);
    }
    /// <summary>
    /// Copies the two 32-bit fields iFirst and iSecond and returns the destination. Self-assignment
    /// is harmless because each field is read before it is written.
    /// </summary>
    internal static unsafe SBlock* AssignBlock(SBlock* self, SBlock* roBlock)
    {
        self->iFirst = roBlock->iFirst;
        self->iSecond = roBlock->iSecond;
        // Returning the destination lets callers chain the copy in the style of an assignment
        // operator.
        return self;
    }
    /// <summary>
    /// Every ApplyColors overload follows one pattern. It returns false only when the control is
    /// null, and true otherwise, even when nothing was changed. The flag word is the 32-bit dwFlags
    /// field of the design object: bit 2 switches theming off, and bits 4 and 8 select the two
    /// system-colour variants. dwOption 1 uses the fixed colour def instead of the variants. The U1
    /// attributes marshal each bool as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, Panel ths, uint dwOption, Color def, [MarshalAs(UnmanagedType.U1)] bool bShowBorder)
    {
        // The control is tested before self is touched, so a null control returns false without
        // reading dwFlags.
        if (ths == null)
        {
            return false;
        }

        // The flag word is copied into a local once, and every test in this call uses that
        // snapshot.
        int flags = self->dwFlags;
        // This test runs before the border step as well, so with bit 2 set bShowBorder has no
        // effect. For example, dwFlags 6 (2 and 4) returns true with the panel unchanged.
        if ((flags & 2) != 0)
        {
            return true;
        }

        // Any dwOption other than 1, including 0 and 2, falls through to the flag tests. In this
        // path only BackColor is set and ForeColor keeps its current value.
        if (dwOption == 1)
        {
            ths.BackColor = def;
        }
        else
        {
            // The bit 4 and bit 8 blocks here assign the same colours, so dwFlags 4, 8 or 12 all
            // give the same panel.
            if ((flags & 4) != 0)
            {
                ths.BackColor = SystemColors.Control;
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = SystemColors.Control;
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        // The border runs after either colour path. When bShowBorder is false the current
        // BorderStyle is left as it is and is not reset.
        if (bShowBorder)
        {
            ths.BorderStyle = BorderStyle.FixedSingle;
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, GroupBox ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        // GroupBox takes no border argument; dwOption 1 changes only the background.
        if (dwOption == 1)
        {
            ths.BackColor = def;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                // A group box gets the Window background with ControlText, unlike the Control
                // background used for panels.
                ths.BackColor = SystemColors.Window;
                ths.ForeColor = SystemColors.ControlText;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = SystemColors.Window;
                ths.ForeColor = SystemColors.ControlText;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, Form ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // Only BackColor follows def here; the form's ForeColor stays as it was.
            ths.BackColor = def;
        }
        else
        {
            // The two flag blocks differ for a form and run in order. With dwFlags 12, the bit 4
            // block sets ButtonHighlight and the bit 8 block then replaces it with AppWorkspace,
            // so bit 8 wins.
            if ((flags & 4) != 0)
            {
                ths.BackColor = SystemColors.ButtonHighlight;
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = SystemColors.AppWorkspace;
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, Button ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // For a button, dwOption 1 applies def to the text colour and leaves the background
            // alone.
            ths.ForeColor = def;
        }
        else
        {
            // Bit 16 is tested only in this overload. It makes the button flat with no border.
            // Each property is compared first, so a value that already matches is not assigned
            // again.
            if ((flags & 16) != 0)
            {
                if (ths.FlatStyle != FlatStyle.Flat)
                {
                    ths.FlatStyle = FlatStyle.Flat;
                }
                if (ths.FlatAppearance.BorderSize != 0)
                {
                    ths.FlatAppearance.BorderSize = 0;
                }
            }
            // The colour blocks do not depend on bit 16. With dwFlags 28 (16, 4 and 8), the button
            // becomes flat with border 0 and ends on ButtonFace, because the bit 8 block runs
            // last.
            if ((flags & 4) != 0)
            {
                ths.BackColor = SystemColors.ButtonHighlight;
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = SystemColors.ButtonFace;
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, ToolStripButton ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        // Tool strip buttons keep a transparent background in every path. Only the text colour
        // follows def or WindowText.
        if (dwOption == 1)
        {
            ths.BackColor = Color.Transparent;
            ths.ForeColor = def;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, ToolStripComboBox ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // The combo box in a tool strip gets def as background only; its text colour is
            // untouched under dwOption 1.
            ths.BackColor = def;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                ths.BackColor = SystemColors.Window;
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = SystemColors.Window;
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, ToolStripTextBox ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            ths.BackColor = def;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                // The background depends on Enabled and ReadOnly as they are at this moment. If
                // either changes later, the colour stays stale until the method is called again.
                // ForeColor is never set for this control type.
                if (ths.Enabled && !ths.ReadOnly)
                {
                    ths.BackColor = SystemColors.Window;
                }
                else
                {
                    ths.BackColor = SystemColors.Control;
                }
            }
            if ((flags & 8) != 0)
            {
                if (ths.Enabled && !ths.ReadOnly)
                {
                    ths.BackColor = SystemColors.Window;
                }
                else
                {
                    ths.BackColor = SystemColors.Control;
                }
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, TextBox ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // Under dwOption 1 def is applied whatever the box's Enabled or ReadOnly state.
            ths.BackColor = def;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                // An editable, enabled text box gets Window; a disabled or read-only one gets
                // Control. Both flag bits use the same rule.
                if (ths.Enabled && !ths.ReadOnly)
                {
                    ths.BackColor = SystemColors.Window;
                }
                else
                {
                    ths.BackColor = SystemColors.Control;
                }
            }
            if ((flags & 8) != 0)
            {
                if (ths.Enabled && !ths.ReadOnly)
                {
                    ths.BackColor = SystemColors.Window;
                }
                else
                {
                    ths.BackColor = SystemColors.Control;
                }
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, RichTextBox ths, uint dwOption, Color def, [MarshalAs(UnmanagedType.U1)] bool bShowDisabled)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        // Under dwOption 1 the text colour is forced to WindowText rather than left as it was,
        // while def goes to the background.
        if (dwOption == 1)
        {
            ths.BackColor = def;
            ths.ForeColor = SystemColors.WindowText;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                // bShowDisabled forces the Control background even on an editable box. For
                // example, Enabled true, ReadOnly false and bShowDisabled true gives Control.
                if (ths.Enabled && !ths.ReadOnly && !bShowDisabled)
                {
                    ths.BackColor = SystemColors.Window;
                }
                else
                {
                    ths.BackColor = SystemColors.Control;
                }
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                if (ths.Enabled && !ths.ReadOnly && !bShowDisabled)
                {
                    ths.BackColor = SystemColors.Window;
                }
                else
                {
                    ths.BackColor = SystemColors.Control;
                }
                // ForeColor is set after the background in both flag blocks, so the text colour is
                // WindowText whichever background was chosen.
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, LinkLabel ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // LinkColor is copied from ForeColor right after ForeColor is set. Reversing these two
            // lines would copy the old text colour into the link.
            ths.BackColor = Color.Transparent;
            ths.ForeColor = def;
            ths.LinkColor = ths.ForeColor;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                // The same copy order holds in both flag blocks, so links always match the text
                // colour written just before.
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
                ths.LinkColor = ths.ForeColor;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
                ths.LinkColor = ths.ForeColor;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, Label ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // Labels stay transparent in every path; only the text colour takes def or WindowText.
            ths.BackColor = Color.Transparent;
            ths.ForeColor = def;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, ComboBox ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // The combo box follows the same split as GroupBox: def for background only, or Window
            // with WindowText from either flag bit.
            ths.BackColor = def;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                ths.BackColor = SystemColors.Window;
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = SystemColors.Window;
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, ToolStrip ths, uint dwOption, Color defBack, Color defFore)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        // Unlike the other overloads, the bit 2 test here does not return early. Colouring is
        // skipped, but control still reaches the Visible assignment below.
        if ((flags & 2) == 0)
        {
            // This overload alone treats dwOption 2, setting both background and text from the two
            // colour arguments. dwOption 1 sets only defBack, and defFore is then unused.
            if (dwOption == 2)
            {
                ths.BackColor = defBack;
                ths.ForeColor = defFore;
            }
            else if (dwOption == 1)
            {
                ths.BackColor = defBack;
            }
            else
            {
                // The flag path sets only BackColor for a tool strip; its ForeColor is left alone.
                if ((flags & 4) != 0)
                {
                    ths.BackColor = SystemColors.Control;
                }
                if ((flags & 8) != 0)
                {
                    ths.BackColor = SystemColors.Control;
                }
            }
        }
        // Visible is set for every non-null strip, whatever the flags or dwOption, so a hidden
        // strip is shown by each call.
        ths.Visible = true;
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, ToolStripLabel ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // As for LinkLabel, LinkColor must be copied after ForeColor has been written.
            ths.BackColor = Color.Transparent;
            ths.ForeColor = def;
            ths.LinkColor = ths.ForeColor;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
                ths.LinkColor = ths.ForeColor;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
                ths.LinkColor = ths.ForeColor;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, ToolStripDropDownButton ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // Under dwOption 1 the background takes def, while the flag path makes it transparent.
            // So the background depends on which path runs.
            ths.BackColor = def;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, ToolStripSeparator ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // Separators are handled like labels: transparent background, with the line colour
            // taken from def or WindowText.
            ths.BackColor = Color.Transparent;
            ths.ForeColor = def;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, Splitter ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // A splitter takes def as background under dwOption 1 and keeps its text colour. The
            // flag path gives Control with WindowText.
            ths.BackColor = def;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                ths.BackColor = SystemColors.Control;
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = SystemColors.Control;
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, TreeView ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // Even under dwOption 1 the background is chosen from Enabled: Window when enabled,
            // Control when not. def goes to ForeColor.
            if (ths.Enabled)
            {
                ths.BackColor = SystemColors.Window;
            }
            else
            {
                ths.BackColor = SystemColors.Control;
            }
            ths.ForeColor = def;
        }
        else
        {
            // Both flag bits apply the same Enabled rule and then set WindowText, so dwFlags 4, 8
            // or 12 give the same tree.
            if ((flags & 4) != 0)
            {
                if (ths.Enabled)
                {
                    ths.BackColor = SystemColors.Window;
                }
                else
                {
                    ths.BackColor = SystemColors.Control;
                }
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                if (ths.Enabled)
                {
                    ths.BackColor = SystemColors.Window;
                }
                else
                {
                    ths.BackColor = SystemColors.Control;
                }
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, ListView ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // The list view copies the tree view rules: the background follows Enabled in every
            // path, and def or WindowText goes to the text.
            if (ths.Enabled)
            {
                ths.BackColor = SystemColors.Window;
            }
            else
            {
                ths.BackColor = SystemColors.Control;
            }
            ths.ForeColor = def;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                if (ths.Enabled)
                {
                    ths.BackColor = SystemColors.Window;
                }
                else
                {
                    ths.BackColor = SystemColors.Control;
                }
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                if (ths.Enabled)
                {
                    ths.BackColor = SystemColors.Window;
                }
                else
                {
                    ths.BackColor = SystemColors.Control;
                }
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, CheckBox ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // Check boxes stay transparent so the parent's background shows through; only
            // ForeColor follows def or WindowText.
            ths.BackColor = Color.Transparent;
            ths.ForeColor = def;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApplyColors(APMGUIDesign* self, RadioButton ths, uint dwOption, Color def)
    {
        if (ths == null)
        {
            return false;
        }

        int flags = self->dwFlags;
        if ((flags & 2) != 0)
        {
            return true;
        }

        if (dwOption == 1)
        {
            // Radio buttons follow the same rules as check boxes: a transparent background with
            // def under dwOption 1, otherwise WindowText from either flag bit.
            ths.BackColor = Color.Transparent;
            ths.ForeColor = def;
        }
        else
        {
            if ((flags & 4) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
            }
            if ((flags & 8) != 0)
            {
                ths.BackColor = Color.Transparent;
                ths.ForeColor = SystemColors.WindowText;
            }
        }
        return true;
    }
}
