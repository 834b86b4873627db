using System;
using System.Collections.Generic;
using System.Threading;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace fenrivo.Services.WebSockets.Behaviors
{
    /// <summary>
    /// A page's connection: each text message names a command of CommandHandlers. The handlers
    /// and the open, error and close calls run on the thread that created the behavior.
    /// </summary>
    public abstract class WebSocketBehaviorBase : WebSocketBehavior
    {
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        protected abstract IDictionary<string, Action> CommandHandlers { get; }

        protected abstract void OnOpenInternal();
        protected abstract void OnErrorInternal();
        protected abstract void OnCloseInternal();

        protected override void OnOpen()
        {
            post(OnOpenInternal);
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            if (CommandHandlers.TryGetValue(e.Data, out Action handler))
            {
                post(handler);
            }
            else
            {
                fenrivo.Log.Instance.err($"web ui: unknown command '{e.Data}'");
            }
        }

        protected override void OnError(ErrorEventArgs e)
        {
            fenrivo.Log.Instance.err($"web ui: {e.Message}");
            post(OnErrorInternal);
        }

        protected override void OnClose(CloseEventArgs e)
        {
            post(OnCloseInternal);
        }

        private void post(Action action)
        {
            _context.Post(_ => action(), null);
        }
    }
}
