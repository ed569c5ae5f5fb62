// Stand-in for CefSharp's FrameLoadStartEventArgs: a stage of a frame's load, told to a load handler.
using System;

namespace CefSharp
{
    public class FrameLoadStartEventArgs : EventArgs
    {
    }
}
