using System;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace SELVONOR
{
    public partial class LSMessageFilter : IMessageFilter, IDisposable
    {
        private GUIDlgCryptAby FOwner;
        private unsafe TLSStringList* m_pDropStringList;
        private unsafe TLSOwner* m_pLSOwner;
        private unsafe void ReleaseNativeResources()
        {
	if (m_pDropStringList != null) 
		Module1.DestroyLSStringList(m_pDropStringList);
	// Nulling each pointer after freeing it makes repeated calls do nothing, so neither native
	// object is freed twice.
	m_pDropStringList = null;
	if (m_pLSOwner != null) 
		Module1.FreeLSOwner(m_pLSOwner);
	m_pLSOwner = null;
        }
        protected virtual void Dispose(bool disposing)
        {
            // Native resources are released only on an explicit Dispose call.
            if (disposing)
            {
                ReleaseNativeResources();
            }
        }
        public void Dispose()
        {
                Dispose(true);
                GC.SuppressFinalize(this);
        }
    }
}
