using System;
using System.Net.Sockets;
using System.Threading;

namespace TorteRa
{
    /// <summary>
    /// Sends the queued log4j XML records of one MyTcpLoggerProvider to RemoteAddress:RemotePort on
    /// a background thread. Records stay queued while there is no connection, up to
    /// MaxQueueItemCount; more are dropped. It must not log through MyLogManager, which would feed
    /// its own errors back into this queue.
    /// </summary>
    internal class TcpAppender
    {
        /// <summary>
        /// Pause before connecting again after a failed connect or send.
        /// </summary>
        private const int ReconnectDelayMilliseconds = 1000;

        private readonly MyTcpLoggerProvider _provider;
        private readonly SimpleConcurrentQueue<string> _queue = new SimpleConcurrentQueue<string>();
        private readonly AutoResetEvent _hasMessage = new AutoResetEvent(false);

        public TcpAppender(MyTcpLoggerProvider provider)
        {
            _provider = provider;
        }

        public void EnqueueMsg(string msg)
        {
            if (_queue.Count >= _provider.MaxQueueItemCount)
            {
                return;
            }
            _queue.Enqueue(msg);
            _hasMessage.Set();
        }

        /// <summary>
        /// Starts the sender thread; it runs, in the background, for the rest of the process.
        /// </summary>
        public void ActivateOptions()
        {
            new Thread(SendLoop) { IsBackground = true, Name = "TorteRa.TcpAppender" }.Start();
        }

        private void SendLoop()
        {
            while (true)
            {
                try
                {
                    using (var client = new TcpClient())
                    {
                        client.Connect(_provider.RemoteAddress, _provider.RemotePort);
                        SendQueued(client);
                    }
                }
                catch (Exception)
                {
                    Thread.Sleep(ReconnectDelayMilliseconds);
                }
            }
        }

        /// <summary>
        /// A record leaves the queue only after it was written, so one that fails is sent again on
        /// the next connection. Throws once the viewer has closed the connection.
        /// </summary>
        private void SendQueued(TcpClient client)
        {
            var stream = client.GetStream();
            while (true)
            {
                // Readable with nothing to read means the viewer closed its end.
                if (client.Client.Poll(0, SelectMode.SelectRead) && client.Client.Available == 0)
                {
                    throw new SocketException((int)SocketError.ConnectionReset);
                }
                if (!_queue.TryPeek(out var msg))
                {
                    _hasMessage.WaitOne(ReconnectDelayMilliseconds);
                    continue;
                }
                var bytes = _provider.Encoding.GetBytes(msg);
                stream.Write(bytes, 0, bytes.Length);
                _queue.TryDequeue(out _);
            }
        }
    }
}
