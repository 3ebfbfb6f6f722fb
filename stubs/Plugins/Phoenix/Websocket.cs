// Stand-in for the Phoenix channels client (PhoenixSharp): the websocket seam that the game fills
// with its own adapter (ChatWebsocketHelper builds it on websocket-sharp).
using System;

namespace Phoenix
{
    public interface IWebsocket
    {
        void Connect();
        void Send(string message);
        void Close(ushort? code = null, string message = null);
    }

    public interface IWebsocketFactory
    {
        IWebsocket Build(WebsocketConfiguration config);
    }

    public struct WebsocketConfiguration
    {
        public Uri uri;
        public Action<IWebsocket> onOpenCallback;
        public Action<IWebsocket, ushort, string> onCloseCallback;
        public Action<IWebsocket, string> onErrorCallback;
        public Action<IWebsocket, string> onMessageCallback;
    }

    public interface ILogger
    {
        void Log(LogLevel level, string source, string message);
    }
}

// Global, so that it does not clash with WebSocketSharp.LogLevel where both namespaces are used.
public enum LogLevel { Trace, Debug, Info, Warn, Error }
