// Stand-in for Strings.JsonKeyLookup, where the program hides its own strings (resource
// dictionary sources, the set-mixer dialog's default address and message keys). It holds no
// strings and decodes nothing: every call throws, naming the offset asked for.
using System;

namespace Strings
{
    public static class JsonKeyLookup
    {
        public static string Qt3DdKYG62(int offset)
        {
            throw new NotSupportedException("Hidden string at offset " + offset + " is not part of this build.");
        }
    }
}
