/*
 * Event data holding one string message, set by the constructor and reassignable afterward.
 */
using System;
using System.IO.Pipes;

namespace WorkSpacesClient.Windows.ipc
{
    public class PipeEventArgs : EventArgs
    {
        public string Message { get; set; }
        public PipeEventArgs(string message)
        {
            Message = message;
        }
    }
}
