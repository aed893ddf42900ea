namespace DorvoLor.Lib
{
    /// <summary>
    /// The volume control modes. comboBoxVolumeMode lists them from Enum.GetValues and is
    /// read back by index, so the values run 0 to 7 without gaps, in display order.
    /// </summary>
    public enum VolumeControlMode
    {
        TimeAndSales = 0,
        SmartVolume = 1,
        VolumeProfileFixed = 2,
        VolumeProfileRelative = 3,
        VolumeInTime = 4,
        VolumeAtPrice = 5,
        BidOfferVolume = 6,
        Auto = 7
    }

    /// <summary>
    /// How a volume level crossing is announced. Off is 0, since the code tests "> 0". The
    /// speech modes come next and end with FullVolume: time and sales speaks only up to 3, and
    /// every mode above FullVolume plays sounds instead of speech.
    /// </summary>
    public enum VolumeAlertMode
    {
        Off = 0,
        FullSpeech = 1,
        GeneralSpeech = 2,
        FullVolume = 3,
        OneOff = 4,
        Down = 5,
        Both = 6,
        VolumeAtPrice = 7
    }

    /// <summary>
    /// Ordered: Off is 0, and the modes above Price (the first one after Off) also queue the
    /// price of inside market events.
    /// </summary>
    public enum SquawkMode
    {
        Off = 0,
        Price = 1,
        InsideMarket = 2,
        Both = 3
    }

    /// <summary>
    /// How the trade sound volumes of several controls combine. Any is 0.
    /// </summary>
    public enum TradeSoundMode
    {
        Any = 0,
        Layered = 1
    }

    /// <summary>
    /// The volume levels, as the int states VolumeControl reports: 0 below the minimum
    /// threshold, then one per threshold reached.
    /// </summary>
    public enum TradeSoundState
    {
        Disabled = 0,
        DefaultVolume = 1,
        FirstLevel = 2,
        SecondLevel = 3
    }

    /// <summary>
    /// What plays when the ladder is recentred.
    /// </summary>
    public enum RecenterAlert
    {
        AlertSound = 0,
        LastTrade = 1,
        Legacy = 2
    }

    /// <summary>
    /// State of the pit background loop. Init and NoLoop are the same stopped state, the field
    /// default, so a stopped loop starts again on the next volume alert.
    /// </summary>
    public enum AutoLoopState
    {
        NoLoop = 0,
        Init = NoLoop,
        VolumeIncreased = 1,
        VolumeDropped = 2,
        VolumeSteady = 3
    }

    /// <summary>
    /// The side a trade took place on, as the int codes of TimeAndSales.BidOrAsk. 2 is not used.
    /// </summary>
    public enum PriceDirection
    {
        Ask = 0,
        Bid = 1,
        AboveAsk = 3,
        BelowBid = 4
    }

    /// <summary>
    /// Whether volume is accumulated as the total traded or as the delta between buying and
    /// selling.
    /// </summary>
    public enum VolumeAccumulateMode
    {
        TotalVolume = 0,
        DeltaVolume = 1
    }
}
