/*
 * Drives a VLC-based tutorial video player from WPF bindings. Init wires player events to
 * handlers, picks the media path by UI language, and either loads it or switches to a no-internet
 * view. Player events flow into bindable properties (playing flag, position, elapsed time), while
 * the commands call back into the player. IsPositionUpdateBlocked separates the view's slider from
 * player ticks. While it is set, ticks stop overwriting position and time, and the elapsed time
 * follows dragPosition. Clearing it seeks to the last written position. Mute works by zeroing the
 * volume and later restoring a cached value.
 */
using AbCommons.Commands;
using AbCommons.Helper;
using AbCommons.ViewModels;
using AbDefault;
using AbLog.Commons.Interfaces;
using Meta.Vlc;
using Meta.Vlc.Interop.Media;
using Meta.Vlc.Wpf;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace FileFusion.ViewModel.ViewModels
{
  public class TutorialViewModel : BaseViewModel
  {
    /// <summary>
    /// Shared by every handler and by the MediaPosition and IsPositionUpdateBlocked setters. Init
    /// assigns it before setting IsPositionUpdateBlocked, because that setter already seeks the
    /// player.
    /// </summary>
    public VlcPlayer mediaPlayer;

    private IAbLog logger;
    private Dispatcher dispatcher;

    /// <summary>
    /// Holds the volume saved when mute turns on and restored when it turns off. It starts at 0, so
    /// unmuting before any mute sets the volume to 0.
    /// </summary>
    private int cachedVolume;
    /// <summary>
    /// Written from outside. It is read only while IsPositionUpdateBlocked is true, and values of 0
    /// or less are ignored.
    /// </summary>
    public double dragPosition;

    private string _muteStatus;
    #region MuteStatus

    public string MuteStatus
    {
      get { return _muteStatus; }
      set { SetProperty(ref _muteStatus, value); }
    }

    #endregion
    
    #region NoInternetVisibility

    private Visibility _noInternetVisibility = Visibility.Collapsed;

    public Visibility NoInternetVisibility
    {
      get { return _noInternetVisibility; }
      set { SetProperty(ref _noInternetVisibility, value); }
    }

    #endregion

    private Visibility _playerVisibility;

    public Visibility PlayerVisibility
    {
      get { return _playerVisibility; }
      set { SetProperty(ref _playerVisibility, value); }
    }

    private float _mediaPosition;

    /// <summary>
    /// Writes from the view seek the player unless a drag is active. Player ticks set the field
    /// only, so playback is not sought on every tick.
    /// </summary>
    public float MediaPosition
    {
      get { return _mediaPosition; }
      set
      {

        if (!IsPositionUpdateBlocked)
        {
          mediaPlayer.Position = value;
        }
        // The field is updated even while a drag is active, so the value written last is the one
        // sought once the block is released.
        SetProperty(ref _mediaPosition, value);
      }
    }

    private TimeSpan _currentRuntimeSpan;

    public TimeSpan CurrentRuntimeSpan
    {
      get { return _currentRuntimeSpan; }
      set { SetProperty(ref _currentRuntimeSpan, value); }
    }

    private bool _isCurrentlyPlaying;

    public bool IsCurrentlyPlaying
    {
      get { return _isCurrentlyPlaying; }
      set { SetProperty(ref _isCurrentlyPlaying, value); }
    }

    private bool _isPositionUpdateBlocked;

    public bool IsPositionUpdateBlocked
    {
      get { return _isPositionUpdateBlocked; }
      set
      {
        SetProperty(ref _isPositionUpdateBlocked, value);
        // Releasing the block seeks to the slider's final value. Setting it to true leaves the
        // player untouched.
        if (!value)
        {
          mediaPlayer.Position = MediaPosition;
        }
      }
    }

    private string _mediaPath;

    public string MediaPath
    {
      get { return _mediaPath; }
      set { SetProperty(ref _mediaPath, value); }
    }


    private bool _isMediaLoading;

    public bool IsMediaLoading
    {
      get { return _isMediaLoading; }
      set { SetProperty(ref _isMediaLoading, value); }
    }

    public ICommand PlayCommand { get; set; }
    public ICommand PauseCommand { get; set; }
    public ICommand StopCommand { get; set; }
    public ICommand PlayPauseCommand { get; set; }

    public TutorialViewModel(VlcPlayer vlcPlayer)
    {
      Init(vlcPlayer);
    }

    private void Init(VlcPlayer vlcPlayer)
    {
      AbstractApplication.Log.Info("Initialize Mediaplayer");
      dispatcher = Dispatcher.CurrentDispatcher;
      logger = AbstractApplication.Log;
      mediaPlayer = vlcPlayer;

      IsCurrentlyPlaying = false;
      IsPositionUpdateBlocked = false;
      CurrentRuntimeSpan = new TimeSpan();

      PlayCommand = new RelayCommand(PlayMedia);
      PauseCommand = new RelayCommand(PauseMedia);
      PlayPauseCommand = new RelayCommand(PlayPauseMedia);
      // Stop is enabled only while the inner player is Playing or Paused.
      StopCommand = new RelayCommand(StopMedia, obj =>
      (mediaPlayer.VlcMediaPlayer.State == MediaState.Playing || mediaPlayer.VlcMediaPlayer.State == MediaState.Paused));

      mediaPlayer.StateChanged += PlayerStateChanged;
      // Mute starts on the cached-volume handler. VolumeChanged swaps it temporarily.
      mediaPlayer.IsMuteChanged += SoundMutedChangedWithCachedVolume;
      mediaPlayer.PositionChanged += MediaPositionChanged;
      mediaPlayer.VolumeChanged += VolumeChanged;
      mediaPlayer.TimeChanged += PlayTimeChanged;
      mediaPlayer.Loaded += PlayerLoaded;

      mediaPlayer.VlcMediaPlayer.MediaChanged += MediaChangedInPlayer;
      mediaPlayer.VlcMediaPlayer.Buffering += PlayerBuffers;
      mediaPlayer.VlcMediaPlayer.VideoOutChanged += VideoOutChanged;


      if (AbstractApplication.Language.IsGermanSelected)
      {
        MediaPath = "https://media.example/filefusion/intro-de.mp4";
      }
      else
      {
        MediaPath = "https://media.example/filefusion/intro-en.mp4";
      }

      // When offline the media is never loaded, and only the visibility flags change.
      if (InternetHelper.IsOnline)
      {
        mediaPlayer.LoadMedia(MediaPath);
      }
      else
      {
        HandleNoInternetConnection();
      }
    }

    /// <summary>
    /// Playback starts automatically once the player element has loaded.
    /// </summary>
    private void PlayerLoaded(object sender, RoutedEventArgs e)
    {
      mediaPlayer.Play();
    }

    private void HandleNoInternetConnection()
    {
      NoInternetVisibility = Visibility.Visible;
      PlayerVisibility = Visibility.Collapsed;
    }



    private void VideoOutChanged(object sender, EventArgs e)
    {
    }

    private void PlayerBuffers(object sender, MediaPlayerBufferingEventArgs e)
    {
    }

    private void MediaChangedInPlayer(object sender, MediaPlayerMediaChangedEventArgs e)
    {
      if (e.NewMedia != null)
        AbstractApplication.Log.Info(e.NewMedia.ToString());
    }

    private void PlayTimeChanged(object sender, EventArgs e)
    {
      // During a drag the elapsed time is driven by MediaPositionChanged from dragPosition
      // instead.
      if (!IsPositionUpdateBlocked)
      {
        CurrentRuntimeSpan = mediaPlayer.Time;
      }
    }

    private void VolumeChanged(object sender, EventArgs e)
    {
      // Raising the volume while muted unmutes. The handler is swapped so that unmuting keeps the
      // new volume instead of restoring cachedVolume. Example: muted with 50 cached, the user sets
      // 30; the plain handler leaves 30, while the cached one would reset it to 50. Muting sets
      // the volume to 0, which fails this check, so there is no loop.
      if (mediaPlayer.IsMute && mediaPlayer.Volume > 0)
      {
        mediaPlayer.IsMuteChanged -= SoundMutedChangedWithCachedVolume;
        mediaPlayer.IsMuteChanged += SoundMutedChanged;
        mediaPlayer.IsMute = false;
        mediaPlayer.IsMuteChanged -= SoundMutedChanged;
        mediaPlayer.IsMuteChanged += SoundMutedChangedWithCachedVolume;
      }
    }

    private void MediaPositionChanged(object sender, EventArgs e)
    {
      if (!IsPositionUpdateBlocked)
      {
        // Writes the backing field directly, bypassing the setter, so a tick from the player does
        // not seek the player back to where it already is.
        SetProperty(ref _mediaPosition, mediaPlayer.Position, nameof(MediaPosition));
      }
      else
      {
        // The time is shown for the dragged spot instead. Example: dragPosition 0.25 on a 120 s
        // video gives 30 s.
        if (dragPosition > 0.0)
          CurrentRuntimeSpan = CalculateTimeForPosition(dragPosition);
      }
    }

    private TimeSpan CalculateTimeForPosition(double position)
    {
      // Position is a fraction of the media's duration, multiplied by the total seconds.
      return TimeSpan.FromSeconds(position * mediaPlayer.VlcMediaPlayer.Media.Duration.TotalSeconds);
    }

    private void SoundMutedChangedWithCachedVolume(object sender, EventArgs e)
    {
      // Muting caches the current volume, then zeroes it. Unmuting restores the cached value.
      if (mediaPlayer.IsMute)
      {
        cachedVolume = mediaPlayer.Volume;
        mediaPlayer.Volume = 0;
      }
      else
        mediaPlayer.Volume = cachedVolume;
    }

    /// <summary>
    /// Attached only for the duration of the unmute inside VolumeChanged. It never touches the
    /// volume on unmute.
    /// </summary>
    private void SoundMutedChanged(object sender, EventArgs e)
    {
      if (mediaPlayer.IsMute)
      {
        mediaPlayer.Volume = 0;
      }
    }

    private void PlayerStateChanged(object sender, ObjectEventArgs<MediaState> e)
    {
      switch (e.Value)
      {
        case MediaState.Playing:
          {
            IsCurrentlyPlaying = true;
            mediaPlayer.IsHitTestVisible = true;
            break;
          }
        case MediaState.Stopped:
          {
            IsCurrentlyPlaying = false;
            // Goes through the setter, so unless a drag is active this also seeks the player to 0.
            MediaPosition = 0;
            break;
          }
        case MediaState.Paused:
          {
            IsCurrentlyPlaying = false;
            break;
          }
        case MediaState.Ended:
          {

            IsCurrentlyPlaying = false;
            // Ended is turned into an explicit stop. PlayPauseMedia restarts only from Stopped and
            // would otherwise call PauseOrResume.
            mediaPlayer.VlcMediaPlayer.Stop();
            break;
          }
      }
    }

    private void PlayMedia(object param)
    {
      mediaPlayer.VlcMediaPlayer.Play();
    }

    private void PauseMedia(object param)
    {
      // A stopped or ended player has nothing to pause, so the command starts playback instead.
      if (mediaPlayer.VlcMediaPlayer.State == MediaState.Stopped || mediaPlayer.VlcMediaPlayer.State == MediaState.Ended)
      {
        mediaPlayer.VlcMediaPlayer.Play();
      }
      else
      {
        AbstractApplication.Log.Info("Now in PauseMedia");
        mediaPlayer.VlcMediaPlayer.PauseOrResume();
      }
    }

    private void PlayPauseMedia(object obj)
    {
      // Only Stopped restarts. Every other state, Ended included, goes to PauseOrResume.
      if (mediaPlayer.VlcMediaPlayer.State == MediaState.Stopped)
      {
        mediaPlayer.VlcMediaPlayer.Play();
      }
      else
      {
        mediaPlayer.VlcMediaPlayer.PauseOrResume();
      }
    }

    private void StopMedia(object obj)
    {
      try
      {
        // Both the inner player and the wrapper are stopped. An SEHException raised by the native
        // call is logged instead of escaping the command.
        mediaPlayer.VlcMediaPlayer.Stop();
        mediaPlayer.Stop();
      }
      catch (SEHException e)
      {
        AbstractApplication.Log.Error(e.Message);
      }
    }

  }
}
