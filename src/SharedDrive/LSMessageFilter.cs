using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SharedDrive
{
	public partial class LSMessageFilter : System.Windows.Forms.IMessageFilter, System.IDisposable
	{
		private TfrmSharedDrive FOwner;
		private unsafe TLSStringList* m_pDropStringList;
		private unsafe TLSOwner* m_pLSOwner;

        public unsafe LSMessageFilter(TLSOwner* pLSOwner, TfrmSharedDrive aOwner)
        {
            m_pLSOwner = pLSOwner;
            // A null owner is neither registered nor released.
            if (m_pLSOwner != null)
            {
                Module1.LSOwnerAddRef(m_pLSOwner);
            }

            FOwner = aOwner;
        }

        private unsafe void ReleaseOwner()
        {
            if (m_pLSOwner != null)
            {
                Module1.LSOwnerRelease(m_pLSOwner);
            }

            // Clearing the pointer makes a second Dispose skip LSOwnerRelease, so each LSOwnerAddRef gets at most one
            // LSOwnerRelease.
            m_pLSOwner = null;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool PreFilterMessage(ref Message m)
        {
            var b = false;
            // Returning true consumes message 2035, so it never reaches a window; every other
            // message passes through.
            if (m.Msg == 2035)
            {
                b = true;
                FOwner.DoShowNormal();
            }

            return b;
        }

		private unsafe void ReleaseNativeObjects()
		{
			if (m_pDropStringList != null)
			{
				Module1.DestroyLSStringList(m_pDropStringList);
			}
			// Cleared after freeing so that a second Dispose call never passes an already released
			// pointer to DestroyLSStringList again.
			m_pDropStringList = null;
			ReleaseOwner();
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
