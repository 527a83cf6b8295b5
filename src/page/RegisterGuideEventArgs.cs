/*
 * Carries the register-or-cancel outcome of the registration guide to its host.
 */
namespace RemoteplayUI.page
{
    using System;

    public class RegisterGuideEventArgs : EventArgs
    {
        public REGISTER_GUIDE_RESULT result;
    }
}
