using System.Text;
using Xunit;

public unsafe class NameTests
{
    [Fact]
    public void Smoke()
    {
        byte[] path = Encoding.ASCII.GetBytes("dir/sub\\a.b.sid\0");
        fixed (byte* p = path)
        {
            Assert.Equal(8u, Module1.cvu((sbyte*)p));
        }
    }
}
