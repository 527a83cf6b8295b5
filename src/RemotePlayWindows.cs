namespace RemoteplayUI
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The main window of the UI, run by StartUp.StartRemotePlayUI on its STA thread. It hands its
    /// own handle to the engine, shows the pages and routes the engine's window messages to the
    /// page that is shown.
    /// </summary>
    public class RemotePlayWindows : Form
    {
        private delegate void PageWndProc(ref Message m);

        /// <summary>The LocalWndProc of the page that is shown; null while no page is shown.</summary>
        private PageWndProc shownPageWndProc;

        public RemotePlayWindows(long hndl)
        {
            NativeMethod.SetGlobalWinHook(hndl);
            this.Text = "RemotePlay";
            this.ClientSize = new System.Drawing.Size(1024, 768);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RemotePlayCtlMethods.initPtr(this.Handle, "");
            RemotePlayCtlMethods.sendmainwindowhandlePtr(this.Handle);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            RemotePlayCtlMethods.finPtr();
            base.OnFormClosed(e);
        }

        protected override void WndProc(ref Message m)
        {
            if (this.shownPageWndProc != null)
            {
                this.shownPageWndProc(ref m);
            }
            base.WndProc(ref m);
        }
    }
}
