namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Media
{
    /// <summary>
    /// Values run from 0 in declaration order, so the slower speeds come after 100X and ordinal
    /// comparisons do not follow playback rate.
    /// </summary>
    public enum PlaySpeed
    {
        Speed1X,
        Speed2X,
        Speed4X,
        Speed6X,
        Speed8X,
        Speed10X,
        Speed20X,
        Speed40X,
        Speed100X,
        SpeedHalfX,
        SpeedOneEigthX,
        SpeedQuarterX,
        SpeedThirdX,
    }
}
