using NativeTypes;
using std;

/// <summary>The std shims and the design handle, each in its plainest meaning.</summary>
internal unsafe partial class Module1
{
    /// <summary>The C string an au holds.</summary>
    internal static sbyte* aqu(au* pString)
    {
        return pString->pszText;
    }

    /// <summary>Assign: the left struct becomes a copy of the right one.</summary>
    internal static void su(NativeAssignableStruct* pLeft, NativeAssignableStruct* pRight)
    {
        *pLeft = *pRight;
    }

    /// <summary>Transfer: the left struct takes the right one's value, and the right one is left empty.</summary>
    internal static void tp(NativeCharStruct* pLeft, NativeCharStruct* pRight)
    {
        if (pLeft != pRight)
        {
            *pLeft = *pRight;
            *pRight = default(NativeCharStruct);
        }
    }

    /// <summary>Link: pSecond goes into the chain right after pFirst.</summary>
    internal static void afo(NativeNodeLinkA* pFirst, NativeNodeLinkA* pSecond)
    {
        pSecond->pNext = pFirst->pNext;
        pFirst->pNext = pSecond;
    }

    /// <summary>Unlink: pSecond leaves the chain that starts at pFirst (a NativeNodeLinkB).</summary>
    internal static void agx(void* pFirst, NativeNodeLinkB* pSecond)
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
    internal static void jdl(int hDesign)
    {
        LSHandleFree(hDesign);
    }
}
