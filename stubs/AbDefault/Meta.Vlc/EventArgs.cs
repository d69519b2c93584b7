// Stand-in for the outside video player library Meta.Vlc: the event arguments of Meta.Vlc.
using System;

namespace Meta.Vlc
{
    public class ObjectEventArgs<T> : EventArgs
    {
        public ObjectEventArgs(T value) { Value = value; }
        public T Value { get; }
    }

    public class MediaPlayerBufferingEventArgs : EventArgs
    {
    }

    public class MediaPlayerMediaChangedEventArgs : EventArgs
    {
        public MediaPlayerMediaChangedEventArgs(VlcMedia newMedia) { NewMedia = newMedia; }
        public VlcMedia NewMedia { get; }
    }
}
