/*
 * Carries one FORM2_EVENT value as an event's payload.
 */
using System;

namespace RemoteplayUI
{
    public class Form2EventArgs : EventArgs
    {
        public FORM2_EVENT result;
    }
}
