using System.Collections.Generic;
using System.Linq;
using CALRIVEX.control.GUI.FMPanel.FaceMatching;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using Xunit;

namespace CALRIVEX.control.GUI.FMPanel.Tests
{
    /// <summary>
    /// Face registration, the registered-face picker and picking a face from an image.
    /// Not here, because Mono has no WPF: the registration request (RegImageCond and RegFaces hold
    /// a BitmapImage) and the registered person read from result.txt and the detail answer
    /// (PersonData holds a BitmapImage, and the reading is a private method of the window).
    /// </summary>
    public class RegistrationTests
    {
        [Fact]
        public void DetectedFacesBecomeTheFaceListInTheirOrder()
        {
            List<FaceData> detected = new List<FaceData> { new FaceData(10, 20, 30, 40), new FaceData(50, 60, 70, 80) };

            FaceDataList list = new FaceDataList(detected);

            Assert.Equal(new[] { "10,20,30,40", "50,60,70,80" }, list.Select(f => f.X + "," + f.Y + "," + f.W + "," + f.H));
        }

        [Fact]
        public void FaceListTextDropsAnIncompleteLastBox()
        {
            FaceDataList list = new FaceDataList("1,2,3,4,5,6,7,8,9,10");

            Assert.Equal(new[] { "1,2,3,4", "5,6,7,8" }, list.Select(f => f.X + "," + f.Y + "," + f.W + "," + f.H));
        }

        [Fact]
        public void FaceListTextThatIsNoNumberThrows()
        {
            Assert.Throws<FaceMatchingException>(() => new FaceDataList("1,2,x,4"));
        }

        private static RegisteredImgCond Cond()
        {
            return new RegisteredImgCond { first_name = "taro", age_min = 30, age_max = 45, sex = 0, category = 2, remarks = "gate", area = 7 };
        }

        [Fact]
        public void NarrowingDownKeepsAPersonMeetingEveryCondition()
        {
            Assert.True(ListNarrowingDownFilter.IsMatch(Cond(), "VIP", "Gate",
                "Taro Yamada", "40", "0", "seen at gate 3", "VIP", "Hall,Gate"));
        }

        [Fact]
        public void NarrowingDownDropsAPersonWithoutAnAgeWhenAnAgeRangeIsSet()
        {
            Assert.False(ListNarrowingDownFilter.IsMatch(Cond(), "VIP", "Gate",
                "Taro Yamada", "", "0", "seen at gate 3", "VIP", "Hall,Gate"));
        }

        [Fact]
        public void NarrowingDownMatchesAreasByWholeName()
        {
            Assert.False(ListNarrowingDownFilter.IsMatch(Cond(), "VIP", "Gate",
                "Taro Yamada", "40", "0", "seen at gate 3", "VIP", "Hall,Gate 2"));
        }
    }
}
