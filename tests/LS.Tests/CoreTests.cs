using Xunit;

public unsafe class CoreTests
{
    [Fact]
    public void StrlenCountsUpToTheTerminator()
    {
        sbyte* p = Module1.LSStrDup("abc");
        Assert.Equal(3u, Module1.strlen(p));
        Module1.LSFree(p);
    }
}
