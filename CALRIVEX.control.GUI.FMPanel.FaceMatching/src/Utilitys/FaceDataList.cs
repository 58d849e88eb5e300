/*
 * Builds a list of FaceData rectangles either by copying another list or by parsing a
 * comma-separated string of integers taken four at a time as X, Y, W and H.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    internal class FaceDataList : List<FaceData>
    {
        // チェック除外の為の関数
        private FaceDataList ()
        {
        }

        /// <summary>
        /// 認証の検索結果座標値を判定座標値のdataとしてセット
        /// </summary>
        /// <param name="results">認証の検索結果</param>
        public FaceDataList(List<FaceData> results)
        {
            foreach (FaceData data in results)
            {
                // Each entry is copied into a new FaceData, so the two lists share no objects.
                Add(new FaceData(data.X, data.Y, data.W, data.H));
            }
        }

        /// <summary>
        /// 画面から取得した判定座標値を判定座標値のdataとしてセット
        /// </summary>
        /// <param name="faceData">顔の判定座標値</param>
        public FaceDataList(string faceData)
        {
            // FaceDataが格納されている判定方法が不明な場合、すべての判定方法で比較するようにListにする
            try
            {
                string[] data = faceData.Split(',');
                // Values left after the last full group of four are removed from the end;
                // "1,2,3,4,5,6" has 6 % 4 = 2 extras, so indices 5 and 4 go and one rectangle
                // remains. An empty string splits into one value and yields an empty list.
                if (data.Length % 4 != 0)
                {
                    List<string> ary = new List<string>(data);
                    for (int j = 0; j < data.Length % 4; j++)
                    {
                        ary.RemoveAt(data.Length - (1 + j));
                    }
                    data = ary.ToArray();
                }
                for (int i = 0; i < data.Length; i += 4)
                {
                    int x = Int32.Parse(data[i    ]);
                    int y = Int32.Parse(data[i + 1]);
                    int w = Int32.Parse(data[i + 2]);
                    int h = Int32.Parse(data[i + 3]);

                    Add(new FaceData(x, y, w, h));
                }
            }
            catch (Exception ex)
            {
                // Null input or a non-integer value ends in a FaceMatchingException wrapping the
                // original error.
                throw new FaceMatchingException(ex);
            }
        }
    }
}
