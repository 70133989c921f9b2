namespace SharedDrive
{
	public partial class LSMessageFilter : System.Windows.Forms.IMessageFilter, System.IDisposable
	{
		private TfrmSharedDrive FOwner;
		private unsafe TLSStringList* m_pDropStringList;
		private unsafe TLSOwner* m_pLSOwner;

		private unsafe void ReleaseNativeObjects()
		{
			if (m_pDropStringList != null)
			{
				Module1.kfr(m_pDropStringList);
			}
			// Cleared after freeing so that a second Dispose call never passes an already released
			// pointer to kfr again.
			m_pDropStringList = null;
			if (m_pLSOwner != null)
			{
				Module1.kfx(m_pLSOwner);
			}
			m_pLSOwner = null;
		}

		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			// Native objects are released only on explicit disposal.
			if (disposing)
			{
				ReleaseNativeObjects();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
