// Stand-in for the hidden-string lookup that the build's obfuscator injects.
// It decodes nothing and holds no plain text of the hidden strings: each offset
// gets an opaque token that is distinct per offset and stable between calls.
namespace StringLookup
{
    public static class CUW4Eg6Nuyskt1y3Wa
    {
        public static string JkN712kS8(int offset)
        {
            return "\u0001" + offset.ToString("X8");
        }
    }
}
