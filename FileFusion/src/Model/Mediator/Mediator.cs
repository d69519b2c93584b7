using System;
using System.Collections.Generic;

namespace FileFusion.Model.Mediator
{
    /// <summary>
    /// The one shared mediator: every callback registered for a token is called, in order of
    /// registration, when that token is sent.
    /// </summary>
    public class Mediator : IMediator
    {
        private readonly Dictionary<MediatorToken, List<Action<object>>> callbacks = new Dictionary<MediatorToken, List<Action<object>>>();

        public static Mediator Instance { get; } = new Mediator();

        private Mediator()
        {
        }

        public void Register(MediatorToken token, Action<object> callback)
        {
            lock (callbacks)
            {
                if (!callbacks.TryGetValue(token, out var list))
                {
                    callbacks[token] = list = new List<Action<object>>();
                }
                list.Add(callback);
            }
        }

        public void Unregister(MediatorToken token, Action<object> callback)
        {
            lock (callbacks)
            {
                if (callbacks.TryGetValue(token, out var list)) list.Remove(callback);
            }
        }

        public void NotifyColleagues(MediatorToken token)
        {
            NotifyColleagues(token, null);
        }

        public void NotifyColleagues(MediatorToken token, object args)
        {
            Action<object>[] targets;
            // A copy, so a callback may register further callbacks (e.g. by building a new view).
            lock (callbacks)
            {
                if (!callbacks.TryGetValue(token, out var list)) return;
                targets = list.ToArray();
            }
            foreach (var callback in targets)
            {
                callback(args);
            }
        }
    }
}
