/*
 * Event data with one flag telling whether a completed license check found the application
 * licensed.
 */
using System;

namespace DorvoLor.Lib
{
    public class LicenseCheckCompleteEventArgs : EventArgs
    {
        public bool Licensed { get; set; }
    }
}
