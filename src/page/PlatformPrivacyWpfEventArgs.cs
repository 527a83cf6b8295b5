/*
 * Carries which privacy-page action the user chose, finish or modify.
 */
namespace RemoteplayUI.page
{
    using System;

    public class PlatformPrivacyWpfEventArgs : EventArgs
    {
        public PLATFORM_PRIVACY_WPF_EVENT result;
    }
}
