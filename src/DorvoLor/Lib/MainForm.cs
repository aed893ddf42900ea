/*
 * Holds the state and handlers of a form that turns market data into MIDI sound and a price-ladder
 * grid. The grid is bound to _priceList, so the mute and reset paths clear sound by zeroing row
 * volumes and then send all-notes-off on the bid, ask and alert channels. Alerts move from
 * unacknowledged, to acknowledged with a timestamp, to removal by _ackTimer_Elapsed once their
 * timeout passes, with a zero Price marking an alert for removal. Window messages with id 786 go
 * to HandleHotkey. It runs the four local hotkey actions or hands other ids to the global hotkey
 * registry. Initialize loads settings before InitializeCommon, and most methods log exceptions
 * instead of rethrowing them.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Serialization;
using Midi;
using DorvoLor.Logger.Logging;
using DorvoLor.Lib.Properties;
using Timer = System.Timers.Timer;

namespace DorvoLor.Lib
{
  public partial class MainForm : Form
  {
    #region Constants

    /// <summary>
    /// Added as a bit into the class style in CreateParams, so every window handle created for this
    /// form carries it.
    /// </summary>
    private const int CP_NOCLOSE_BUTTON = 512;
    /// <summary>
    /// Tolerance for treating an alert's double Price as zero when removing alerts; a Price under
    /// 0.0000001 in absolute value counts as cleared.
    /// </summary>
    private const double EPSILON = 0.0000001;
    /// <summary>
    /// Alerts still live. AcknowledgeAlerts marks them, and _ackTimer_Elapsed zeroes the Price of
    /// expired ones and removes them.
    /// </summary>
    private readonly List<Alert> _activeAlertList = new List<Alert>();
    private readonly List<int> _squawkEventList = new List<int>();
    readonly Queue<TimeAndSales> _dataQueue = new Queue<TimeAndSales>();
    readonly Stack<SoundCompleteEventArgs> _updateViewStack = new Stack<SoundCompleteEventArgs>();
    Midi.OutputDevice _soundOutputDevice;
    List<DateTime> _sessionTimes = new List<DateTime>();
    List<DateTime> _scheduledAlertTimes = new List<DateTime>();
    bool _aboveOfferSound;
    bool _belowBidSound;
    Timer _ackTimer;
    double _aggregateVolumeCounter;
    List<AnimationCell> _animationList = new List<AnimationCell>();
    int _alertSoundIndex;
    /// <summary>
    /// Declared volatile, so a read on one thread sees the latest write from another without taking
    /// a lock.
    /// </summary>
    volatile int _autoCenterState;
    int _bidAlertIndex;
    int _askAlertIndex;
    int _alertAlertIndex;
    bool _centerDisplay;
    Midi.Clock _clock;
    Midi.Clock _clock2;
    object _clockLock = new object();
    bool _configLoaded;
    int _bidSpeaker = 1;
    int _askSpeaker = 2;
    bool _dataGridShown;
    bool _enableSound;
    EqualizerMode _equalizerMode;
    bool _globalMute;
    CheckBox _headerCheckBox;
    Midi.Interval _interval;
    bool _isHeaderCheckBoxClicked;
    double _lastAskPrice;
    double _lastBidPrice;
    int _lastGridViewIndex = -1;
    double _lastSmartAccPrice;
    long _lastSmartAccumVol;
    int _lastSmartState;
    SquawkMode _lastSquawkMode;
    double _lastCenterPrice;
    InsideMarketEvent _lastInsideEvent;
    int _lastItemChangedIndex;
    string _lastOutputDevice;
    int _lastTradeCellIndex = -1;
    int _lastTradeCellIndexPrev = -1;
    int _lastBidVol;
    int _lastAskVol;
    double _lastTickPrice;
    int _lastTickDirection;
    int _lastTradeDirection;
    bool _licensingComplete;
    int _maxPitch;
    int _minPitch;
    long _minVol;
    bool _newSessionActive;
    DateTime _nextSession;
    Pitch _notePitch;
    int _pitchOffset;
    double _prevSmoothedVolume;
    bool _silence;
    double _smartVolumeMax;
    int _tickFormat;
    int _tickLength;
    double _tickSize;
    int _totalCheckBoxes;
    int _totalCheckedCheckBoxes;
    /// <summary>
    /// Lock object kept separate from _volumeProfile.VpLock and _smartVolumeLock, each of which
    /// guards its own data.
    /// </summary>
    readonly object _padLock = new object();
    /// <summary>
    /// Rows of the price grid; the constructor makes this list the grid's DataSource, so rows here
    /// are the rows shown.
    /// </summary>
    readonly BindingList<PriceData> _priceList = new BindingList<PriceData>();
    double _totalTenthsVolume;
    int _tradeAskSoundIndex;
    int _tradeBidSoundIndex;
    AbortableBackgroundWorker _backgroundWorkerLicensing;
    readonly List<TimeAndSales> _timeAndSalesList = new List<TimeAndSales>();
    bool _welcomeMsgPlayed;
    bool _welcomeMsgFlag;

    #endregion

    #region General

    int _acknowledgeDuration = 300;
    int _aggregateVolume = 50;
    int _alertDuration = 50;
    string _alertSound = "Gunshot";
    bool _alertSoundsEnabled = true;
    int _bidAlertState;
    int _offerAlertState;
    string _rightSpeaker = "Ask";
    int _maxSoundVol = 127;
    int _midSoundVol = 70;
    int _minSoundVol = 40;
    string _leftSpeaker = "Bid";
    int _autoCenter = 50;
    List<ColumnOrderItem> _dataGridLayout = new List<ColumnOrderItem>();
    string _expiryDate = "";
    bool _firstTick = true;
    int _globalVolume = 127;

    /// <summary>
    /// Local hotkeys keyed by the id that arrives in a message's WParam; ids missing here are
    /// passed to the global register.
    /// </summary>
    Dictionary<int, GlobalHotkey> _hkRegister = new Dictionary<int, GlobalHotkey>();
    Dictionary<string, int> _audioParameters = new Dictionary<string, int>();
    List<HotkeySerializable> _hotkeyRegister = new List<HotkeySerializable>();
    /// <summary>
    /// Each note channel starts as -1 cast to Channel until it is assigned; the mute methods send
    /// control changes to whatever value these hold.
    /// </summary>
    Midi.Channel _noteChanAlerts = (Channel)(-1);
    Midi.Channel _noteChanAsk = (Channel)(-1);
    Midi.Channel _noteChanBid = (Channel)(-1);
    int _noteDuration = 50;
    long _maxVol = 1000;
    long _midVol = 500;
    string _lastStream = "";
    /// <summary>
    /// DateTime ticks are 100 ns each, so dividing by 100000 counts in 10 ms steps from the moment
    /// the form is built.
    /// </summary>
    long _lastTimeStampTenths = DateTime.Now.Ticks/100000;
    /// <summary>
    /// Starts at DateTime.MaxValue, later than any real clock time.
    /// </summary>
    DateTime _nextScheduledAlert = DateTime.MaxValue;
    DateTime _nextScheduledAlertWarning = DateTime.MaxValue;
    UserOptions _options = new UserOptions();
    int _platform = 10;

    #endregion

    #region AutoLoop

    AutoLoopState _autoLoopState;
    MainForm.VolumeAlert _lastSteadyVolumeState;
    bool _squawkHandshake;
    int _inhibitHandle = 0;
    /// <summary>
    /// Volatile, so threads see each other's updates to the squawk flag without a lock.
    /// </summary>
    volatile bool _squawkActive;
    InsideMarketEvent _priceToAnnounce;
    bool _newDay;
    bool _enableScheduledAlerts;
    #endregion

    #region Settings

    bool _stereoSelected = true;
    string _symbol = "";
    double _tickMultiplier = 1;
    int _timeWindow = 30;
    string _tradeAskSound = "Bought";
    string _tradeBidSound = "Sold";
    bool _tradeSoundsEnabled = true;
    MainForm.PitchMode _bidPitchMode;
    MainForm.PitchMode _askPitchMode;
    bool _volumeControlEnabled = true;
    string _settingsName = "Workspace";
    List<VolumeProfile> _smartVolumeProfiles = new List<VolumeProfile>();
    /// <summary>
    /// Guards _smartVolumeProfiles; ResetVp takes it before zeroing each profile's Vol.
    /// </summary>
    object _smartVolumeLock = new object();
    string _soundInterval = "Semitone";
    private bool _pauseView;
    Wizard _wizard;
    private Splash _splash;

    #endregion

    #region Volume Profile Member Variables

    /// <summary>
    /// Its VpLock is held by ResetVp while the profile and the grid view are cleared together.
    /// </summary>
    readonly VolumeProfileList _volumeProfile = new VolumeProfileList();
    int _lastBidIndex;
    int _lastAskIndex;
    bool _recenterFromLow;
    double _recenterPrice;
    bool _deltaSellingPressure;
    double _totalTenthsDeltaVolume;
    double _deltaVolumeInTime;

    #endregion

    #region Visualization

    readonly VolumeAnalysis _volumeAnalysisSeries = new VolumeAnalysis();

    int _lastVolumeProfileState;
    private int _bidOfferLastState;

    private double _timeSalesSize;
    private double _volumeAtPrice;
    private double _volumeInTime;
    private double _smartVolume;
    private double _volumeProfileAtPrice;
    private double _autoVolume;
    private int _timeSalesState;
    private int _volumeAtPriceState;
    private int _volumeInTimeState;
    private int _smartVolumeIndex;
    private int _autoVolumeState;

    public List<double> AlertsList = new List<double>();

    InsideMarketUpdate _lastBidUpdate = new InsideMarketUpdate();
    InsideMarketUpdate _lastAskUpdate = new InsideMarketUpdate();
    readonly Queue<InsideMarketUpdate> _insideMarketUpdateList = new Queue<InsideMarketUpdate>();
    readonly object _volumeAlertLock = new object();
    bool _volumeProfileUpdateFlag;
    string _statusBarPrice = "";
    readonly Queue<VolumeAlertSchedule> _volumeAlertList = new Queue<VolumeAlertSchedule>();
    object _insideMarketLock = new object();


    VolumeAlert _lastIncreasedVolumeState;
    VolumeAlert _lastDecreasedVolumeState;
    #endregion

    #region Controls

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolStripContainer toolStripContainer1;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton toolStripButton1;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripMenuItem TradeSoundsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem AlertsToolStripMenuItem;
    private System.Windows.Forms.ToolStripButton toolStripButtonCenter;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private DataGridViewProgressColumn dataGridViewProgressColumn1;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
    private System.Windows.Forms.Timer timerEqualizer;
    private DataGridViewProgressColumn dataGridViewProgressColumn2;
    private System.Windows.Forms.DataGridView dataGridView1;
    private System.Windows.Forms.Button buttonMute;
    private System.Windows.Forms.TrackBar trackBarVolumeMax;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ComboBox comboBoxNoteInterval;
    private System.Windows.Forms.ComboBox comboBoxAlertSound;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.RadioButton radioButtonRight;
    private System.Windows.Forms.RadioButton radioButtonLeft;
    private System.Windows.Forms.CheckBox checkBoxMono;
    private System.Windows.Forms.CheckBox checkBoxStereo;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.GroupBox groupBox4;
    private System.Windows.Forms.TabPage tabPage3;
    private System.Windows.Forms.TabPage tabPageConfig;
    private System.Windows.Forms.NumericUpDown upDownDurationMain;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.TextBox textBoxVolumeMax;
    private System.Windows.Forms.TextBox textBoxVolumeMid;
    private System.Windows.Forms.TextBox textBoxVolumeMin;
    private System.Windows.Forms.ToolStripMenuItem VolumeControlToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem PriceEntryOnlyToolStripMenuItem;
    private DataGridViewProgressColumn dataGridViewProgressColumn3;
    private DataGridViewProgressColumn dataGridViewProgressColumn4;
    private DataGridViewProgressColumn dataGridViewProgressColumn5;
    private System.Windows.Forms.ToolStripMenuItem SquawkModeToolStripMenuItem;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.NumericUpDown upDownAutoCenterTicks;
    private System.Windows.Forms.CheckBox checkBoxAutoCenter;
    private System.Windows.Forms.NumericUpDown upDownTimeWindow;
    private System.Windows.Forms.TrackBar trackBarVolumeMin;
    private System.Windows.Forms.TrackBar trackBarVolumeMid;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.NumericUpDown upDownDurationAlert;
    private System.Windows.Forms.ComboBox comboBoxRightSpeaker;
    private System.Windows.Forms.ComboBox comboBoxLeftSpeaker;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.TextBox textBoxAggregateVol;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.CheckBox checkBoxAggregateVol;
    private System.Windows.Forms.BindingSource applicationSettingsListBindingSource;
    private System.Windows.Forms.BindingSource applicationSettingsBindingSource;
    private System.Windows.Forms.BindingSource applicationSettingsListBindingSource1;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Button buttonDelete;
    private System.Windows.Forms.Button buttonSave;
    private System.ComponentModel.BackgroundWorker backgroundWorker1;
    private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownMisc;
    private System.Windows.Forms.ToolStripMenuItem AlwaysOnTopToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.ComboBox comboBoxAskSound;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem licenseToolStripMenuItem;
    private System.Windows.Forms.ContextMenuStrip contextMenuStripGrid;
    private System.Windows.Forms.ToolStripMenuItem clearProfileToolStripMenuItem;
    private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
    private System.Windows.Forms.ComboBox comboBoxVolumeMode;
    private System.Windows.Forms.Timer timerUpdateView;
    private System.Windows.Forms.ToolStripMenuItem VolumeAlertsToolStripMenuItem;
    private System.Windows.Forms.Button buttonMaxPlay;
    private System.Windows.Forms.Button buttonMidPlay;
    private System.Windows.Forms.Button buttonMinPlay;
    private System.Windows.Forms.Button button2;
    private System.Windows.Forms.OpenFileDialog openFileDialogSettings;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColPrice;
    private DataGridViewProgressColumn ColVol;
    private System.Windows.Forms.DataGridViewCheckBoxColumn ColAlert;
    private System.Windows.Forms.Timer timerSquawk;
    private System.Windows.Forms.CheckBox checkBoxVolumeAlerts;
    private System.Windows.Forms.CheckBox checkBoxTradeSounds;
    private System.Windows.Forms.Timer timerUpdateProfile;
    private System.Windows.Forms.ToolStripButton toolStripButton2;
    private System.Windows.Forms.ToolStripMenuItem wizardToolStripMenuItem;
    internal System.Windows.Forms.TabControl tabControlMain;
    private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
    public System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    public System.Windows.Forms.ComboBox comboBoxSettings;
    internal System.Windows.Forms.GroupBox groupBoxVolumeControl;
    internal System.Windows.Forms.Button buttonSaveAs;
    internal System.Windows.Forms.CheckBox checkBoxBidAskPitch;
    private System.Windows.Forms.ToolStripButton toolStripButtonRegister;
    internal System.Windows.Forms.TrackBar trackBarGlobalVol;
    internal System.Windows.Forms.ComboBox comboBoxBidSound;
    private System.Windows.Forms.ToolStripMenuItem registerDorvoLorToolStripMenuItem;
    internal System.Windows.Forms.CheckBox checkBoxDeltaVol;
    private System.Windows.Forms.BindingSource userOptionsBindingSource;

    #endregion

    /// <summary>
    /// Builds the designer controls, turns on double buffering, binds the grid and volume-mode
    /// combo, and shows the form. Any failure is logged and the constructor still returns.
    /// </summary>
    public MainForm()
    {
      try
      {
        InitializeComponent();
        SetVisualDefaultStyles();
        // With auto-generation off, the grid shows only the columns the designer created instead
        // of one per PriceData property.
        dataGridView1.AutoGenerateColumns = false;
        dataGridView1.DataSource = _priceList;
        // Fills the combo with every value of the VolumeControlMode enum, in declaration order.
        comboBoxVolumeMode.DataSource = Enum.GetValues(typeof (VolumeControlMode));
        // The form becomes visible as soon as it is constructed, before any Initialize overload
        // runs.
        Show();
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(),ex);
      }

    }

    /// <summary>
    /// UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer makes the form paint into an
    /// off-screen buffer; UpdateStyles applies the new flags to the existing window.
    /// </summary>
    private void SetVisualDefaultStyles()
    {
      try
      {
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        UpdateStyles();
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(),ex);
      }
    }


    /// <summary>
    /// Windows reads this when the form's handle is created, so the CP_NOCLOSE_BUTTON bit added
    /// here affects every handle the form creates.
    /// </summary>
    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        cp.ClassStyle = cp.ClassStyle | CP_NOCLOSE_BUTTON;
        return cp;
      }
    }

    List<ToolStripIndicator> _indicators = new List<ToolStripIndicator>();

    /// <summary>
    /// Packs license fields into string pairs. Unlike the other methods here, it logs and then
    /// rethrows, so a caller sees the failure.
    /// </summary>
    private Dictionary<string, string> GetLicenseInfo()
    {
      try
      {
        Dictionary<string, string> d = new Dictionary<string, string>
                                           {
                                             {"Key", PsLicense.Key},
                                             {"Name", PsLicense.LicenseName},
                                             {"Expiry", PsLicense.Expires},
                                             {"Trial", PsLicense.TrialActive},
                                             {
                                               "Type",
                                               PsLicense.Professional && PsLicense.Licensed
                                                 ? "Professional"
                                                 : PsLicense.Licensed ? "Lite" : "Free"
                                               },
                                             {"Platform", PsLicense.Platform},
                                             {"IsRegistered", PsLicense.IsRegistered.ToString()}
                                           };
        return d;
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
        throw;
      }
    }

    /// <summary>
    /// Takes a snapshot of each grid column, keyed by its position in the Columns collection, for
    /// saving the layout; returns null if reading a column throws.
    /// </summary>
    private List<ColumnOrderItem> GetColumnOrder()
    {
      try
      {
        var l = new List<ColumnOrderItem>();
        DataGridViewColumnCollection c = dataGridView1.Columns;
        for (int x = 0; x < c.Count; x++)
        {
          l.Add(new ColumnOrderItem
                  {ColumnIndex = x, DisplayIndex = c[x].DisplayIndex, Visible = c[x].Visible, Width = c[x].Width});
        }
        return l;
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
        return null;
      }
    }

    /// <summary>
    /// Restores a layout from GetColumnOrder. Nothing happens when the list is null or the grid
    /// currently displays no rows, so a layout applied to an empty grid is dropped.
    /// </summary>
    private void SetColumnOrder(List<ColumnOrderItem> columnOrder)
    {
      try
      {
        if (columnOrder != null)
          if (dataGridView1.DisplayedRowCount(false) > 0)
          {
            // Columns are placed in ascending DisplayIndex order, left to right, so each
            // assignment shifts only columns not yet placed. For saved items (col2→0, col0→1,
            // col1→2), col2 is set first, then col0, then col1.
            IEnumerable<ColumnOrderItem> byDisplayIndex = from i in columnOrder orderby i.DisplayIndex select i;
            foreach (ColumnOrderItem column in byDisplayIndex)
            {
              dataGridView1.Columns[column.ColumnIndex].DisplayIndex = column.DisplayIndex;
              dataGridView1.Columns[column.ColumnIndex].Visible = column.Visible;
              dataGridView1.Columns[column.ColumnIndex].Width = column.Width;
            }
          }
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Entry point used by the center hotkey; it wraps CenterPitchLadder so an exception there is
    /// logged instead of escaping to the message loop.
    /// </summary>
    public void CenterButtonClick()
    {
      try
      {
        CenterPitchLadder();
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Toggles local mute through _silence only; _globalMute is left as it is.
    /// </summary>
    public void MuteButtonClick()
    {
      try
      {
        if (_silence)
        {
          // Unmuting only swaps the images back and clears _silence; row volumes zeroed by the
          // earlier mute stay at zero until new data sets them.
          toolStripButton1.Image = Resources.SoundOn;
          buttonMute.Image = Resources.SoundOn;
          _silence = false;
        }
        else
        {
          toolStripButton1.Image = Resources.SoundOff;
          buttonMute.Image = Resources.SoundOff;
          _silence = true;

          // Only rows with volume above zero are written, which avoids change work on rows that
          // are already silent.
          foreach (PriceData item in _priceList.Where(x => x.Volume > 0))
          {
            item.Volume = 0;
          }

          // AllNotesOff on all three channels stops notes already sounding. If the device call
          // throws, the images and _silence have already been switched.
          _soundOutputDevice.SendControlChange(_noteChanBid, Midi.Control.AllNotesOff, 0);
          _soundOutputDevice.SendControlChange(_noteChanAsk, Midi.Control.AllNotesOff, 0);
          _soundOutputDevice.SendControlChange(_noteChanAlerts, Midi.Control.AllNotesOff, 0);
        }
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error,MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Sets or clears _silence and _globalMute together. MuteButtonClick touches only _silence, so
    /// after a global mute the local button can unmute while _globalMute stays true until
    /// GlobalMute is called again.
    /// </summary>
    public void GlobalMute()
    {
      try
      {
        if (_globalMute)
        {
          toolStripButton1.Image = Resources.SoundOn;
          buttonMute.Image = Resources.SoundOn;
          _silence = false;
          _globalMute = false;
        }
        else
        {
          toolStripButton1.Image = Resources.SoundOff;
          buttonMute.Image = Resources.SoundOff;
          _silence = true;
          _globalMute = true;

          foreach (PriceData item in _priceList.Where(x => x.Volume > 0))
          {
            item.Volume = 0;
          }

          _soundOutputDevice.SendControlChange(_noteChanBid, Midi.Control.AllNotesOff, 0);
          _soundOutputDevice.SendControlChange(_noteChanAsk, Midi.Control.AllNotesOff, 0);
          _soundOutputDevice.SendControlChange(_noteChanAlerts, Midi.Control.AllNotesOff, 0);
          // Unlike the local mute, this also sends AllControllersOff, but only on the alert
          // channel.
          _soundOutputDevice.SendControlChange(_noteChanAlerts, Midi.Control.AllControllersOff, 0);
        }
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(),ex);
      }
    }

    /// <summary>
    /// Stamps AckTime only on alerts not yet acknowledged. An alert acknowledged twice keeps its
    /// first time, so its timeout in _ackTimer_Elapsed runs from the first acknowledgement.
    /// </summary>
    public void AcknowledgeAlerts()
    {
      try
      {
        foreach (Alert item in _activeAlertList)
        {
          if (!item.Acknowledged)
          {
            item.Acknowledged = true;
            item.AckTime = System.DateTime.Now;
          }
        }
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(),ex);
      }
    }

    /// <summary>
    /// Clears the volume profile and its grid view under VpLock, so both change together with
    /// respect to other code that takes VpLock.
    /// </summary>
    public void ResetVp()
    {
      try
      {
        lock (_volumeProfile.VpLock)
        {
          _volumeProfile.Reset();
          ClearVolumeProfileView();      
        }


        // Smart volume profiles are zeroed only when DisplaySmartVolume is on; otherwise their Vol
        // values stay as they were.
        if (_options.DisplaySmartVolume)
        {
           lock (_smartVolumeLock)
           {
             foreach (VolumeProfile item in _smartVolumeProfiles)
             {
               item.Vol = 0;
             }
           }
        }

        // Repaints the grid so the cleared bars and zeroed profiles show at once.
        dataGridView1.Refresh();
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(),ex);
      }
    }

    /// <summary>
    /// Only rows whose equalizer shows volume above zero get a fresh AnimationCell with VolumeText
    /// 0 and a zero Volume; rows already at zero are left as they are.
    /// </summary>
    void ClearVolumeProfileView()
    {
      try
      {
        // Suspending layout around the loop keeps the grid from laying out again after each row
        // change.
        dataGridView1.SuspendLayout();

        foreach (PriceData item in _priceList.Where(x => x.Equalizer.VolumeText > 0))
        {
          item.Equalizer = new AnimationCell {VolumeText = 0};
          item.Volume = 0;
        }
        dataGridView1.ResumeLayout();
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(),ex);
      }
    }

    /// <summary>
    /// Marks expired alerts by setting Price to 0, then removes every alert whose Price is within
    /// EPSILON of zero, including any already zero.
    /// </summary>
    private void _ackTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      try
      {
        if (_activeAlertList.Count > 0)
        {
          foreach (Alert item in _activeAlertList)
          {
            if (item.Acknowledged)
            {
              // Acknowledged alerts expire AcknowledgeTimeout seconds after AckTime; with a
              // timeout of 5, an alert acknowledged at t is removed by the first tick after t+5 s.
              if (item.AckTime.AddSeconds(_options.AcknowledgeTimeout) < System.DateTime.Now)
              {
                item.Price = 0;
              }
            }

            // With trade sounds off, a squawked alert expires on the same timeout counted from
            // TriggerTime, whether or not it was acknowledged.
            if (!_tradeSoundsEnabled && item.Squawked)
            {
              if (item.TriggerTime.AddSeconds(_options.AcknowledgeTimeout) < System.DateTime.Now)
              {
                item.Price = 0;
              }
            }            
          }
          // Removal runs after the loop, because changing the list inside the foreach would throw.
          _activeAlertList.RemoveAll(delegate(Alert a) { return Math.Abs(a.Price) < EPSILON; });
        }
      } 
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(),ex);
      }
    }

    /// <summary>
    /// Sets up without loading any settings, using platform 10; isPro is not read.
    /// </summary>
    public void Initialize(double tickSize, double initialPrice, bool isPro, string name)
    {
      try
      {
        InitializeCommon(tickSize, initialPrice, name, 10);
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(),ex);
      }
    }

    /// <summary>
    /// Order matters here: the platform is stored and the collection applied before
    /// InitializeSettings and InitializeCommon read them.
    /// </summary>
    public void Initialize(double tickSize, double initialPrice, bool isPro, string name, SettingsHandler.SettingsCollection settingCollection, int platform)
    {
      try
      {
       _platform = platform; 
        Logger.AddLog(LogEntryType.Debug,$"Tick Size: {tickSize} Initial Price: {initialPrice} IsPro: {isPro} Name: {name} Platform: {platform}");        
        SetSettingsFromCollection(settingCollection);        
        ShowSplash(Location.X, Location.Y, Size, Text, "Loading Settings..");
        InitializeSettings();        
        InitializeCommon(tickSize, initialPrice, name, platform);
        // The splash is closed on both the success and the failure path, so a failed load does not
        // leave it open.
        if (_splash != null) _splash.CloseForm();
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(),ex);
        if (_splash != null) _splash.CloseForm();
      }
    }

    /// <summary>
    /// Loads settings from the XML string first, then runs the shared setup with platform 10.
    /// </summary>
    public void Initialize(double tickSize, double initialPrice, bool isPro, string name, string xmlSettings)
    {
      try
      {
        InitializeSettings(xmlSettings);
        InitializeCommon(tickSize, initialPrice, name, 10);
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(),ex);
      }
    }

    /// <summary>
    /// Runs one of four local actions by the registered hotkey's Name. A registered hotkey with any
    /// other name does nothing, and an unregistered id goes to the global register.
    /// </summary>
    void HandleHotkey(int hotkey)
    {
      // TryGetValue leaves item null when the id is absent, and that null selects the global
      // branch below.
      _hkRegister.TryGetValue(hotkey, out GlobalHotkey item);
      if (item != null)
      {
        Logger.AddLog(LogEntryType.Debug, $"Hotkey pressed: {item.Name}");
        switch (item.Name)
        {
          case "HotkeyLocalCenter":
            CenterButtonClick();
            break;
          case "HotkeyLocalMute":
            MuteButtonClick();
            break;
          case "HotkeyLocalAckAlerts":
            AcknowledgeAlerts();
            break;
          case "HotkeyLocalResetVP":
            ResetVp();
            break;
        }
      }
      else
      {
        GlobalHotkeyRegister.Instance.GlobalHotkeyPressed(hotkey);
      }
    }

    /// <summary>
    /// Treats messages with id 786 as hotkey presses, taking WParam as the hotkey id, then passes
    /// the message on to default processing.
    /// </summary>
    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
      try
      {
        if (m.Msg == 786)
        {
          HandleHotkey((int) m.WParam);
        }

        base.WndProc(ref m);
      }
      catch (Exception ex)
      {
        Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(),ex);
      }
    }

    public int Re { get; set; }
  }
}
