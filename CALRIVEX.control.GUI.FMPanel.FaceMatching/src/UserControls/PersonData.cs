/*
 * Holds one person's face-matching record, along with selection flags and registration fields. The
 * age setter keeps a numeric copy, iage, in step with the string. The main constructor turns a
 * category number into its name through CommonUtil.CategoryList and derives matchingStatus from
 * onSelected. The copy constructor copies fields one by one, so the new object points to the same
 * BitmapImage as the source.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    public sealed class PersonData
    {
        // 여기부턴 대량등록을 위해 추가한 부분
        private string m_age;

        /// <summary>
        /// Face Matching GUID
        /// </summary>
        public string rt_alarm_matching_info_id { get; set; }

        public BitmapImage faceImage { get; set; }
        public string faceImageUri { get; set; }
        public string registTime { get; set; }
        public DateTime registDateTime { get; set; }
        
        /// <summary>
        /// 이름
        /// </summary>
        public string name { get; set; }
        public string age {
            get { return m_age;}
            // Each assignment also re-parses the string into iage. Text that is not a number,
            // including null or "", leaves iage at 0 because TryParse sets its out value to 0 when
            // it fails. For example, "42" gives 42 and "abc" gives 0.
            set
            {
                m_age = value;
                int i = 0;
                int.TryParse(m_age , out i);
                iage = i;
            }
        }
        /// <summary>
        /// Setting iage directly does not change age, so the two can differ unless values go
        /// through the age setter.
        /// </summary>
        public int iage { get; set; }

        
        /// <summary>
        /// 성별
        /// </summary>
        public string sex { get; set; }
        
        /// <summary>
        /// 특이사항
        /// </summary>
        public string remarks { get; set; }

        public string registration_status { get; set; }
        
        /// <summary>
        /// 내부 로직에사용하는 선택 여부
        /// </summary>
        public bool onSelected
        {
            get;
            set;
        }
        public bool offSelected { get; set; }        
        public string matchingStatus { get; set; }
        public bool isSelected
        {
            get;
            set;
        }

        // 여기부터는 대량얼굴등록에 사용함
        public string sensitivity { get; set; }
        public string category { get; set; }
        public string display_status { get; set; }
        public string expireDate { get; set; }
        public string deleteType { get; set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public PersonData()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PersonData(string rt_alarm_matching_info_id, BitmapImage faceImage, string faceImageUri, string registTime, DateTime registDateTime, string name, string category_num,string display_status, bool onSelected, bool offSelected , string sensitivity)
        {
            this.rt_alarm_matching_info_id = rt_alarm_matching_info_id;
            this.faceImage = faceImage;
            this.faceImageUri = faceImageUri;
            this.registTime = registTime;
            this.registDateTime = registDateTime;
            this.name = name;

            this.onSelected = onSelected;
            this.offSelected = offSelected;
            // onSelected true stores "0" and false stores "1". Note that matchingStatus is not
            // recomputed if onSelected changes later.
            this.matchingStatus = onSelected ? "0" : "1";
            this.sensitivity = sensitivity;
            // If category_num does not parse, i stays 0, so the lookup below searches for key 0.
            int i=0;
            int.TryParse(category_num ,out i);
            // Starts empty, so a number with no matching key leaves category as "".
            category = "";            
            // Scans the pairs in order and stops at the first one whose key equals the parsed
            // number.
            foreach (KeyValuePair<int, string> item in CommonUtil.CategoryList)
            {
                if (item.Key == i)
                {
                    category = item.Value;
                    break;
                }
            }
            // This constructor leaves age, sex, remarks and registration_status unset, so iage
            // stays 0.
            this.display_status = display_status;
             

        }
        /// <summary>
        /// Copy Contrucrtor
        /// </summary>
        /// <param name="prevPersonData"></param>
        public PersonData(PersonData prevPersonData)
        {
            this.rt_alarm_matching_info_id = prevPersonData.rt_alarm_matching_info_id;
            this.faceImage = prevPersonData.faceImage;
            this.faceImageUri = prevPersonData.faceImageUri;
            this.registTime = prevPersonData.registTime;
            this.registDateTime = prevPersonData.registDateTime;
            this.name = prevPersonData.name;
            // Copying through the age setter re-parses the string, so iage is rebuilt from age
            // rather than copied.
            this.age = prevPersonData.age;
            this.sex = prevPersonData.sex;
            this.remarks = prevPersonData.remarks;
            this.registration_status = prevPersonData.registration_status;

            this.onSelected = prevPersonData.onSelected;
            this.offSelected = prevPersonData.offSelected;
            this.matchingStatus = prevPersonData.matchingStatus;
            this.sensitivity = prevPersonData.sensitivity;
            this.isSelected = prevPersonData.isSelected;

            this.category = prevPersonData.category;
            this.display_status = prevPersonData.display_status;

        }
    }
}
