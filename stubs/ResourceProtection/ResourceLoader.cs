// Stand-in for the hidden-resource lookup that the build's obfuscator injects.
// It decodes nothing and holds no plain text of the hidden strings: each offset
// gets an opaque token that is distinct per offset and stable between calls.
namespace ResourceProtection
{
    public static class ResourceLoader
    {
        public static string ReadStringAt(int offset)
        {
            return "\u0002" + offset.ToString("X8");
        }
    }
}
