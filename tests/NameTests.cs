using Xunit;

public unsafe class NameTests
{
    [Fact]
    public void NameExtensionAndComparisonHelpers()
    {
        sbyte* path = Native.Text("C:\\music/dir\\a.b.sid");
        Assert.Equal(13u, Module1.cvu(path));
        Assert.Equal(9u, Module1.cvv(path));
        Assert.Equal(".sid", new string(Module1.cvw(path)));

        sbyte* bare = Native.Text("tune");
        Assert.Equal(0u, Module1.cvu(bare));
        Assert.Equal(0u, Module1.cvv(bare));
        Assert.True(Module1.cvw(bare) == bare + 4);

        Assert.True(Module1.crd(Native.Text("TUNE.SID"), Native.Text("tune.sid")));
        Assert.False(Module1.crd(Native.Text("tune.sid"), Native.Text("tune.mus")));
    }

    [Fact]
    public void LimitedComparisonStopsAtTheLimitOrTheEnd()
    {
        sbyte* upper = Native.Text("MUSIC.MUS");
        sbyte* lower = Native.Text("music.str");
        Assert.True(Module1.crd(upper, lower, 6u));
        Assert.False(Module1.crd(upper, lower, 7u));
        Assert.False(Module1.crd(Native.Text("abc"), Native.Text("abcd"), 10u));
        Assert.True(Module1.crd(Native.Text("abc"), Native.Text("ABC"), 10u));
        Assert.False(Module1.crd(null, lower, 3u));
        Assert.True(Module1.crd(upper, lower, 0u));
    }
}
