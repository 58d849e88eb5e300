using System;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    /// <summary>
    /// 人物リスト詳細データ: the values d1 to d13 of one person, from the know-who server's answer
    /// to the request by ID (display_item=1). Their captions, types and visibility are in
    /// KnowWhoDtlDataSetting.
    /// </summary>
    public class KnowWhoDtlData
    {
        private readonly string[] _strValues = new string[13];

        public string D1 { get { return _strValues[0]; } }
        public string D2 { get { return _strValues[1]; } }
        public string D3 { get { return _strValues[2]; } }
        public string D4 { get { return _strValues[3]; } }
        public string D5 { get { return _strValues[4]; } }
        public string D6 { get { return _strValues[5]; } }
        public string D7 { get { return _strValues[6]; } }
        public string D8 { get { return _strValues[7]; } }
        public string D9 { get { return _strValues[8]; } }
        public string D10 { get { return _strValues[9]; } }
        public string D11 { get { return _strValues[10]; } }
        public string D12 { get { return _strValues[11]; } }
        public string D13 { get { return _strValues[12]; } }

        /// <summary>
        /// The person is the first entry of sect_result (the answer itself when it has none). A
        /// value that is missing stays null; numbers are kept as their text.
        /// </summary>
        public KnowWhoDtlData(dynamic data)
        {
            dynamic item = data;
            if (data.IsDefined("sect_result"))
            {
                foreach (dynamic first in data.sect_result)
                {
                    item = first;
                    break;
                }
            }
            for (int i = 0; i < _strValues.Length; i++)
            {
                string key = "d" + (i + 1);
                if (item.IsDefined(key))
                {
                    _strValues[i] = Convert.ToString(item[key]);
                }
            }
        }
    }
}
