/*
 * Native-layout struct with one pointer to the next struct of its type; Detach passes both given
 * pointers unchanged to Module1.UnlinkNode.
 */
namespace NativeTypes
{
    using SELVONOR;
    using System.Runtime.CompilerServices;

    [NativeCppClass, Microsoft.VisualC.MiscellaneousBits(0x40), Microsoft.VisualC.DebugInfoInPDB]
    internal struct NativeNodeLinkB
    {
        public unsafe NativeNodeLinkB* pNext;

        [SpecialName]
        public static unsafe void Detach(NativeNodeLinkB* first, NativeNodeLinkB* second)
        {
            Module1.UnlinkNode(first, second);
        }
    }
}
