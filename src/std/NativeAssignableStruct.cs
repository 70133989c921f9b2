using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct NativeAssignableStruct
	{
		[SpecialName]
		public unsafe static void AssignValue(NativeAssignableStruct* left, NativeAssignableStruct* right)
		{
			// The assignment is delegated to the native helper AssignNativeStruct.
			Module1.AssignNativeStruct(left, right);
		}
	}
}
