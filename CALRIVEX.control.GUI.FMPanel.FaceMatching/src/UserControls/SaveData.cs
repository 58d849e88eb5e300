/*
 * Holds one chosen registered person for the face-selection dialog: text fields, the face image,
 * the image path, the face rectangle as strings, and the category as an integer key. The full
 * constructor copies each argument into its property. It turns the category text into that key by
 * a lookup in CommonUtil.CategoryList.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    public class SaveData 
    {
        public String s_user_id { get; set; }
        public System.Windows.Media.Imaging.BitmapImage s_faceImage { get; set; }
        public String s_name { get; set; }
        public String s_age { get; set; }
        public String s_gender { get; set; }
        public String s_remarks { get; set; }
        public int category { get; set; }
        public String s_area { get; set; }
        public String s_imagePath { get; set; }
        public String s_face_x { get; set; }
        public String s_face_y { get; set; }
        public String s_face_w { get; set; }
        public String s_face_h { get; set; }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SaveData() { }
        public SaveData(String s_user_id, System.Windows.Media.Imaging.BitmapImage s_faceImage, String s_name, String s_age, String s_gender, String s_remarks, String s_category, String s_area, String s_imagePath, String s_face_x, String s_face_y, String s_face_w, String s_face_h)
        {
            this.s_user_id = s_user_id;
            this.s_faceImage = s_faceImage;
            this.s_name = s_name;
            this.s_age = s_age;
            this.s_gender = s_gender;
            this.s_remarks = s_remarks;
            this.s_imagePath = s_imagePath;
            this.s_face_x = s_face_x;
            this.s_face_y = s_face_y;
            this.s_face_w = s_face_w;
            this.s_face_h = s_face_h;
            // Linear search over CategoryList values; break keeps the first match, so with
            // duplicate values the earliest entry's key wins. If s_category is null or matches no
            // value, category keeps its default of 0.
            foreach (KeyValuePair<int, string> kv in CommonUtil.CategoryList)
            {
                if (kv.Value == s_category)
                {
                    this.category = kv.Key;
                    break;
                }
            }
            this.s_area = s_area;
        }
    }
}
