/*
 * Checks the path helpers that find a file name and its extension, and the case-insensitive
 * comparisons, both whole and up to a limit.
 */
using Xunit;

public unsafe class NameTests
{
    [Fact]
    public void NameExtensionAndComparisonHelpers()
    {
        sbyte* path = Native.Text("C:\\music/dir\\a.b.sid");
        // 13 is just past the last separator, a backslash; counting only '/' gives 9, just past
        // "music/".
        Assert.Equal(13u, Module1.FileNameWithoutPath(path));
        Assert.Equal(9u, Module1.SlashedFileNameWithoutPath(path));
        Assert.Equal(".sid", new string(Module1.FileExtensionOfPath(path)));

        sbyte* bare = Native.Text("tune");
        Assert.Equal(0u, Module1.FileNameWithoutPath(bare));
        Assert.Equal(0u, Module1.SlashedFileNameWithoutPath(bare));
        // With no separator both helpers give 0; with no dot the extension is the empty text at
        // the NUL.
        Assert.True(Module1.FileExtensionOfPath(bare) == bare + 4);

        Assert.True(Module1.EqualIgnoringCase(Native.Text("TUNE.SID"), Native.Text("tune.sid")));
        Assert.False(Module1.EqualIgnoringCase(Native.Text("tune.sid"), Native.Text("tune.mus")));
    }

    [Fact]
    public void LimitedComparisonStopsAtTheLimitOrTheEnd()
    {
        sbyte* upper = Native.Text("MUSIC.MUS");
        sbyte* lower = Native.Text("music.str");
        // The first 6 characters match when case is ignored; the 7th, 'M' against 's', does not.
        Assert.True(Module1.EqualIgnoringCase(upper, lower, 6u));
        Assert.False(Module1.EqualIgnoringCase(upper, lower, 7u));
        // Running out of one string before the limit counts as unequal.
        Assert.False(Module1.EqualIgnoringCase(Native.Text("abc"), Native.Text("abcd"), 10u));
        Assert.True(Module1.EqualIgnoringCase(Native.Text("abc"), Native.Text("ABC"), 10u));
        // A null string gives false, and a limit of 0 gives true without comparing anything.
        Assert.False(Module1.EqualIgnoringCase(null, lower, 3u));
        Assert.True(Module1.EqualIgnoringCase(upper, lower, 0u));
    }
}
