/*
 * Tests the native LS core through Module1: a string list built and searched, a user configuration
 * saved through one owner and read back through a new owner of the same product name, and
 * reference counting on an owner. Each test frees the native memory it allocates.
 */
using System;
using System.Windows.Forms;
using Xunit;

/// <summary>The LS core: lists, settings and the owner.</summary>
public unsafe class CoreTests
{
    [Fact]
    public void StringListFindsNamesWithoutRegardToCase()
    {
        TLSStringList* list = Module1.CreateLSStringList();
        // Twenty entries, file0.txt to file19.txt, so index 20 is one past the end and file20.txt
        // is absent.
        for (int i = 0; i < 20; i++)
        {
            Module1.LSStringListAdd(list, "file" + i + ".txt");
        }
        sbyte* name = Module1.LSStrDup("FILE17.TXT");
        sbyte* other = Module1.LSStrDup("file20.txt");
        Assert.Equal(20u, Module1.LSListCount((TLSList*)list));
        Assert.Equal("file3.txt", new string(Module1.LSStringListItem(list, 3)));
        Assert.True(Module1.LSListItem((TLSList*)list, 20) == null);
        // The search is given FILE17.TXT in upper case and must still match file17.txt.
        Assert.True(Module1.StringListContainsFile(null, list, name));
        Assert.False(Module1.StringListContainsFile(null, list, other));
        Module1.LSFree(name); Module1.LSFree(other);
        Module1.DestroyLSStringList(list);
    }

    [Fact]
    public void SettingsSurviveANewOwnerAndFillTheUserConfig()
    {
        TLSOwner* owner = Module1.CreateLSOwner("CoreTest2");
        TLSUserConfig config = new TLSUserConfig();
        config.bChkUpdate = 1;
        config.pdwOpt = 0;
        Module1.LSSaveUserConfig(owner, &config);
        Module1.FreeLSOwner(owner);

        // A new owner of the same product name has to read the values from where the first owner
        // saved them.
        owner = Module1.CreateLSOwner("CoreTest2");
        TLSUserConfig loaded = new TLSUserConfig();
        Module1.LSLoadUserConfig(owner, &loaded);
        Assert.Equal(1, loaded.bChkUpdate);
        Assert.Equal(0, loaded.pdwOpt);
        Module1.FreeLSOwner(owner);
    }

    [Fact]
    public void OwnerIsFreedWithItsLastReference()
    {
        TLSOwner* owner = Module1.CreateLSOwner("CoreTest3");
        // hData is kept before the owner is freed, so the handle table can still be checked once
        // the owner is gone.
        int hData = owner->hData;
        Module1.LSOwnerAddRef(owner);
        Module1.FreeLSOwner(owner);
        // One AddRef has been taken, so FreeLSOwner alone must leave the handle alive.
        Assert.NotNull(Module1.LSHandleGet(hData));
        Module1.LSOwnerRelease(owner);
        Assert.Null(Module1.LSHandleGet(hData));
    }
}
