/*
 * Tests that ApplyColors follows the flag word of the design it is given. Flags 2|4|8 keep a
 * control's colours and border, flag 4 gives a fixed colour to each control type's own property,
 * flag 8 with 4 picks other system colours, and flag 16 flattens a button. A tool strip is shown
 * in each case. The last test builds a skin from settings on a dialog, checks that its text
 * contrasts with the background, and checks that the design handle is freed with the dialog.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SELVONOR;
using Xunit;

/// <summary>ApplyColors as the dialogs' skins use it: the design's flag word decides.</summary>
public unsafe class ApplyColorsTests
{
    private static APMGUIDesign Design(int dwFlags)
    {
        // Only the flag word is set; every other field of the design stays at its default, so the
        // flags alone decide the result.
        APMGUIDesign design = default(APMGUIDesign);
        design.dwFlags = dwFlags;
        return design;
    }

    [Fact]
    public void ThemingOffKeepsColoursAndBorder()
    {
        APMGUIDesign design = Design(2 | 4 | 8);
        Panel panel = new Panel { BackColor = Color.Red };
        Button button = new Button { ForeColor = Color.Red };

        // The call returns true even though nothing is recoloured.
        Assert.True(Module1.ApplyColors(&design, panel, 1, Color.Blue, true));
        Assert.True(Module1.ApplyColors(&design, button, 0, Color.Blue));
        Assert.Equal(Color.Red, panel.BackColor);
        Assert.Equal(BorderStyle.None, panel.BorderStyle);
        Assert.Equal(Color.Red, button.ForeColor);
        // A null control gives false instead of an exception.
        Assert.False(Module1.ApplyColors(&design, (Panel)null, 0, Color.Blue, false));
    }

    [Fact]
    public void FixedColourGoesToEachControlsOwnProperty()
    {
        APMGUIDesign design = Design(4);
        Panel panel = new Panel();
        Button button = new Button { BackColor = Color.Red };
        Label label = new Label();
        TreeView tree = new TreeView();

        Module1.ApplyColors(&design, panel, 1, Color.Blue, true);
        Module1.ApplyColors(&design, button, 1, Color.Blue);
        Module1.ApplyColors(&design, label, 1, Color.Blue);
        Module1.ApplyColors(&design, tree, 1, Color.Blue);

        Assert.Equal(Color.Blue, panel.BackColor);
        Assert.Equal(BorderStyle.FixedSingle, panel.BorderStyle);
        Assert.Equal(Color.Blue, button.ForeColor);
        // The fixed colour goes to the button's ForeColor, so its red BackColor stays.
        Assert.Equal(Color.Red, button.BackColor);
        // A label gets a transparent background and takes the fixed colour as its text colour.
        Assert.Equal(Color.Transparent, label.BackColor);
        Assert.Equal(Color.Blue, label.ForeColor);
        Assert.Equal(SystemColors.Window, tree.BackColor);
        Assert.Equal(Color.Blue, tree.ForeColor);
    }

    [Fact]
    public void BothVariantBitsLetBit8Win()
    {
        APMGUIDesign design4 = Design(4);
        APMGUIDesign design12 = Design(4 | 8);
        Form form4 = new Form();
        Form form12 = new Form();
        Button button12 = new Button();

        Module1.ApplyColors(&design4, form4, 0, Color.Blue);
        Module1.ApplyColors(&design12, form12, 0, Color.Blue);
        Module1.ApplyColors(&design12, button12, 0, Color.Blue);

        // Flag 4 alone gives a form ButtonHighlight; with 8 added it gets AppWorkspace, so bit 8
        // wins when both are set.
        Assert.Equal(SystemColors.ButtonHighlight, form4.BackColor);
        Assert.Equal(SystemColors.AppWorkspace, form12.BackColor);
        Assert.Equal(SystemColors.ButtonFace, button12.BackColor);
        Assert.Equal(SystemColors.WindowText, button12.ForeColor);
        form4.Dispose();
        form12.Dispose();
    }

    [Fact]
    public void FlatButtonLosesItsBorderButNotItsColours()
    {
        APMGUIDesign design = Design(16);
        Button button = new Button { BackColor = Color.Red };

        Module1.ApplyColors(&design, button, 0, Color.Blue);

        Assert.Equal(FlatStyle.Flat, button.FlatStyle);
        Assert.Equal(0, button.FlatAppearance.BorderSize);
        Assert.Equal(Color.Red, button.BackColor);
    }

    [Fact]
    public void ToolStripIsAlwaysMadeVisible()
    {
        APMGUIDesign off = Design(2 | 4);
        APMGUIDesign on = Design(4);
        // Red BackColor under flags 2|4 tests that the strip is shown while its colour is kept.
        ToolStrip stripOff = new ToolStrip { Visible = false, BackColor = Color.Red };
        ToolStrip stripBoth = new ToolStrip { Visible = false };

        Module1.ApplyColors(&off, stripOff, 2, Color.Blue, Color.Green);
        Module1.ApplyColors(&on, stripBoth, 2, Color.Blue, Color.Green);

        Assert.True(stripOff.Visible);
        Assert.Equal(Color.Red, stripOff.BackColor);
        Assert.True(stripBoth.Visible);
        Assert.Equal(Color.Blue, stripBoth.BackColor);
        Assert.Equal(Color.Green, stripBoth.ForeColor);
    }

    /// <summary>Brightness (0-255) as the W3C weighs red, green and blue; text wants 125 apart.</summary>
    private static int Brightness(Color c)
    {
        // Weighted sum divided by 1000: white (255,255,255) gives 255000/1000 = 255, black gives
        // 0, and #E0F0FF gives 236926/1000 = 236.
        return (c.R * 299 + c.G * 587 + c.B * 114) / 1000;
    }

    /// <summary>
    /// One light and one dark colour, so the contrast check must hold both ways.
    /// </summary>
    [Theory]
    [InlineData("#E0F0FF")]
    [InlineData("#202020")]
    public void SkinFromTheSettingsColoursADialogAndItsHandleIsFreedWithIt(string sColor)
    {
        TLSOwner* owner = Module1.CreateLSOwner("SkinTest");
        Module1.LSSetSetting(owner, "SkinColor", sColor);
        Module1.LSSetSetting(owner, "SkinFlags", "4");
        GUIImportSave dlg = new GUIImportSave(owner, null, null);
        // The handle number is read before Dispose so the lookup afterwards can show it was
        // released.
        int hDesign = dlg.m_pLSSkin->GUIDesign.hDesign;
        // The controls are private fields of the dialog, so they are read by reflection.
        Button btn = (Button)typeof(GUIImportSave).GetField("btnForward", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
        RadioButton rb = (RadioButton)typeof(GUIImportSave).GetField("rbSave", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);

        // The text is readable: it stands out from the colour behind it, on a light and on a dark colour.
        Assert.InRange(Math.Abs(Brightness(btn.BackColor) - Brightness(btn.ForeColor)), 125, 255);
        Assert.InRange(Math.Abs(Brightness(dlg.BackColor) - Brightness(rb.ForeColor)), 125, 255);
        Assert.Equal(ColorTranslator.FromHtml(sColor), dlg.BackColor);
        dlg.Dispose();
        Assert.Null(Module1.LSHandleGet(hDesign));
        // The owner is freed after the dialog that was built on it.
        Module1.FreeLSOwner(owner);
    }
}
