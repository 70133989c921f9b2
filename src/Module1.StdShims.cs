using NativeTypes;
using std;

/// <summary>The std shims and the design handle.</summary>
internal unsafe partial class Module1
{
    /// <summary>The C string a basic_string holds.</summary>
    internal static sbyte* BasicStringCStr(basic_string* pString)
    {
        return pString->pszText;
    }

    /// <summary>Assign: the left struct becomes a copy of the right one.</summary>
    internal static void AssignNativeStruct(NativeAssignableStruct* pLeft, NativeAssignableStruct* pRight)
    {
        *pLeft = *pRight;
    }

    /// <summary>Transfer: the left struct takes the right one's value, and the right one is left empty.</summary>
    internal static void TransferNativeStruct(NativeCharStruct* pLeft, NativeCharStruct* pRight)
    {
        if (pLeft != pRight)
        {
            *pLeft = *pRight;
            *pRight = default(NativeCharStruct);
        }
    }

    /// <summary>Link: pSecond goes into the chain right after pFirst.</summary>
    internal static void LinkNode(NativeNodeLinkA* pFirst, NativeNodeLinkA* pSecond)
    {
        pSecond->pNext = pFirst->pNext;
        pFirst->pNext = pSecond;
    }

    /// <summary>Unlink: pSecond leaves the chain that starts at pFirst (a NativeNodeLinkB).</summary>
    internal static void UnlinkNode(void* pFirst, NativeNodeLinkB* pSecond)
    {
        NativeNodeLinkB* pPrev = (NativeNodeLinkB*)pFirst;
        while (pPrev != null && pPrev->pNext != pSecond)
        {
            pPrev = pPrev->pNext;
        }
        if (pPrev != null)
        {
            pPrev->pNext = pSecond->pNext;
            pSecond->pNext = null;
        }
    }

    /// <summary>Frees the handle of an APMGUIDesign (see DestroyGUIDesign).</summary>
    internal static void FreeGUIDesignHandle(int hDesign)
    {
        LSHandleFree(hDesign);
    }
}
