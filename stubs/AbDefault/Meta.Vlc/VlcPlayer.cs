// Stand-in for the outside video player library Meta.Vlc: the control Meta.Vlc.Wpf.VlcPlayer. No video renderer of its
// own: it shows a WPF MediaElement and raises the state, position, time, volume and mute events from it.
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using MediaState = Meta.Vlc.Interop.Media.MediaState;

namespace Meta.Vlc.Wpf
{
    public class VlcPlayer : UserControl
    {
        private readonly MediaElement element = new MediaElement { LoadedBehavior = System.Windows.Controls.MediaState.Manual, UnloadedBehavior = System.Windows.Controls.MediaState.Manual };
        private readonly DispatcherTimer ticker = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
        private float reportedPosition = -1;

        public VlcPlayer()
        {
            Content = element;
            VlcMediaPlayer = new VlcMediaPlayer(element);
            VlcMediaPlayer.StateChanged += state =>
            {
                if (state == MediaState.Playing) ticker.Start(); else ticker.Stop();
                StateChanged?.Invoke(this, new ObjectEventArgs<MediaState>(state));
                Tick();
            };
            ticker.Tick += (s, e) => Tick();
        }

        public event EventHandler<ObjectEventArgs<MediaState>> StateChanged;
        public event EventHandler PositionChanged;
        public event EventHandler TimeChanged;
        public event EventHandler VolumeChanged;
        public event EventHandler IsMuteChanged;

        public VlcMediaPlayer VlcMediaPlayer { get; }

        /// <summary>The playing position as a fraction of the media length (0..1).</summary>
        public float Position
        {
            get
            {
                double total = VlcMediaPlayer.Media?.Duration.TotalMilliseconds ?? 0;
                return total > 0 ? (float)(element.Position.TotalMilliseconds / total) : 0f;
            }
            set
            {
                // Writing back the value just reported does not seek.
                if (value == reportedPosition || VlcMediaPlayer.Media == null)
                {
                    return;
                }
                element.Position = TimeSpan.FromMilliseconds(value * VlcMediaPlayer.Media.Duration.TotalMilliseconds);
            }
        }

        public TimeSpan Time => element.Position;

        /// <summary>The volume in percent (0..100).</summary>
        public int Volume
        {
            get { return (int)Math.Round(element.Volume * 100); }
            set
            {
                if (value == Volume) return;
                element.Volume = value / 100.0;
                VolumeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsMute
        {
            get { return element.IsMuted; }
            set
            {
                if (value == element.IsMuted) return;
                element.IsMuted = value;
                IsMuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void LoadMedia(string path) => VlcMediaPlayer.Load(new Uri(path, UriKind.RelativeOrAbsolute));

        public void Play() => VlcMediaPlayer.Play();

        public void Stop() => VlcMediaPlayer.Stop();

        private void Tick()
        {
            reportedPosition = Position;
            PositionChanged?.Invoke(this, EventArgs.Empty);
            TimeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
