using System.Linq;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using Codeplex.Data;
using Xunit;

namespace CALRIVEX.control.GUI.FMPanel.Tests
{
    /// <summary>
    /// The know-who (person) search: its requests by ID as the search page sends them, and the
    /// display settings it reads from the answer. (The request by conditions carries the face
    /// images as WPF bitmaps, so it cannot run without WPF.)
    /// </summary>
    public class KnowWhoTests
    {
        [Fact]
        public void DetailRequestAsksForTheDisplayItemsOfThatPersonInThatSearch()
        {
            dynamic json = DynamicJson.Parse(new JsonUtil().CreateJsonForKnowWhoSearch_ByID("A123", "info-7"));

            Assert.Equal(1.0, (double)json.display_item);
            Assert.Equal("A123", (string)json.id_no);
            Assert.Equal("info-7", (string)json.search_info_id);
        }

        [Fact]
        public void SettingRequestWithoutIdOrSearchSendsNeitherMember()
        {
            dynamic json = DynamicJson.Parse(new JsonUtil().CreateJsonForKnowWhoSearch_ByID(null, ""));

            Assert.True((bool)json.IsDefined("display_item"));
            Assert.False((bool)json.IsDefined("id_no"));
            Assert.False((bool)json.IsDefined("search_info_id"));
        }

        [Fact]
        public void SearchSettingKeepsTheAllGendersChoiceApartAndHidesItemsWithoutVisible()
        {
            dynamic items = DynamicJson.Parse("[{\"key\":\"gender\",\"text\":\"Gender\",\"visible\":1,"
                + "\"value\":[{\"1\":\"Male\"},{\"-1\":\"All\"},{\"2\":\"Female\"}]},"
                + "{\"key\":\"group\",\"text\":\"Group\",\"visible\":1,\"value\":[{\"10\":\"Staff\"},{\"20\":\"Guest\"}]},"
                + "{\"key\":\"id_no\",\"text\":\"ID\"}]");

            var setting = new KnowWhoSearchSetting(items);

            Assert.Equal("All", setting.GenderAllDispValue.DispText);
            Assert.Equal(new[] { "1", "2" }, setting.GenderDispValues.Select(v => v.SendValue));
            Assert.Equal(new[] { "Staff", "Guest" }, setting.GroupDispValues.Select(v => v.DispText));
            Assert.Equal(1, setting.GenderSetting.DispState);
            Assert.Equal(KnowWhoDispSetting.DISP_STATE_FALSE, setting.IDSetting.DispState);
        }
    }
}
