/*
 * Tests the know-who (person) search: the request that JsonUtil builds from a
 * KnowWhoSearchInfoPanel's conditions, the by-ID detail request, and how KnowWhoSearchSetting
 * splits a server display-settings array into gender, group and item states. The panel test feeds
 * a settings array, sets the operator's inputs, and parses the generated JSON to check which
 * fields are present and with what values.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using Codeplex.Data;
using Xunit;

namespace CALRIVEX.control.GUI.FMPanel.Tests
{
    /// <summary>
    /// The know-who (person) search: its requests by conditions and by ID as the search page sends
    /// them, and the display settings it reads from the answer. Not here: the alarm cross search's
    /// answer as real-time alarm rows, which the WPF alarm panel makes (RTAlarmDataList is a
    /// DependencyObject).
    /// </summary>
    public class KnowWhoTests
    {
        [Fact]
        public void SearchByConditionsSendsTheVisibleConditionsTheCheckedGroupsAndGenderAndTheFaceFileAsBase64()
        {
            // The search panel as LoadDisplaySetting leaves it: name3 is hidden by the server.
            KnowWhoSearchInfoPanel panel = new KnowWhoSearchInfoPanel();
            // The settings hide name3 with visible 0. They also list gender with an "All" entry at
            // "-1", and two groups, 10 and 20.
            panel.KnowWhoSearchSetting = new KnowWhoSearchSetting(DynamicJson.Parse("[{\"key\":\"id_no\",\"visible\":1},"
                + "{\"key\":\"name\",\"visible\":1},{\"key\":\"name1\",\"visible\":1},{\"key\":\"name2\",\"visible\":1},{\"key\":\"name3\",\"visible\":0},"
                + "{\"key\":\"gender\",\"visible\":1,\"value\":[{\"-1\":\"All\"},{\"1\":\"Male\"},{\"2\":\"Female\"}]},"
                + "{\"key\":\"group\",\"visible\":1,\"value\":[{\"10\":\"Staff\"},{\"20\":\"Guest\"}]}]"));
            // A temp file holds the face image whose bytes the request must carry. It is deleted
            // in finally even if an assertion fails.
            string facePath = Path.GetTempFileName();
            byte[] faceBytes = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };
            File.WriteAllBytes(facePath, faceBytes);
            try
            {
                // The operator's conditions: a face image from a file, ID and names, Female only,
                // Guest unchecked.
                panel.SetKnowWhoImage(new BitmapImage(), (int)KnowWhoSearchInfoPanelTypes.OpeNo.SETIMAGE1, facePath, null);
                panel.KnowWhoSearchInfo.ID = "A123";
                panel.KnowWhoSearchInfo.Name1 = "Taro";
                panel.KnowWhoSearchInfo.Name2 = "Yamada";
                panel.KnowWhoSearchInfo.Name3 = "hidden";
                // "All" is kept apart from GenderDispValues, so index 1 is Female ("2") and
                // GroupDispValues[1] is Guest ("20").
                panel.KnowWhoSearchSetting.GenderAllDispValue.IsChecked = false;
                panel.KnowWhoSearchSetting.GenderDispValues[1].IsChecked = true;
                panel.KnowWhoSearchSetting.GroupDispValues[1].IsChecked = false;

                // As KnowWhoSearchPageViewModel.ExecProcess builds the request.
                KnowWhoSearchInfo info = panel.KnowWhoSearchInfo;
                // Groups are sent only when not all are checked, and gender only when one is
                // selected. The second face and all coordinates are passed as the panel holds
                // them.
                dynamic json = DynamicJson.Parse(new JsonUtil().CreateJsonForKnowWhoSearch("1", info.ID, info.Name1, info.Name2, info.Name3,
                    info.IsGroupAllChecked ? null : info.CheckedGroup,
                    (info.SelectedGender == null) ? null : info.SelectedGender.SendValue,
                    info.SendFace1, info.Face1Uri, info.SendFace2, info.Face2Uri, null,
                    info.face1_x, info.face1_y, info.face1_w, info.face1_h,
                    info.face2_x, info.face2_y, info.face2_w, info.face2_h));

                // The call passes "1" as the page, and the test expects "0" in the body.
                Assert.Equal("0", (string)json.page);
                Assert.Equal("A123", (string)json.id_no);
                Assert.Equal("Taro", (string)json.name1);
                Assert.Equal("Yamada", (string)json.name2);
                // name3 was filled in but is left out of the request because the settings hide it.
                Assert.False((bool)json.IsDefined("name3"));
                // With Guest unchecked, only group 10 remains in sect_group.
                Assert.Equal(new[] { "10" }, ((dynamic[])json.sect_group).Select(g => (string)g.id));
                Assert.Equal("2", (string)json.gender);
                Assert.Equal(Convert.ToBase64String(faceBytes), (string)json.img_cond_1);
                // No second face was set, so neither img_cond_2 nor any face coordinates appear in
                // the body.
                Assert.False((bool)json.IsDefined("img_cond_2"));
                Assert.False((bool)json.IsDefined("cond1_face_x"));
            }
            finally
            {
                File.Delete(facePath);
            }
        }

        [Fact]
        public void DetailRequestAsksForTheDisplayItemsOfThatPersonInThatSearch()
        {
            dynamic json = DynamicJson.Parse(new JsonUtil().CreateJsonForKnowWhoSearch_ByID("A123", "info-7"));

            // display_item is a JSON number, which DynamicJson reads as a double.
            Assert.Equal(1.0, (double)json.display_item);
            Assert.Equal("A123", (string)json.id_no);
            Assert.Equal("info-7", (string)json.search_info_id);
        }

        [Fact]
        public void SearchSettingKeepsTheAllGendersChoiceApartAndHidesItemsWithoutVisible()
        {
            // "All" sits between Male and Female here, and id_no has no visible field.
            dynamic items = DynamicJson.Parse("[{\"key\":\"gender\",\"text\":\"Gender\",\"visible\":1,"
                + "\"value\":[{\"1\":\"Male\"},{\"-1\":\"All\"},{\"2\":\"Female\"}]},"
                + "{\"key\":\"group\",\"text\":\"Group\",\"visible\":1,\"value\":[{\"10\":\"Staff\"},{\"20\":\"Guest\"}]},"
                + "{\"key\":\"id_no\",\"text\":\"ID\"}]");

            var setting = new KnowWhoSearchSetting(items);

            // The "-1" entry is found wherever it sits in the list, and the remaining genders keep
            // their order, 1 then 2.
            Assert.Equal("All", setting.GenderAllDispValue.DispText);
            Assert.Equal(new[] { "1", "2" }, setting.GenderDispValues.Select(v => v.SendValue));
            Assert.Equal(new[] { "Staff", "Guest" }, setting.GroupDispValues.Select(v => v.DispText));
            Assert.Equal(1, setting.GenderSetting.DispState);
            // An item without visible is treated as hidden.
            Assert.Equal(KnowWhoDispSetting.DISP_STATE_FALSE, setting.IDSetting.DispState);
        }
    }
}
