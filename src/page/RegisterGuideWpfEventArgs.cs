/*
 * Carries the action chosen in the registration view and, for register, the typed PIN.
 */
namespace RemoteplayUI.page
{
    using System;

    public class RegisterGuideWpfEventArgs : EventArgs
    {
        public REGISTER_GUIDE_WPF_EVENT result;
        public string pinCode;
    }
}
