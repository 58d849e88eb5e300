/*
 * Lists fourteen playback speeds valued 0 to 13, followed by aliases that reuse those values.
 */
namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Media
{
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
        /// <summary>
        /// The slow speeds are not in order: SpeedOneEigthX is 10 and SpeedQuarterX is 11.
        /// </summary>
        SpeedHalfX,
        SpeedOneEigthX,
        SpeedQuarterX,
        SpeedThirdX,
        SpeedSixteenthX,
        // The callers' names for the speeds above.
        Normal = Speed1X, X1 = Speed1X,
        /// <summary>
        /// An alias has the same value as the member it names, so comparing the two gives equal.
        /// </summary>
        DoubleTimeFaster = Speed2X, X2 = Speed2X,
        QuadrupleFaster = Speed4X,
        RiseFromStreamToRiver = Speed6X,
        FlyingTo6Planet = Speed8X,
        GoToEarth = Speed10X,
        GoOnJourneyOfEarth = Speed20X,
        SkyHighView = Speed40X,
        /// <summary>
        /// EightTimesFaster has value 8, which is Speed100X.
        /// </summary>
        EightTimesFaster = Speed100X,
        RecordOrStillImage = SpeedHalfX, XPoint5 = SpeedHalfX,
        OneThirdSlow = SpeedThirdX,
        OneQuarterSlow = SpeedQuarterX, X0Point25 = SpeedQuarterX,
        EightTimesSlower = SpeedOneEigthX, X0Point125 = SpeedOneEigthX,
        X0Point0625 = SpeedSixteenthX,
    }
}
