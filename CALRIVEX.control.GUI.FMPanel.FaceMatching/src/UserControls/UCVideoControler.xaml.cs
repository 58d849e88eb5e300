/*
 * Drives a Genetec SDK MediaPlayer from a WPF control bar so a camera can be watched live, played
 * from the archive, paused, stepped frame by frame, rewound, fast-forwarded or slowed. The host
 * first calls Initialize with the engine, the player and the status elements it owns, then starts
 * video through PlayLive or PlayArchive; after that the button handlers act on the same player.
 * All handlers share the six Is* flags and the state label: each action sets the player, replaces
 * the flags through StateFlagControl, and then calls AfterSetting, which redraws the button icons
 * and the host's status image and text from those flags. Public methods wrap failures in
 * FaceMatchingException, while click handlers report them through ExceptionAfterProc and stop the
 * routed event.
 */
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Media;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    public partial class UCVideoControler : UserControl
    {
        /// <summary>
        /// Player and host-owned status elements are all supplied by Initialize; until it runs they
        /// are null, so every playback call fails and is wrapped or reported as an exception.
        /// </summary>
        private Genetec.Sdk.Media.MediaPlayer player;
        private TextBlock videoTitle;
        private Image playImg;
        private TextBlock playState;
        private TextBlock playLiveText;
        private IEngine sdk;

        /// <summary>
        /// Mode flags are read by the click handlers to pick the next action and by AfterSetting to
        /// choose icons; they are only written together through StateFlagControl.
        /// </summary>
        public bool IsLive { get; private set; }
        public bool IsPlay { get; private set; }
        public bool IsPause { get; private set; }
        public bool IsSlow { get; private set; }
        public bool IsRew { get; private set; }
        public bool IsFf { get; private set; }
        /// <summary>
        /// Holds the "yyyy/MM/dd HH:mm:ss" text last used by the go-to-time button; nothing in this
        /// control reads it back.
        /// </summary>
        public string goDateTime { get; set; }
        /// <summary>
        /// Speed label such as "2x" or "-1/8x" that ChangePlayerState copies to the host's status
        /// text; the speed-stepping methods set it from the IsRew and IsFf flags.
        /// </summary>
        public string state { get; set; }

        /// <summary>
        /// Camera id string of the video now loaded, set only after the camera entity lookup
        /// succeeds.
        /// </summary>
        public string guid { get; set; }

        /// <summary>
        /// The time picker is a WinForms DateTimePicker hosted in formsHost; the "as" cast yields
        /// null if the host's child is any other type, so the constructor and enable methods would
        /// then throw.
        /// </summary>
        private System.Windows.Forms.DateTimePicker timePicker1
        {
            get { return this.formsHost.Child as System.Windows.Forms.DateTimePicker; }
        }

        /// <summary>
        /// Relative pack URIs load the icons from this assembly's Resources; the same bitmaps are
        /// shared between the control buttons and the host's status image.
        /// </summary>
        private readonly System.Windows.Media.Imaging.BitmapImage constImgPause = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/calrivex_pause.png", UriKind.Relative));
        private readonly System.Windows.Media.Imaging.BitmapImage constImgPlay = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/calrivex_play2.png", UriKind.Relative));
        private readonly System.Windows.Media.Imaging.BitmapImage constImgFf = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/calrivex_ff.png", UriKind.Relative));
        private readonly System.Windows.Media.Imaging.BitmapImage constImgRew = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/calrivex_rew.png", UriKind.Relative));
        private readonly System.Windows.Media.Imaging.BitmapImage constImgNextFrame = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/calrivex_nextimage.png", UriKind.Relative));
        private readonly System.Windows.Media.Imaging.BitmapImage constImgPrevFrame = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/calrivex_previmage.png", UriKind.Relative));
        private readonly System.Windows.Media.Imaging.BitmapImage constImgSlow = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;component/Resources/kame.png", UriKind.Relative));

        /// <summary>
        /// Sets tooltips, seeds the date and time pickers, and starts with every control disabled
        /// and all flags false until a video is played.
        /// </summary>
        public UCVideoControler()
        {
            try
            {
                InitializeComponent();

                this.btnRew2.ToolTip = Properties.Resources.STR_01_032;
                this.btnRew.ToolTip = Properties.Resources.STR_01_035;
                this.btnPlay.ToolTip = Properties.Resources.STR_01_030;
                this.btnFf.ToolTip = Properties.Resources.STR_01_037;
                this.btnFf2.ToolTip = Properties.Resources.STR_01_033;
                this.btnLive.ToolTip = Properties.Resources.STR_01_029;
                this.btnGotoTime.ToolTip = Properties.Resources.STR_01_040;
                this.btnSlow.ToolTip = Properties.Resources.STR_01_059;
                this.lblDate.ToolTip = Properties.Resources.STR_01_038;
                this.lblTime.ToolTip = Properties.Resources.STR_01_039;

                // GetStartTimeDate fills start and end by reference; only end is used, moved back
                // one hour, to preset the go-to-time pickers.
                DateTime start = DateTime.MinValue;
                DateTime end = DateTime.MinValue;
                CommonUtil.GetStartTimeDate(ref start, ref end);
                end = end.AddHours(-1);
                this.datePicker1.SelectedDate = end;
                this.timePicker1.Value = end;

                // With everything disabled, no handler can act on the player before Initialize and
                // a first play call have run.
                ControlButtonActivate(false);
                StateFlagControl(false, false, false, false, false, false);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// Must be called before PlayLive, PlayArchive or Pause; it only stores references and does
        /// not start any video.
        /// </summary>
        public void Initialize(IEngine sdk, Genetec.Sdk.Media.MediaPlayer player, TextBlock videoTitle, Image playImg, TextBlock playState, TextBlock playLiveText)
        {
            this.sdk = sdk;
            this.player = player;
            this.videoTitle = videoTitle;
            this.playImg = playImg;
            this.playState = playState;
            this.playLiveText = playLiveText;
        }

        /// <summary>
        /// A camera id with no entity returns quietly and leaves the current video and flags
        /// unchanged; an id that is not a valid GUID makes the Guid constructor throw, which is
        /// wrapped in FaceMatchingException.
        /// </summary>
        public void PlayLive(VideoDropInfo info)
        {
            try
            {
                Entity entity = GenetecSdkUtil.GetCameraEntity(sdk, info.guid);
                if ( entity == null ) return;

                Guid camera = new Guid(info.guid);
                // The player is bound to the camera before PlayLive, since playback acts on
                // whatever camera it was last initialized with.
                player.Initialize(sdk, camera);
                guid = info.guid;
                videoTitle.Text = entity.Name;
                player.PlayLive();

                StateFlagControl(true, false, false, false, false, false);
                // Live mode leaves only the go-to-time controls enabled, so leaving live video
                // means jumping to an archive time.
                ControlButtonActivateForLive();
                AfterSetting();
            }
            catch(Exception exp)
            {
                throw new FaceMatchingException(exp);
            }
        }

        /// <summary>
        /// Same flow as PlayLive, but the drop time is turned to text and parsed by
        /// DateTimeUtil.ConvLocalToUTCDateTime before seeking, and all controls are enabled
        /// afterwards.
        /// </summary>
        public void PlayArchive(VideoDropInfo info)
        {
            try
            {
                Entity entity = GenetecSdkUtil.GetCameraEntity(sdk, info.guid);
                if (entity == null ) return;

                Guid camera = new Guid(info.guid);
                DateTime playTime = DateTimeUtil.ConvLocalToUTCDateTime(info.playDateTime.ToString());
                player.Initialize(sdk, camera);
                guid = info.guid;
                videoTitle.Text = entity.Name;
                player.PlayArchive(playTime);

                StateFlagControl(false, true, false, false, false, false);
                ControlButtonActivate(true);
                AfterSetting();
            }
            catch (Exception exp)
            {
                throw new FaceMatchingException(exp);
            }
        }

        /// <summary>
        /// Pauses whatever is playing and enables all controls; in the pause state the rewind and
        /// forward buttons step single frames instead of changing speed.
        /// </summary>
        public void Pause()
        {
            try
            {
                player.Pause();

                StateFlagControl(false, false, true, false, false, false);
                ControlButtonActivate(true);
                AfterSetting();
            }
            catch (Exception exp)
            {
                throw new FaceMatchingException(exp);
            }
        }

        /// <summary>
        /// Jumps 15 seconds back from the last rendered frame and resumes at normal speed; for
        /// example a frame shown at 10:00:30 seeks to 10:00:15.
        /// </summary>
        private void btnRew2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.player.Seek(player.LastRenderedFrameTime - TimeSpan.FromSeconds(15));
                this.player.PlaySpeed = PlaySpeed.Normal;
                this.player.ResumePlaying();

                // Flags become plain play, so ChangePlayerState hides the speed label even though
                // state is not cleared here.
                StateFlagControl(false, true, false, false, false, false);

                AfterSetting();
            }
            catch (Exception exp)
            {
                ExceptionAfterProc.AfterProc(exp);
                e.Handled = true;
            }
        }

        /// <summary>
        /// When paused, steps one frame back and stays paused; otherwise it chooses a reverse
        /// speed, then calls Rewind on the player.
        /// </summary>
        private void btnRew_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.IsPause)
                {
                    this.player.PlayPreviousFrame();

                    StateFlagControl(false, false, true, false, false, false);
                }
                else
                {
                    // In slow mode the first press sets reverse at one-eighth speed, and each
                    // further press while already rewinding steps through the slow cycle in
                    // SetSlowPlaySpeed.
                    if (this.IsSlow)
                    {
                        if (this.IsRew)
                        {
                            // Flags are set before SetSlowPlaySpeed because that method picks the
                            // "-" label from IsRew.
                            StateFlagControl(false, false, false, true, true, false);
                            SetSlowPlaySpeed();
                        }
                        else
                        {
                            StateFlagControl(false, false, false, true, true, false);
                            this.player.PlaySpeed = PlaySpeed.EightTimesSlower;
                            state = "-1/8x";
                        }
                    }
                    else
                    {
                        // At normal rates the first press gives reverse at "-1x" without stepping;
                        // a second press moves Normal to DoubleTimeFaster with the label "-2x",
                        // and so on through SetNormalPlaySpeed.
                        if (this.IsRew)
                        {
                            StateFlagControl(false, false, false, false, true, false);
                            SetNormalPlaySpeed();
                        }
                        else
                        {
                            StateFlagControl(false, false, false, false, true, false);
                            this.player.PlaySpeed = PlaySpeed.Normal;
                            state = "-1x";
                        }
                    }
                    this.player.Rewind();
                }

                AfterSetting();
            }
            catch (Exception exp)
            {
                ExceptionAfterProc.AfterProc(exp);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Toggles between resuming a paused video and pausing; pausing also resets the speed to
        /// Normal so the next resume starts at normal rate.
        /// </summary>
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.IsPause)
                {
                    this.player.ResumePlaying();

                    StateFlagControl(false, true, false, false, false, false);
                }
                else
                {
                    this.player.PlaySpeed = PlaySpeed.Normal;
                    this.player.Pause();

                    StateFlagControl(false, false, true, false, false, false);
                }
                AfterSetting();
            }
            catch (Exception exp)
            {
                ExceptionAfterProc.AfterProc(exp);
                e.Handled = true;
            }
        }

        /// <summary>
        /// When paused, steps one frame forward and stays paused; otherwise it chooses a forward
        /// speed and resumes playing.
        /// </summary>
        private void btnFf_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.IsPause)
                {
                    this.player.PlayNextFrame();

                    StateFlagControl(false, false, true, false, false, false);
                }
                else
                {
                    // In slow mode the first press sets one-eighth forward speed, and further
                    // presses while already going forward cycle the slow speeds.
                    if (this.IsSlow)
                    {
                        if (this.IsFf)
                        {
                            StateFlagControl(false, false, false, true, false, true);
                            SetSlowPlaySpeed();
                        }
                        else
                        {
                            StateFlagControl(false, false, false, true, false, true);
                            this.player.PlaySpeed = PlaySpeed.EightTimesSlower;
                            state = "1/8x";
                        }
                    }
                    else
                    {
                        if (this.IsFf)
                        {
                            // At the fastest step the flags drop to plain play before
                            // SetNormalPlaySpeed wraps the speed to Normal; with IsFf false no
                            // label is set, and the plain-play branch of ChangePlayerState hides
                            // the label.
                            if (this.player.PlaySpeed == PlaySpeed.EightTimesFaster)
                            {
                                StateFlagControl(false, true, false, false, false, false);
                            }
                            else
                            {
                                StateFlagControl(false, false, false, false, false, true);
                            }
                        }
                        else
                        {
                            // First forward press: speed is set to Normal and the label cleared,
                            // then SetNormalPlaySpeed below moves it to DoubleTimeFaster with the
                            // label "2x".
                            StateFlagControl(false, false, false, false, false, true);
                            this.player.PlaySpeed = PlaySpeed.Normal;
                            state = null;
                        }
                        SetNormalPlaySpeed();
                    }
                    this.player.ResumePlaying();
                }

                AfterSetting();
            }
            catch (Exception exp)
            {
                ExceptionAfterProc.AfterProc(exp);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Jumps 15 seconds ahead of the last rendered frame and resumes at normal speed; for
        /// example 10:00:30 seeks to 10:00:45.
        /// </summary>
        private void btnFf2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.player.Seek(player.LastRenderedFrameTime + TimeSpan.FromSeconds(15));
                this.player.PlaySpeed = PlaySpeed.Normal;
                this.player.ResumePlaying();

                StateFlagControl(false, true, false, false, false, false);

                AfterSetting();
            }
            catch (Exception exp)
            {
                ExceptionAfterProc.AfterProc(exp);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns to live video on the camera already bound to the player, clears the speed label,
        /// and restricts the controls as PlayLive does.
        /// </summary>
        private void btnLive_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                state = null;
                this.player.PlayLive();

                StateFlagControl(true, false, false, false, false, false);
                ControlButtonActivateForLive();

                AfterSetting();
            }
            catch(Exception exp)
            {
                ExceptionAfterProc.AfterProc(exp);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Toggles slow mode: leaving it resumes at normal speed as plain play, and entering it
        /// resumes forward at one-eighth speed with the slow and forward flags set.
        /// </summary>
        private void btnSlow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.IsSlow)
                {
                    this.player.PlaySpeed = PlaySpeed.Normal;
                    this.player.ResumePlaying();

                    StateFlagControl(false, true, false, false, false, false);
                    state = null;
                }
                else
                {
                    this.player.PlaySpeed = PlaySpeed.EightTimesSlower;
                    this.player.ResumePlaying();

                    StateFlagControl(false, false, false, true, false, true);
                    state = "1/8x";
                }
                AfterSetting();
            }
            catch (Exception exp)
            {
                ExceptionAfterProc.AfterProc(exp);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Builds the play time from the two pickers and starts archive playback there; a date
        /// picker with no selected date makes SelectedDate.Value throw, and the handler reports it.
        /// </summary>
        private void btnGotoTime_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string playStr;
                // The "/" in the custom format is the .NET culture date separator, so the text
                // follows the current culture before DateTimeUtil parses it.
                playStr = this.datePicker1.SelectedDate.Value.ToString("yyyy/MM/dd") + " " + this.timePicker1.Value.ToString("HH:mm:ss");

                DateTime playTime = DateTimeUtil.ConvLocalToUTCDateTime(playStr);
                player.PlayArchive(playTime);
                StateFlagControl(false, true, false, false, false, false);
                ControlButtonActivate(true);
                goDateTime = playStr;
                AfterSetting();
            }
            catch (Exception exp)
            {
                ExceptionAfterProc.AfterProc(exp);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Advances one step through a fixed cycle of faster speeds and sets a matching label with
        /// a "-" prefix when rewinding or none when going forward; the flags must already be set by
        /// the caller.
        /// </summary>
        private void SetNormalPlaySpeed()
        {
            try
            {
                // Cycle: Normal, DoubleTimeFaster, QuadrupleFaster, RiseFromStreamToRiver,
                // FlyingTo6Planet, GoToEarth, GoOnJourneyOfEarth, SkyHighView, EightTimesFaster,
                // then back to Normal; the labels run 2x, 4x, 6x, 8x, 10x, 20x, 40x, 100x. Any
                // speed not in this list is left unchanged.
                if (this.player.PlaySpeed == PlaySpeed.Normal)
                {
                    this.player.PlaySpeed = PlaySpeed.DoubleTimeFaster;
                    // If neither IsRew nor IsFf is set, the speed still changes but the label
                    // keeps its old value.
                    if (this.IsRew)
                    {
                        state = "-2x";
                    }
                    else if (this.IsFf)
                    {
                        state = "2x";
                    }
                }
                else if (this.player.PlaySpeed == PlaySpeed.DoubleTimeFaster)
                {
                    this.player.PlaySpeed = PlaySpeed.QuadrupleFaster;
                    if (this.IsRew)
                    {
                        state = "-4x";
                    }
                    else if (this.IsFf)
                    {
                        state = "4x";
                    }
                }
                else if (this.player.PlaySpeed == PlaySpeed.QuadrupleFaster)
                {
                    this.player.PlaySpeed = PlaySpeed.RiseFromStreamToRiver;
                    if (this.IsRew)
                    {
                        state = "-6x";
                    }
                    else if (this.IsFf)
                    {
                        state = "6x";
                    }
                }
                else if (this.player.PlaySpeed == PlaySpeed.RiseFromStreamToRiver)
                {
                    this.player.PlaySpeed = PlaySpeed.FlyingTo6Planet;
                    if (this.IsRew)
                    {
                        state = "-8x";
                    }
                    else if (this.IsFf)
                    {
                        state = "8x";
                    }
                }
                else if (this.player.PlaySpeed == PlaySpeed.FlyingTo6Planet)
                {
                    this.player.PlaySpeed = PlaySpeed.GoToEarth;
                    if (this.IsRew)
                    {
                        state = "-10x";
                    }
                    else if (this.IsFf)
                    {
                        state = "10x";
                    }
                }
                else if (this.player.PlaySpeed == PlaySpeed.GoToEarth)
                {
                    this.player.PlaySpeed = PlaySpeed.GoOnJourneyOfEarth;
                    if (this.IsRew)
                    {
                        state = "-20x";
                    }
                    else if (this.IsFf)
                    {
                        state = "20x";
                    }
                }
                else if (this.player.PlaySpeed == PlaySpeed.GoOnJourneyOfEarth)
                {
                    this.player.PlaySpeed = PlaySpeed.SkyHighView;
                    if (this.IsRew)
                    {
                        state = "-40x";
                    }
                    else if (this.IsFf)
                    {
                        state = "40x";
                    }
                }
                else if (this.player.PlaySpeed == PlaySpeed.SkyHighView)
                {
                    this.player.PlaySpeed = PlaySpeed.EightTimesFaster;
                    if (this.IsRew)
                    {
                        state = "-100x";
                    }
                    else if (this.IsFf)
                    {
                        state = "100x";
                    }
                }
                else if (this.player.PlaySpeed == PlaySpeed.EightTimesFaster)
                {
                    this.player.PlaySpeed = PlaySpeed.Normal;
                    if (this.IsRew)
                    {
                        state = "-1x";
                    }
                    else if (this.IsFf)
                    {
                        state = "null";
                    }
                }
            }
            catch (Exception exp)
            {
                throw new FaceMatchingException(exp);
            }

        }

        /// <summary>
        /// Advances one step through the slow cycle EightTimesSlower, OneQuarterSlow, OneThirdSlow,
        /// RecordOrStillImage and back, labelled 1/8x, 1/4x, 1/3x and 1/2x with "-" when rewinding;
        /// any other speed, such as Normal, is left unchanged along with the label.
        /// </summary>
        private void SetSlowPlaySpeed()
        {
            try
            {
                if (this.player.PlaySpeed == PlaySpeed.EightTimesSlower)
                {
                    this.player.PlaySpeed = PlaySpeed.OneQuarterSlow;
                    if (this.IsRew)
                    {
                        state = "-1/4x";
                    }
                    else if (this.IsFf)
                    {
                        state = "1/4x";
                    }
                }
                else if (this.player.PlaySpeed == PlaySpeed.OneQuarterSlow)
                {
                    this.player.PlaySpeed = PlaySpeed.OneThirdSlow;
                    if (this.IsRew)
                    {
                        state = "-1/3x";
                    }
                    else if (this.IsFf)
                    {
                        state = "1/3x";
                    }
                }
                else if (this.player.PlaySpeed == PlaySpeed.OneThirdSlow)
                {
                    this.player.PlaySpeed = PlaySpeed.RecordOrStillImage;
                    if (this.IsRew)
                    {
                        state = "-1/2x";
                    }
                    else if (this.IsFf)
                    {
                        state = "1/2x";
                    }
                }
                else if (this.player.PlaySpeed == PlaySpeed.RecordOrStillImage)
                {
                    this.player.PlaySpeed = PlaySpeed.EightTimesSlower;
                    if (this.IsRew)
                    {
                        state = "-1/8x";
                    }
                    else if (this.IsFf)
                    {
                        state = "1/8x";
                    }
                }
            }
            catch (Exception exp)
            {
                throw new FaceMatchingException(exp);
            }
        }

        /// <summary>
        /// Replaces all six flags in one call, so a caller can never leave an old flag set by
        /// mistake; combinations used here are live, play or pause alone, rewind or forward alone,
        /// and slow with rewind or forward.
        /// </summary>
        public void StateFlagControl(bool live, bool play, bool pause, bool slow, bool rew, bool ff)
        {
            this.IsLive = live;
            this.IsPlay = play;
            this.IsPause = pause;
            this.IsSlow = slow;
            this.IsRew = rew;
            this.IsFf = ff;
        }

        /// <summary>
        /// Enables or disables every playback and go-to-time control together; false is used only
        /// before any video is loaded.
        /// </summary>
        private void ControlButtonActivate(bool state)
        {
            this.btnRew2.IsEnabled = state;
            this.btnRew.IsEnabled = state;
            this.btnPlay.IsEnabled = state;
            this.btnFf.IsEnabled = state;
            this.btnFf2.IsEnabled = state;
            this.btnLive.IsEnabled = state;
            this.btnSlow.IsEnabled = state;
            this.btnGotoTime.IsEnabled = state;
            this.datePicker1.IsEnabled = state;
            this.timePicker1.Enabled = state;
        }

        /// <summary>
        /// Frame, speed and live buttons are off during live video; only the date, time and
        /// go-to-time controls stay usable.
        /// </summary>
        private void ControlButtonActivateForLive()
        {
            this.btnRew2.IsEnabled = false;
            this.btnRew.IsEnabled = false;
            this.btnPlay.IsEnabled = false;
            this.btnFf.IsEnabled = false;
            this.btnFf2.IsEnabled = false;
            this.btnLive.IsEnabled = false;
            this.btnSlow.IsEnabled = false;

            this.btnGotoTime.IsEnabled = true;
            this.datePicker1.IsEnabled = true;
            this.timePicker1.Enabled = true;
        }

        /// <summary>
        /// Must run after each state change so the button icons and the host's status display match
        /// the new flags; ChangeControllerImage runs first, then ChangePlayerState.
        /// </summary>
        private void AfterSetting()
        {
            try
            {
                ChangeControllerImage();
                ChangePlayerState();
            }
            catch (Exception exp)
            {
                throw new FaceMatchingException(exp);
            }
        }

        /// <summary>
        /// Live and pause show the play icon with frame-step icons and their tooltips; every other
        /// mode shows the pause icon with rewind and fast-forward icons.
        /// </summary>
        private void ChangeControllerImage()
        {
            try
            {
                if (this.IsLive)
                {
                    this.imgPlay.Source = this.constImgPlay;
                    this.imgFf.Source = this.constImgNextFrame;
                    this.imgRew.Source = this.constImgPrevFrame;
                    this.btnPlay.ToolTip = Properties.Resources.STR_01_030;
                    this.btnRew.ToolTip = Properties.Resources.STR_01_035;
                    this.btnFf.ToolTip = Properties.Resources.STR_01_037;
                }
                else if (this.IsPause)
                {
                    this.imgPlay.Source = this.constImgPlay;
                    this.imgFf.Source = this.constImgNextFrame;
                    this.imgRew.Source = this.constImgPrevFrame;
                    this.btnPlay.ToolTip = Properties.Resources.STR_01_030;
                    this.btnRew.ToolTip = Properties.Resources.STR_01_035;
                    this.btnFf.ToolTip = Properties.Resources.STR_01_037;
                }
                else
                {
                    this.imgPlay.Source = this.constImgPause;
                    this.imgFf.Source = this.constImgFf;
                    this.imgRew.Source = this.constImgRew;
                    this.btnPlay.ToolTip = Properties.Resources.STR_01_031;
                    this.btnRew.ToolTip = Properties.Resources.STR_01_034;
                    this.btnFf.ToolTip = Properties.Resources.STR_01_036;
                }
            }
            catch (Exception exp)
            {
                throw new FaceMatchingException(exp);
            }
        }

        /// <summary>
        /// Clears the status image and live text, preloads the speed label, then applies the first
        /// matching mode in the order slow, live, pause, rewind, forward, plain play; the label
        /// stays visible only for slow, rewind and forward.
        /// </summary>
        public void ChangePlayerState()
        {
            try
            {
                this.playImg.Source = null;
                this.playLiveText.Text = null;
                this.playState.Text = this.state;

                // Slow is tested first because it is always set together with rewind or forward,
                // and the slow icon should win over them.
                if (IsSlow)
                {
                    this.playImg.Source = constImgSlow;
                }
                else if (IsLive)
                {
                    this.playLiveText.Text = Properties.Resources.STR_05_029;
                    this.playState.Text = null;
                }
                else if (IsPause)
                {
                    this.playImg.Source = constImgPause;
                    this.playState.Text = null;
                }
                else if (IsRew)
                {
                    this.playImg.Source = constImgRew;
                }
                else if (IsFf)
                {
                    this.playImg.Source = constImgFf;
                }
                else
                {
                    this.playImg.Source = constImgPlay;
                    this.playState.Text = null;
                }
            }
            catch (Exception exp)
            {
                throw new FaceMatchingException(exp);
            }
        }
    }
}
