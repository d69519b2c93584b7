// Stand-in for the outside video player library Meta.Vlc: Meta.Vlc.Interop.Media.MediaState.
namespace Meta.Vlc.Interop.Media
{
    public enum MediaState
    {
        Stopped,
        Playing,
        Paused,
        Ended
    }
}
