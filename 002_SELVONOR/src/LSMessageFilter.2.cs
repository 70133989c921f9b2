using SELVONOR;
using CG.Animation;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
namespace SELVONOR
{
    public class LSMessageFilter : IMessageFilter, IDisposable
    {
        private GUIDlgSafe FOwner;

        private unsafe TLSOwner* m_pLSOwner;
#nullable disable
        public unsafe LSMessageFilter(TLSOwner* pLSOwner, GUIDlgSafe aOwner)
        {
            m_pLSOwner = pLSOwner;
            // A null owner is neither registered nor released.
            if (m_pLSOwner != null)
            {
                Module1.soy((TLSOwner*)m_pLSOwner);
            }

            FOwner = aOwner;
        }

        private unsafe void ReleaseOwner()
        {
            if (m_pLSOwner != null)
            {
                Module1.soz((TLSOwner*)m_pLSOwner);
            }

            // Clearing the pointer makes a second Dispose skip soz, so each soy gets at most one
            // soz.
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

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseOwner();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
