/*
 * Native-layout struct with one pointer to the next struct of its type; Join passes both given
 * pointers unchanged to Module1.LinkNode.
 */
namespace NativeTypes
{
    using SELVONOR;
    using System.Runtime.CompilerServices;

    [NativeCppClass, Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(0x40)]
    internal struct NativeNodeLinkA
    {
        public unsafe NativeNodeLinkA* pNext;

        [SpecialName]
        public static unsafe void Join(NativeNodeLinkA* first, NativeNodeLinkA* second)
        {
            Module1.LinkNode(first, second);
        }
    }
}
