// Stand-in for CefSharp's FrameLoadEndEventArgs: a stage of a frame's load, told to a load handler.
using System;

namespace CefSharp
{
    public class FrameLoadEndEventArgs : EventArgs
    {
    }
}
