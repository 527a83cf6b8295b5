/*
 * Carries a device-list event's result and, for selections, the chosen index.
 */
using System;

namespace RemoteplayUI
{
    public class DeviceListWpfEventArgs : EventArgs
    {
        public DEVICE_LIST_WPF_EVENT result;
        public int selectedIndex;
    }
}
