// A small replacement for the HybridWebSocket plug-in, over .NET's ClientWebSocket. Its events come from the socket's thread.
using System.Net.WebSockets;

namespace HybridWebSocket
{
    public enum WebSocketState { Connecting, Open, Closing, Closed }

    /// <summary>The close codes of RFC 6455.</summary>
    public enum WebSocketCloseCode
    {
        Undefined = 0, Normal = 1000, Away = 1001, ProtocolError = 1002, UnsupportedData = 1003,
        NoStatus = 1005, Abnormal = 1006, InvalidData = 1007, PolicyViolation = 1008, TooBig = 1009,
        MandatoryExtension = 1010, ServerError = 1011, TlsHandshakeFailure = 1015
    }

    public static class WebSocketFactory
    {
        public static WebSocket CreateInstance(string url) => new(new Uri(url));
    }

    public class WebSocket
    {
        private readonly Uri _uri;
        private readonly ClientWebSocket _socket = new();

        public event Action OnOpen;
        public event Action<byte[]> OnMessage;
        public event Action<string> OnError;
        public event Action<WebSocketCloseCode> OnClose;

        internal WebSocket(Uri uri) => _uri = uri;

        public void Connect() => Task.Run(Receive);

        public void Send(byte[] data)
        {
            lock (_socket) _socket.SendAsync(data, WebSocketMessageType.Binary, true, default).Wait();
        }

        /// <summary>Closes the connection normally; one not open is dropped.</summary>
        public void Close()
        {
            lock (_socket)
                if (GetState() == WebSocketState.Open)
                    _socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, default).Wait();
                else _socket.Abort();
        }

        public WebSocketState GetState() => _socket.State switch
        {
            System.Net.WebSockets.WebSocketState.None or System.Net.WebSockets.WebSocketState.Connecting => WebSocketState.Connecting,
            System.Net.WebSockets.WebSocketState.Open => WebSocketState.Open,
            System.Net.WebSockets.WebSocketState.CloseSent or System.Net.WebSockets.WebSocketState.CloseReceived => WebSocketState.Closing,
            _ => WebSocketState.Closed
        };

        private async Task Receive()
        {
            try
            {
                await _socket.ConnectAsync(_uri, default);
                OnOpen?.Invoke();
                var buffer = new byte[8192];
                var message = new MemoryStream();
                while (true)
                {
                    var result = await _socket.ReceiveAsync(buffer, default);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        OnClose?.Invoke((WebSocketCloseCode)(int)(_socket.CloseStatus ?? WebSocketCloseStatus.Empty));
                        return;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage) continue;
                    OnMessage?.Invoke(message.ToArray());
                    message.SetLength(0);
                }
            }
            catch (Exception e)
            {
                OnError?.Invoke(e.Message);
            }
        }
    }
}
