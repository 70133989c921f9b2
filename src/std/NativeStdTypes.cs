using System.Runtime.InteropServices;

namespace std
{
	/// <summary>Base of the std containers; holds nothing of its own.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct _Container_base_aux
	{
		public int dwReserved;
	}

	/// <summary>A C string held by the std exceptions: pointer to the text.</summary>
	internal unsafe struct basic_string
	{
		public sbyte* pszText;
	}

	/// <summary>Exception object: the message (a basic_string) stands 12 bytes in.</summary>
	[StructLayout(LayoutKind.Explicit, Size = 24)]
	internal struct logic_error
	{
		[FieldOffset(12)] public basic_string Message;
	}

	[StructLayout(LayoutKind.Explicit, Size = 24)]
	internal struct runtime_error
	{
		[FieldOffset(12)] public basic_string Message;
	}

	/// <summary>Two 32-bit fields, copied by AssignBlock.</summary>
	[StructLayout(LayoutKind.Explicit, Size = 8)]
	internal struct SBlock
	{
		[FieldOffset(0)] public int iFirst;
		[FieldOffset(4)] public int iSecond;
	}
}
