/*
 * Checks that an edited person's registration is built once as JSON and posted unchanged to two
 * local responders, each of which must see the person's fields and both faces in one request. It
 * then checks the picker's narrowing-down filter against one fixed condition. The registration
 * test posts to every responder before reading any received request, so each responder must keep
 * what it got until it is read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CALRIVEX.control.GUI.FMPanel.FaceMatching;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using Codeplex.Data;
using Xunit;

namespace CALRIVEX.control.GUI.FMPanel.Tests
{
    /// <summary>
    /// Face registration and the registered-face picker.
    /// Not here: the registered person read from result.txt and the detail answer, because that
    /// reading (ShowDialog, initializesPersonDetail) is private to the WPF window and fills its
    /// fields and controls; and a new person's registration, whose images need WPF's JPEG encoder.
    /// </summary>
    public class RegistrationTests
    {
        [Fact]
        public void EditedPersonReachesEveryServerAsOneRegistrationWithItsFacesByMatchingId()
        {
            // An edit (screen class 2) as UCRegistFaceImage.okButton_Click builds it: the person's
            // ids, no images, and its faces as the detail answer gave them (ids, eye positions; the
            // lower img_id is the main face, sent as "0"). The second face lacks left_y.
            dynamic[] detail = (dynamic[])DynamicJson.Parse("[{\"img_id\":\"2\",\"rt_alarm_matching_info_id\":\"F-2\",\"right_x\":\"40\",\"right_y\":\"52\",\"left_x\":\"80\",\"left_y\":\"50\"},"
                + "{\"img_id\":\"1\",\"rt_alarm_matching_info_id\":\"F-1\",\"right_x\":\"41\",\"right_y\":\"53\",\"left_x\":\"81\",\"left_y\":\"\"}]");
            // The faces list is used twice: the condition holds it, and its count goes to the JSON
            // builder. Both must therefore see the same two entries.
            ArrayList faces = new ArrayList();
            for (int i = 0; i < detail.Length; ++i)
            {
                // The index test fixes which entry is the lower one. Entry 1 (img_id "1") becomes
                // "0" and entry 0 (img_id "2") becomes "1", which the expected "1:F-2" and "0:F-1"
                // below confirm.
                RegFaces face = new RegFaces { imgId = i == 1 ? "0" : "1", rtAlarmMatchingInfoId = detail[i].rt_alarm_matching_info_id, imgBinary = null };
                // The assertion below expects the face whose left_y is empty to be sent with all
                // four eye positions empty, not only left_y.
                face.eye.DynamicToPosion(detail[i]);
                faces.Add(face);
            }
            RegImageCond condition = new RegImageCond
            {
                rtAlearmMatchingInfoId = "P-9", matching_list_id = "L-9", lastName = "Yamada", firstName = "Taro", age = "40", sex = "0",
                remarks = "gate", category = "2", display_status = "0", sensitivity = "725", registrationStatus = "0", matchingStatus = "1",
                registeredImgBinary = null, faces = faces, expire_date = "2030-01-31T15:00", delete_type_flg = "2"
            };
            JsonUtil wrapper = new JsonUtil();
            // The count passed here ends up as data_count, which is checked as "2" below.
            string request = wrapper.CreateJsonForRegistImg2(faces.Count.ToString(), new ArrayList { condition }, 0);

            // Each responder answers every request with an OK and an empty sect_result, and keeps
            // the requests it received in Received.
            using (LocalResponder first = new LocalResponder(r => LocalResponder.Ok("{\"sect_result\":[]}")))
            using (LocalResponder second = new LocalResponder(r => LocalResponder.Ok("{\"sect_result\":[]}")))
            {
                // The same request goes to every configured server.
                foreach (LocalResponder server in new[] { first, second })
                {
                    InterfaceHeader header = new InterfaceHeader();
                    wrapper.PostJson(CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_REGISTER_IMG2, "127.0.0.1", server.PortText), request, header, false);
                    // PostJson fills the header from the response, and the first status must be
                    // RES_OK for each server.
                    Assert.Equal(FaceMatchingConst.RES_OK, header.XStatus[0]);
                }

                foreach (LocalResponder server in new[] { first, second })
                {
                    LocalResponder.Request received = server.Received.Take();
                    // The request path must equal the select key for the interface and
                    // register-image pair, the same key the URL was built from.
                    Assert.Equal(ParameterInfo.GetParameterSelectKey(ParameterInfo.KEY1_INTERFACE, ParameterInfo.KEY2_REGISTER_IMG2), received.Path);
                    dynamic json = DynamicJson.Parse(received.Body);
                    Assert.Equal("2", (string)json.data_count);
                    dynamic person = ((dynamic[])json.sect_regist).Single();
                    // The expected values follow the order of the wire names, not the initializer
                    // order: registration_status "0" and matching_status "1" come before
                    // sensitivity "725".
                    Assert.Equal(new[] { "P-9", "L-9", "Yamada", "Taro", "40", "0", "gate", "2", "0", "0", "1", "725", "2030-01-31T15:00", "2" },
                        new string[] { person.rt_alarm_matching_info_id, person.matching_list_id, person.last_name, person.first_name, person.age, person.sex,
                            person.remarks, person.category, person.display_status, person.registration_status, person.matching_status, person.sensitivity,
                            person.expire_date, person.delete_type_flg });
                    dynamic[] sent = (dynamic[])person.sect_face;
                    Assert.Equal(new[] { "1:F-2:40,52,80,50", "0:F-1:,,," },
                        sent.Select(f => (string)(f.img_id + ":" + f.rt_alarm_matching_info_id + ":" + f.right_x + "," + f.right_y + "," + f.left_x + "," + f.left_y)));
                    // Faces built with a null imgBinary must be sent with no registered_img_binary
                    // member at all.
                    Assert.DoesNotContain(sent, f => (bool)f.IsDefined("registered_img_binary"));
                }
            }
        }

        /// <summary>The picker's narrowing-down condition: name, age range, sex, category, remarks, area.</summary>
        private static RegisteredImgCond Cond()
        {
            // first_name is lower case while the tests pass "Taro Yamada", so a match needs the
            // name check to ignore case and look inside the full name.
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
            // This is the same person as above with the age left empty. The empty age must fail
            // the 30 to 45 range rather than pass it.
            Assert.False(ListNarrowingDownFilter.IsMatch(Cond(), "VIP", "Gate",
                "Taro Yamada", "", "0", "seen at gate 3", "VIP", "Hall,Gate"));
        }

        [Fact]
        public void NarrowingDownMatchesAreasByWholeName()
        {
            // The area list "Hall,Gate 2" is read as comma-separated names. "Gate 2" contains
            // "Gate" but must not match it.
            Assert.False(ListNarrowingDownFilter.IsMatch(Cond(), "VIP", "Gate",
                "Taro Yamada", "40", "0", "seen at gate 3", "VIP", "Hall,Gate 2"));
        }
    }
}
