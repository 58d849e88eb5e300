/*
 * Plain data types for registered face records: eye positions, face entries, per-person
 * registration details and search conditions. RegEye is the only type with behaviour; it can be
 * reset, copied from another instance, or filled from a dynamic object whose eye coordinates
 * arrive as strings. RegFaces wraps one RegEye with identifiers and a bitmap, and RegImageCond can
 * hold a list of such entries.
 */
using System;
using System.Collections;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    public partial class JsonUtil
    {

    }

    /// <summary>
    /// Eye coordinates in integer form plus two flags; a new instance has both flags false and all
    /// coordinates 0.
    /// </summary>
    public class RegEye
    {
        /// <summary>
        /// After DynamicToPosion this always equals bRegistered; Copy and Clear keep both flags in
        /// step as well.
        /// </summary>
        public bool bEyeRegist { get; set; }
        public bool bRegistered { get; set; }
        public int rightX { get; set; }
        public int rightY { get; set; }
        public int leftX { get; set; }
        public int leftY { get; set; }

        //コンストラクタ
        public RegEye()
        {
            bEyeRegist = false;
            bRegistered = false;
        }

        //クリア
        public void Clear()
        {
            bEyeRegist = false;
            bRegistered = false;
            rightX = 0;
            rightY = 0;
            leftX = 0;
            leftY = 0;
        }

        //コピー
        public void Copy(RegEye src)
        {
            bEyeRegist = src.bEyeRegist;
            bRegistered = src.bRegistered;
            rightX = src.rightX;
            rightY = src.rightY;
            leftX = src.leftX;
            leftY = src.leftY;
        }

        // DynamicJson.ResponseInfoDynamicJason => 瞳位置情報に設定
        public void DynamicToPosion(dynamic dy)
        {
            // Reads right_x, right_y, left_x and left_y as strings; a null or empty value sets
            // that coordinate to 0 and marks the whole record unregistered. Example: right_x "120"
            // and left_y "" give rightX 120, leftY 0 and bEyeRegist false.
            string wValue;

            // Starts true and is only ever cleared below, so the order of the four checks does not
            // change the result.
            bRegistered = true;

            //右眼 x
            wValue = dy.right_x;
            // A non-numeric string makes int.Parse throw, leaving the coordinates before it
            // already updated; a member that is not a string fails at the dynamic assignment.
            if (string.IsNullOrEmpty(wValue))
            {
                this.rightX = 0;
                bRegistered = false;
            }
            else
            {
                this.rightX = int.Parse(wValue);
            }

            //右眼 y
            wValue = dy.right_y;
            if (string.IsNullOrEmpty(wValue))
            {
                this.rightY = 0;
                bRegistered = false;
            }
            else
            {
                this.rightY = int.Parse(wValue);
            }

            //左眼 x
            wValue = dy.left_x;
            if (string.IsNullOrEmpty(wValue))
            {
                this.leftX = 0;
                bRegistered = false;
            }
            else
            {
                this.leftX = int.Parse(wValue);
            }

            //左眼 y
            wValue = dy.left_y;
            if (string.IsNullOrEmpty(wValue))
            {
                this.leftY = 0;
                bRegistered = false;
            }
            else
            {
                this.leftY = int.Parse(wValue);
            }

            // DynamicJson.ResponseInfoDynamicJason => 瞳位置情報に設定した内の一つでもEmpty(null or "")場合は、登録なしにする
            this.bEyeRegist = bRegistered;
        }

    }
    /// <summary>
    /// One face entry; its eye record is created here, so it is non-null unless reassigned through
    /// the public field.
    /// </summary>
    public class RegFaces
    {

        // 目の位置
        public RegEye eye;

        public RegFaces()
        {
            eye = new RegEye();
        }

        public string rtAlarmMatchingInfoId { get; set; }
        public string imgId { get; set; }
        public System.Windows.Media.Imaging.BitmapImage imgBinary { get; set; }

    }
    /// <summary>
    /// Registration details kept as strings; faces is an untyped ArrayList, so the element type is
    /// not checked.
    /// </summary>
    public class RegImageCond
    {
        public string rtAlearmMatchingInfoId { get; set; }
        public string lastName { get; set; }
        public string firstName { get; set; }
        public string age { get; set; }
        public string sex { get; set; }
        public string remarks { get; set; }
        public string category { get; set; }
        public string matching_list_id { get; set; }
        public string display_status { get; set; }
        public string registrationStatus { get; set; }
        public string matchingStatus { get; set; }
        public System.Windows.Media.Imaging.BitmapImage registeredImgBinary { get; set; }
        public ArrayList faces { get; set; }
        public string sensitivity { get; set; }
        public string expire_date { get; set; }
        public string delete_type_flg { get; set; }
    }

    /// <summary>
    /// Search filter using min/max ranges for age and sex; nullable fields let an unused filter
    /// stay null.
    /// </summary>
    public class GetRegisteredImgCond
    {
        public string matching_list_id { get; set; }
        public string last_name { get; set; }
        public string first_name { get; set; }
        public Nullable<int> age_min { get; set; }
        public Nullable<int> age_max { get; set; }
        public Nullable<int> sex_min { get; set; }
        public Nullable<int> sex_max { get; set; }
        public Nullable<int> matching_status { get; set; }
        public Nullable<int> threshold { get; set; }
        public Nullable<int> category { get; set; }
        public Nullable<int> display_status { get; set; }
    }

    /// <summary>
    /// Same kind of filter but with a single sex value and extra remarks and area fields.
    /// </summary>
    public class RegisteredImgCond
    {
        public string matching_list_id { get; set; }
        public string last_name { get; set; }
        public string first_name { get; set; }
        public Nullable<int> age_min { get; set; }
        public Nullable<int> age_max { get; set; }
        public Nullable<int> sex { get; set; }
        public Nullable<int> matching_status { get; set; }
        public Nullable<int> threshold { get; set; }
        public Nullable<int> category { get; set; }
        public Nullable<int> display_status { get; set; }
        public string remarks { get; set; }
        public Nullable<int> area { get; set; }
    }
}
