using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Windows.ipc
{
    /// <summary>
    /// This process's end of an anonymous pipe to a child process, which receives
    /// <see cref="ClientHandle"/> on its command line. A message is one line of text; the reader
    /// raises OnMessageReceived once per line, on its own thread, until the other end closes.
    /// </summary>
    public class AnonymousPipeServer : IDisposable
    {
        private readonly AnonymousPipeServerStream _pipe;
        private Thread _reader;

        public AnonymousPipeServer(PipeDirection direction)
        {
            _pipe = new AnonymousPipeServerStream(direction, HandleInheritability.Inheritable);
        }

        public event EventHandler<PipeEventArgs> OnMessageReceived;

        /// <summary>
        /// The child's end, as a handle the child process inherits.
        /// </summary>
        public string ClientHandle => _pipe.GetClientHandleAsString();

        /// <summary>
        /// Closes this process's copy of the child's end once the child has been started, so that
        /// the reader ends when the child does.
        /// </summary>
        public void ReleaseClientHandle()
        {
            _pipe.DisposeLocalCopyOfClientHandle();
        }

        public void StartReader()
        {
            if (_reader != null)
            {
                return;
            }

            _reader = new Thread(ReadMessages) { IsBackground = true, Name = "AnonymousPipeReader" };
            _reader.Start();
        }

        private void ReadMessages()
        {
            try
            {
                using (var reader = new StreamReader(_pipe, Encoding.UTF8, false, 4096, true))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        OnMessageReceived?.Invoke(this, new PipeEventArgs(line));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Warning($"Anonymous pipe reader stopped: {e.Message}");
            }
        }

        public void Dispose()
        {
            _pipe.Dispose();
        }
    }
}
