using System;

namespace FileFusion.Model.Mediator
{
    /// <summary>
    /// Lets views and view models message each other without knowing each other.
    /// </summary>
    public interface IMediator
    {
        void Register(MediatorToken token, Action<object> callback);

        void Unregister(MediatorToken token, Action<object> callback);

        void NotifyColleagues(MediatorToken token);

        void NotifyColleagues(MediatorToken token, object args);
    }
}
