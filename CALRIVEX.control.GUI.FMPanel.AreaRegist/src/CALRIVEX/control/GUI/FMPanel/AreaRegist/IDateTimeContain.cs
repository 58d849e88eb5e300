namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    /// <summary>
    /// 年月日イベントのインターフェイスです。
    /// 継承先のクラスでは納入仕様書13.4.6【GUIの年月日フォーマット】を踏まえ、
    /// 実装を行ってください。
    /// </summary>
    public interface IDateTimeContain
    {
        /// <summary>
        /// 言語のタイプを設定します。
        /// </summary>
        int LangType
        {
            // Implementations map this integer to a culture; the valid range is not fixed by this
            // interface.
            get;
            set;
        }
        /// <summary>
        /// 言語タイプからカルチャーを設定します。
        /// この処理は呼び出し元での処理で取得した言語タイプを
        /// イベントを呼び出さない形で設定します。
        /// </summary>
        /// <param name="langType">言語タイプ</param>
        void SetCulture(int langType);
        /// <summary>
        /// 年月日タイプから年月日のフォーマットを設定します。
        /// 年月日のタイプは人事選択入力の選択項目を参照してください。
        /// </summary>
        /// <param name="dayType">年月日タイプ</param>
        /// <param name="timeType">時刻表示</param>
        void SetDayFormat(int dayType, int timeType);
    }
}
