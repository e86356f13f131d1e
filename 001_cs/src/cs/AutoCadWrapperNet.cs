using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

namespace Rentadex.BelriTia.AutoCad
{

    public partial class AutoCadWrapperNet : IAutoCadWrapperNet, IDisposable
    {
        private unsafe Rentadex.BelriTia.Common.IAutoCadPlugin *psolAddin;
        private bool initialized = false;
        private IAutoCadUIEntryWrapper root;
        private IDictionary<string, IAutoCadUIEntryWrapper> dict;

        public virtual event VisualStyleChangedEventHandlerNet VisualStyleChanged
        {
            add
            {
                AppEventsNet.VisualStyleChanged += value;
            }
            remove
            {
                AppEventsNet.VisualStyleChanged -= value;
            }
        }

        public virtual void raise_VisualStyleChanged(string style)
        {
            AppEventsNet.RaiseVisualStyleChanged(style);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DestroyManaged();
            }
            else
            {
                DestroyNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
