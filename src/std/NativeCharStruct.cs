using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
	[MiscellaneousBits(64)]
	[NativeCppClass]
	[DebugInfoInPDB]
	internal struct NativeCharStruct
	{
		[SpecialName]
		public unsafe static void TransferValue(NativeCharStruct* left, NativeCharStruct* right)
		{
			// The transfer is delegated to the native helper TransferNativeStruct.
			Module1.TransferNativeStruct(left, right);
		}
	}
}
