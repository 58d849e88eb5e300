/*
 * Holds the inputs of one photo-and-attribute search: two comparison photos with their URIs and
 * face-region coordinates, three name fields, an ID, a selected gender and the checked groups. It
 * derives from NotifyPropertyChangedBase and raises change notifications for the photos and the
 * name and ID fields so bound views refresh, while the URIs, gender, groups and coordinates are
 * plain properties. Photos can be read two ways: Face1 and Face2 substitute a placeholder image
 * when no photo is set, whereas SendFace1 and SendFace2 return the stored image or null, so a
 * caller can tell an empty slot from a real photo.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    
    public class KnowWhoSearchInfo : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Created empty so CheckedGroup is non-null until a caller replaces the list; the setter
        /// swaps the reference rather than copying entries.
        /// </summary>
        private List<string> _lstCheckedGroup = new List<string>(); 
        
        /// <summary>
        /// 比對的第一張照片
        /// </summary>
        private BitmapImage _objFace1;
        /// <summary>
        /// Kept beside the image but not derived from it; setting Face1 does not change this, so
        /// whoever sets one must keep the other in step.
        /// </summary>
        private string _strFace1Uri;

        /// <summary>
        /// 比對的第二張照片
        /// </summary>
        private BitmapImage _objFace2;
        private string _strFace2Uri;
        
        /// <summary>
        /// 搜尋字串的Name1
        /// </summary>
        private string _strName1;

        /// <summary>
        /// 搜尋字串的Name2
        /// </summary>
        private string _strName2;

        /// <summary>
        /// 搜尋字串的Name3
        /// </summary>
        private string _strName3;

        /// <summary>
        /// 搜尋字串的ID
        /// </summary>
        private string _strID;

        /// <summary>
        /// 搜尋字串的性別
        /// </summary>
        private KnowWhoDispValue _objSelectedGender;

        /// <summary>
        /// 比對的第一張照片，及有null值時，預設值
        /// </summary>
        public BitmapImage Face1
        {
            // While no photo is set, every read builds a fresh BitmapImage from the relative
            // component resource path, so the view always has an image to show; the placeholder is
            // never stored in _objFace1, so SendFace1 stays null.
            get
            {
                if (_objFace1 == null)
                {
                    return new BitmapImage(new System.Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/gender_unknown_2.png".ToString(),
                              System.UriKind.Relative));
                }
                return _objFace1;
            }
            set 
            { 
                // Both names are raised because SendFace1 reads the same field and its bindings
                // would otherwise show the old image.
                _objFace1 = value;
                RaisePropertyChanged("Face1");
                RaisePropertyChanged("SendFace1");
            }
        }

        /// <summary>
        /// 比對的第二張照片，及有null值時，預設值
        /// </summary>
        public BitmapImage Face2
        {
            get 
            {
                if (_objFace2 == null)
                {
                    return new BitmapImage(new System.Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/gender_unknown_2.png".ToString(),
                              System.UriKind.Relative));
                }
                return _objFace2; 
            }
            set 
            { 
                // Same pairing as Face1: SendFace2 reads this field, so both names are notified.
                _objFace2 = value;
                RaisePropertyChanged("Face2");
                RaisePropertyChanged("SendFace2");
            }
        }

        /// <summary>
        /// 比對的第一張照片傳遞用
        /// </summary>
        public BitmapImage SendFace1
        {
            // Returns null when no photo is set, unlike Face1, which substitutes the placeholder.
            get { return _objFace1; }
        }

        /// <summary>
        /// 比對的第二張照片傳遞用
        /// </summary>
        public BitmapImage SendFace2
        {
            get { return _objFace2; }
        }

        /// <summary>
        /// 比對的第一張照片UrI
        /// </summary>
        public string Face1Uri
        {
            get { return _strFace1Uri; }
            // Plain assignment with no change notification, so bindings to Face1Uri do not refresh
            // when it is set.
            set { _strFace1Uri = value; }
        }

        /// <summary>
        /// 比對的第二張照片UrI
        /// </summary>
        public string Face2Uri
        {
            get { return _strFace2Uri; }
            set { _strFace2Uri = value; }
        }

        /// <summary>
        /// 搜尋條件的Name1
        /// </summary>
        public string Name1
        {
            get { return _strName1; }
            set { _strName1 = value; RaisePropertyChanged("Name1"); }
        }

        /// <summary>
        /// 搜尋條件的Name2
        /// </summary>
        public string Name2
        {
            get { return _strName2; }
            set { _strName2 = value; RaisePropertyChanged("Name2"); }
        }

        /// <summary>
        /// 搜尋條件的Name3
        /// </summary>
        public string Name3
        {
            get { return _strName3; }
            set { _strName3 = value; RaisePropertyChanged("Name3"); }
        }
        
        /// <summary>
        /// 搜尋條件的ID
        /// </summary>
        public string ID
        {
            get { return _strID; }
            set { _strID = value; RaisePropertyChanged("ID"); }
        }

        /// <summary>
        /// 搜尋條件的性別
        /// </summary>
        public KnowWhoDispValue SelectedGender
        {
            get { return _objSelectedGender; }
            // Plain assignment without notification; the constructor leaves it null until a caller
            // sets it.
            set { _objSelectedGender = value; }
        }

        /// <summary>
        /// 已勾選的群組
        /// </summary>
        public List<string> CheckedGroup
        {
            get { return _lstCheckedGroup; }
            set { _lstCheckedGroup = value; }
        }

        /// <summary>
        /// 是否全部群組都被勾選
        /// </summary>
        public bool IsGroupAllChecked { set; get; }

        
        /// <summary>
        /// Face1檢查出距離臉的區域最大的左緣座標
        /// </summary>
        public string face1_x { set; get; }

        /// <summary>
        /// Face1檢查出距離臉的區域最大的上緣座標
        /// </summary>
        public string face1_y { set; get; }

        /// <summary>
        /// Face1檢查出距離臉的區域最大的寬度
        /// </summary>
        public string face1_w { set; get; }

        /// <summary>
        /// Face1檢查出距離臉的區域最大的高度
        /// </summary>
        public string face1_h { set; get; }

        /// <summary>
        /// Face2檢查出距離臉的區域最大的左緣座標
        /// </summary>
        public string face2_x { set; get; }

        /// <summary>
        /// Face2檢查出距離臉的區域最大的上緣座標
        /// </summary>
        public string face2_y { set; get; }

        /// <summary>
        /// Face2檢查出距離臉的區域最大的寬度
        /// </summary>
        public string face2_w { set; get; }

        /// <summary>
        /// Face2檢查出距離臉的區域最大的高度
        /// </summary>
        public string face2_h { set; get; }
        
        /// <summary>
        /// Starts with no photos and no gender, but with empty rather than null name and ID
        /// strings, so text bindings and string checks see "" before any input.
        /// </summary>
        public KnowWhoSearchInfo()
        {
            try
            {
                _objFace1 = null;
                _objFace2 = null;
                _strName1 = "";
                _strName2 = "";
                _strName3 = "";
                _strID = "";
                _objSelectedGender = null;
            }
            catch { }
        }
    }
}
