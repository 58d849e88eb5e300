/*
 * Keeps the person-list search conditions and turns the on-screen search settings into request
 * data. SetKnowWhoImage stores face images and their detected face rectangles, and ClearSearchInfo
 * or the clear-image command clears them. Text fields and the group and gender checkboxes are
 * reset through SetAllDefault and SetServerChangedDefault. Reading KnowWhoSearchInfo is not
 * passive: each read rewrites the stored search info from the current KnowWhoSearchSetting,
 * blanking hidden fields and rebuilding the checked groups and the selected gender, so it reflects
 * the checkbox state at that moment. Assigning a new KnowWhoSearchSetting resets the checkboxes to
 * their defaults.
 */
namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    using System;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

    /// <summary>
    /// 人物リスト検索条件を保持するViewModelクラス
    /// </summary>
    public class KnowWhoSearchInfoPanel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// 人物リスト検索用情報
        /// </summary>
        private KnowWhoSearchInfo _objKnowWhoSearchInfo;
        /// <summary>
        /// 人物リスト検索用情報
        /// </summary>
        public KnowWhoSearchInfo KnowWhoSearchInfo
        {
            // Each read modifies and returns the same stored object, and no PropertyChanged is
            // raised for these changes; when no setting has been assigned, the object is returned
            // unchanged.
            get
            {
                //検索対象外は空文字で要求を行う。
                if (_objKnowWhoSearchSetting != null)
                {
                    // A field whose DispState equals DISP_STATE_FALSE is sent as an empty string,
                    // so any value typed before the field was hidden is dropped.
                    if (_objKnowWhoSearchSetting.IDSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
                    {
                        _objKnowWhoSearchInfo.ID = string.Empty;
                    }
                    // A name part is blanked if either its own setting or the overall NameSetting
                    // is hidden. For example, hiding NameSetting empties Name1, Name2 and Name3
                    // even when their own settings are shown.
                    if ((_objKnowWhoSearchSetting.Name1Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
                        || (_objKnowWhoSearchSetting.NameSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)))
                    {
                        _objKnowWhoSearchInfo.Name1 = string.Empty;
                    }
                    if ((_objKnowWhoSearchSetting.Name2Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
                        || (_objKnowWhoSearchSetting.NameSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)))
                    {
                        _objKnowWhoSearchInfo.Name2 = string.Empty;
                    }
                    if ((_objKnowWhoSearchSetting.Name3Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
                        || (_objKnowWhoSearchSetting.NameSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)))
                    {
                        _objKnowWhoSearchInfo.Name3 = string.Empty;
                    }
                    // CheckedGroup is rebuilt from scratch on every read. When the group setting
                    // is hidden, the list stays empty and IsGroupAllChecked keeps its previous
                    // value.
                    _objKnowWhoSearchInfo.CheckedGroup.Clear();
                    if (!_objKnowWhoSearchSetting.GroupSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
                    {
                        bool isAllChecked = true;
                        _objKnowWhoSearchInfo.IsGroupAllChecked = true;
                        // Collects the SendValue of each checked entry in list order, and
                        // IsGroupAllChecked ends true only if no entry is unchecked. An empty
                        // GroupDispValues therefore gives true with an empty CheckedGroup. With
                        // entry A checked and entry B unchecked, the flag is false and
                        // CheckedGroup holds only A's value.
                        foreach (KnowWhoDispValue dispItem in _objKnowWhoSearchSetting.GroupDispValues)
                        {
                            if (dispItem.IsChecked)
                            {
                                _objKnowWhoSearchInfo.CheckedGroup.Add(dispItem.SendValue);
                            }
                            else
                            {
                                isAllChecked = false;
                            }
                        }
                        _objKnowWhoSearchInfo.IsGroupAllChecked = isAllChecked;
                    }
                    // Gender defaults to the all-gender entry. It is replaced only when gender is
                    // shown, the all entry is unchecked and some entry is checked; the first
                    // checked entry in list order then wins. If no entry is checked, the all entry
                    // stays selected.
                    _objKnowWhoSearchInfo.SelectedGender = _objKnowWhoSearchSetting.GenderAllDispValue;
                    if (!_objKnowWhoSearchSetting.GenderSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
                    {
                        if (!_objKnowWhoSearchSetting.GenderAllDispValue.IsChecked)
                        {
                            foreach (KnowWhoDispValue dispItem in _objKnowWhoSearchSetting.GenderDispValues)
                            {
                                if (dispItem.IsChecked)
                                {
                                    _objKnowWhoSearchInfo.SelectedGender = dispItem;
                                    break;
                                }
                            }
                        }
                    }
                }
                return _objKnowWhoSearchInfo;
            }
            set
            {
                _objKnowWhoSearchInfo = value;
                this.RaisePropertyChanged("KnowWhoSearchInfo");
            }
        }

        /// <summary>
        /// 人物リスト検索設定
        /// </summary>
        private KnowWhoSearchSetting _objKnowWhoSearchSetting;
        /// <summary>
        /// 人物リスト検索設定
        /// </summary>
        public KnowWhoSearchSetting KnowWhoSearchSetting
        {
            get
            {
                return _objKnowWhoSearchSetting;
            }
            set
            {
                // The change notification is raised before the defaults are applied.
                // SetServerChangedDefault then checks all groups on the new setting and resets
                // gender to its all entry.
                _objKnowWhoSearchSetting = value;
                this.RaisePropertyChanged("KnowWhoSearchSetting");
                SetServerChangedDefault();
            }
        }
       
        /// <summary>
        /// 顔画像クリアコマンド変数
        /// </summary>
        private ICommand _cmdClearFaceImage;
        /// <summary>
        /// 顔画像クリアコマンド
        /// </summary>
        public ICommand ClearFaceImageCommand
        {
            get
            {
                // The command is created once, on the first read. ClearSearchInfo and
                // SetKnowWhoImage cast it back to DelegateCommand to refresh its enabled state, so
                // it must remain a DelegateCommand.
                if (this._cmdClearFaceImage == null)
                {
                    this._cmdClearFaceImage = new DelegateCommand()
                    { ExecuteHandler = ClearFaceImageExecute, CanExecuteHandler = ClearFaceImageCanExecute };
                }
                return this._cmdClearFaceImage;
            }
        }


        /// <summary>
        /// 初期化
        /// </summary>
        public KnowWhoSearchInfoPanel()
        {
            try
            {
                // The info object exists from construction onward, so ClearSearchInfo and
                // SetKnowWhoImage can write to it before any setter is used.
                _objKnowWhoSearchInfo = new KnowWhoSearchInfo();
            }
            catch
            {
                // 処理なし
            }
        }

        /// <summary>
        /// 検索用情報クリア
        /// </summary>
        public void ClearSearchInfo()
        {
            try
            {
                // SetAllDefault clears the text and checkbox state first. The lines below then
                // empty both face slots and their rectangles, and the command refresh afterwards
                // lets the clear-image control disable itself.
                SetAllDefault();
                _objKnowWhoSearchInfo.Face1 = null;
                _objKnowWhoSearchInfo.Face1Uri = "";
                _objKnowWhoSearchInfo.Face2 = null;
                _objKnowWhoSearchInfo.Face2Uri = "";
                _objKnowWhoSearchInfo.face1_x = null;
                _objKnowWhoSearchInfo.face1_y = null;
                _objKnowWhoSearchInfo.face1_w = null;
                _objKnowWhoSearchInfo.face1_h = null;
                _objKnowWhoSearchInfo.face2_x = null;
                _objKnowWhoSearchInfo.face2_y = null;
                _objKnowWhoSearchInfo.face2_w = null;
                _objKnowWhoSearchInfo.face2_h = null;
                ((DelegateCommand)this.ClearFaceImageCommand).RaiseCanExecuteChanged();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 検索用画像登録
        /// </summary>
        /// <param name="img">登録顔画像</param>
        /// <param name="opeNo">動作No</param>
        /// <param name="uri">登録した顔画像へのUri</param>
        /// <param name="data">画像に対する顔検出結果。要求に添付する。</param>
        public void SetKnowWhoImage(BitmapImage img, int opeNo, string uri, KnowWhoData data)
        {
            try
            {
                // opeNo selects the operation. SETIMAGE1 and SETIMAGE2 replace only their own
                // slot's image, Uri and rectangle and leave the other conditions intact. ONE_DROP
                // resets all conditions and fills only slot 1. Any other number changes nothing
                // but still refreshes the clear command.
                switch (opeNo)
                {
                    // 顔画像１登録
                    case (int)KnowWhoSearchInfoPanelTypes.OpeNo.SETIMAGE1:
                        _objKnowWhoSearchInfo.Face1 = img;
                        _objKnowWhoSearchInfo.Face1Uri = uri;
                        // The face rectangle is copied from the detection result when one is
                        // given. Null data clears the coordinates, so the previous rectangle does
                        // not remain alongside the new image.
                        if (data != null)
                        {
                            _objKnowWhoSearchInfo.face1_x = data.face_x;
                            _objKnowWhoSearchInfo.face1_y = data.face_y;
                            _objKnowWhoSearchInfo.face1_w = data.face_w;
                            _objKnowWhoSearchInfo.face1_h = data.face_h;
                        }
                        else
                        {
                            _objKnowWhoSearchInfo.face1_x = null;
                            _objKnowWhoSearchInfo.face1_y = null;
                            _objKnowWhoSearchInfo.face1_w = null;
                            _objKnowWhoSearchInfo.face1_h = null;
                        }
                        break;
                    // 顔画像２登録
                    case (int)KnowWhoSearchInfoPanelTypes.OpeNo.SETIMAGE2:
                        _objKnowWhoSearchInfo.Face2 = img;
                        _objKnowWhoSearchInfo.Face2Uri = uri;
                        if (data != null)
                        {
                            _objKnowWhoSearchInfo.face2_x = data.face_x;
                            _objKnowWhoSearchInfo.face2_y = data.face_y;
                            _objKnowWhoSearchInfo.face2_w = data.face_w;
                            _objKnowWhoSearchInfo.face2_h = data.face_h;
                        }
                        else
                        {
                            _objKnowWhoSearchInfo.face2_x = null;
                            _objKnowWhoSearchInfo.face2_y = null;
                            _objKnowWhoSearchInfo.face2_w = null;
                            _objKnowWhoSearchInfo.face2_h = null;
                        }
                        break;
                    // ワンドロップ用顔画像登録
                    case (int)KnowWhoSearchInfoPanelTypes.OpeNo.ONE_DROP:
                        // ( 1.顔画像１にドロップした場合：顔画像１のみを登録し、それ以外はクリアする。 )
                        SetAllDefault();
                        // SetAllDefault has already blanked the ID, the names, the groups and the
                        // gender, so after this case only face 1 and its rectangle hold values.
                        _objKnowWhoSearchInfo.Face1 = img;
                        _objKnowWhoSearchInfo.Face1Uri = uri;
                        _objKnowWhoSearchInfo.Face2 = null;
                        _objKnowWhoSearchInfo.Face2Uri = "";
                        if (data != null)
                        {
                            _objKnowWhoSearchInfo.face1_x = data.face_x;
                            _objKnowWhoSearchInfo.face1_y = data.face_y;
                            _objKnowWhoSearchInfo.face1_w = data.face_w;
                            _objKnowWhoSearchInfo.face1_h = data.face_h;
                        }
                        else
                        {
                            _objKnowWhoSearchInfo.face1_x = null;
                            _objKnowWhoSearchInfo.face1_y = null;
                            _objKnowWhoSearchInfo.face1_w = null;
                            _objKnowWhoSearchInfo.face1_h = null;
                        }
                        _objKnowWhoSearchInfo.face2_x = null;
                        _objKnowWhoSearchInfo.face2_y = null;
                        _objKnowWhoSearchInfo.face2_w = null;
                        _objKnowWhoSearchInfo.face2_h = null;
                        break;
                    //該当なし
                    default:
                        break;
                }
                ((DelegateCommand)this.ClearFaceImageCommand).RaiseCanExecuteChanged();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        #region 顔画像クリアコマンド

        /// <summary>
        /// 顔画像クリアコマンドメソッド
        /// </summary>
        /// <param name="parameter">CommandParameter</param>
        private void ClearFaceImageExecute(object parameter)
        {
            try
            {
                // parameter is a comma-separated list of slot numbers such as "1,2". Each number
                // is shifted by 4 and passed with a null image, an empty Uri and null data, which
                // clears that slot through SetKnowWhoImage. A non-numeric entry throws
                // FormatException, which the catch reports after the earlier entries have already
                // been cleared. A null parameter fails at Split and is reported the same way.
                foreach (string opeNo in ((string)parameter).Split(','))
                {
                    SetKnowWhoImage(null, int.Parse(opeNo) + 4, "", null);//5か6が入る
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 顔画像クリア可能メソッド
        /// </summary>
        /// <param name="parameter">CommandParameter</param>
        /// <returns>実行可能：true/実行不可：false</returns>
        private bool ClearFaceImageCanExecute(object parameter)
        {
            try
            {
                // Enabled when any listed slot has a non-null SendFace1 or SendFace2. For example,
                // "1,2" with only slot 2 filled returns true on the second entry. Unknown entries
                // are skipped, and a null parameter throws inside the try and yields false.
                foreach (string opeNo in ((string)parameter).Split(','))
                {
                    switch (opeNo)
                    {
                        case "1":
                            if (_objKnowWhoSearchInfo.SendFace1 != null) { return true; }
                            break;
                        case "2":
                            if (_objKnowWhoSearchInfo.SendFace2 != null) { return true; }
                            break;
                        default:
                            break;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion


        /// <summary>
        /// 検索条件に指定した値をリセットする。
        /// </summary>
        /// 
        private void SetAllDefault()
        {
            try
            {
                // Uses empty strings, matching what the KnowWhoSearchInfo getter sends for hidden
                // fields.
                _objKnowWhoSearchInfo.ID = "";
                _objKnowWhoSearchInfo.Name1 = "";
                _objKnowWhoSearchInfo.Name2 = "";
                _objKnowWhoSearchInfo.Name3 = "";
                SetServerChangedDefault();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 検索条件のサーバ情報が書き換わったタイミングでデフォルトを設定する。
        /// </summary>
        /// 
        private void SetServerChangedDefault()
        {
            try
            {
                // CheckedGroup and SelectedGender are cleared first so that nothing from the
                // previous setting survives. CheckedGroup stays empty here and is refilled from
                // the group checkboxes on the next read of KnowWhoSearchInfo.
                _objKnowWhoSearchInfo.CheckedGroup.Clear();
                _objKnowWhoSearchInfo.SelectedGender = null;
                // With no setting, gender stays null and no checkboxes are touched. The
                // KnowWhoSearchInfo getter also skips its rebuild in that case, so SelectedGender
                // remains null until a setting is assigned.
                if (_objKnowWhoSearchSetting != null)
                {
                    // The defaults are the all-gender entry checked, every specific gender
                    // unchecked and every group checked. Read through the getter with groups
                    // shown, this yields IsGroupAllChecked true and a CheckedGroup holding each
                    // group's SendValue.
                    _objKnowWhoSearchSetting.GenderAllDispValue.IsChecked = true;
                    _objKnowWhoSearchInfo.SelectedGender = _objKnowWhoSearchSetting.GenderAllDispValue;
                    foreach (KnowWhoDispValue value in _objKnowWhoSearchSetting.GenderDispValues)
                    {
                        value.IsChecked = false;
                    }
                    foreach (KnowWhoDispValue value in _objKnowWhoSearchSetting.GroupDispValues)
                    {
                        value.IsChecked = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }
    }
}
