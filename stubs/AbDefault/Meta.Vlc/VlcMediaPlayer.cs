// Stand-in for the outside video player library Meta.Vlc: Meta.Vlc.VlcMediaPlayer and its media, handing playback to WPF's MediaElement.
using System;
using System.Windows.Controls;
using MediaState = Meta.Vlc.Interop.Media.MediaState;

namespace Meta.Vlc
{
    /// <summary>The loaded media: its source and its length (zero until the MediaElement knows it).</summary>
    public class VlcMedia
    {
        private readonly MediaElement element;
        private readonly Uri source;

        internal VlcMedia(MediaElement element, Uri source)
        {
            this.element = element;
            this.source = source;
        }

        public TimeSpan Duration => element.NaturalDuration.HasTimeSpan ? element.NaturalDuration.TimeSpan : TimeSpan.Zero;

        public override string ToString() => source.ToString();
    }

    /// <summary>Plays, pauses and stops the MediaElement of a VlcPlayer and keeps its state.</summary>
    public class VlcMediaPlayer
    {
        private readonly MediaElement element;

        internal VlcMediaPlayer(MediaElement element)
        {
            this.element = element;
            element.MediaEnded += (s, e) => SetState(MediaState.Ended);
            element.BufferingStarted += (s, e) => Buffering?.Invoke(this, new MediaPlayerBufferingEventArgs());
            element.BufferingEnded += (s, e) => Buffering?.Invoke(this, new MediaPlayerBufferingEventArgs());
            element.MediaOpened += (s, e) => VideoOutChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<MediaPlayerMediaChangedEventArgs> MediaChanged;
        public event EventHandler<MediaPlayerBufferingEventArgs> Buffering;
        public event EventHandler VideoOutChanged;
        internal event Action<MediaState> StateChanged;

        public MediaState State { get; private set; } = MediaState.Stopped;

        public VlcMedia Media { get; private set; }

        internal void Load(Uri source)
        {
            element.Source = source;
            Media = new VlcMedia(element, source);
            MediaChanged?.Invoke(this, new MediaPlayerMediaChangedEventArgs(Media));
        }

        /// <summary>Plays the loaded media; without media nothing happens.</summary>
        public void Play()
        {
            if (Media == null)
            {
                return;
            }
            if (State == MediaState.Ended)
            {
                element.Stop(); // from the end, play starts again at the beginning
            }
            element.Play();
            SetState(MediaState.Playing);
        }

        public void PauseOrResume()
        {
            if (State != MediaState.Playing)
            {
                Play();
                return;
            }
            element.Pause();
            SetState(MediaState.Paused);
        }

        public void Stop()
        {
            element.Stop();
            SetState(MediaState.Stopped);
        }

        private void SetState(MediaState state)
        {
            if (State == state)
            {
                return;
            }
            State = state;
            StateChanged?.Invoke(state);
        }
    }
}
