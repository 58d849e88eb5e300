using System.Collections.Generic;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using Codeplex.Data;
using Xunit;

namespace CALRIVEX.control.GUI.FMPanel.Tests
{
    /// <summary>
    /// The face search page's talk with the face server (FaceDetectionSearchPageView.ExecProcessV61,
    /// ExecProcessExisting), with the server played by a responder on 127.0.0.1.
    /// </summary>
    public class FaceSearchTests
    {
        private const string CameraA = "00000000000000000000000000000a01";
        private const string CameraB = "00000000000000000000000000000b02";
        private const string SessionHeader = "X-Mddb-Session-Id";

        /// <summary>A face of an answer's sect_result.</summary>
        private static string Face(string guid, string shot, string similarity)
        {
            // Only guid, shot date and similarity vary. Age, sex, ethnicity, matching id and
            // address are fixed, so assertions can tell faces apart by similarity alone.
            return "{\"guid\":\"" + guid + "\",\"shot_date\":\"" + shot + "\",\"age\":\"24\",\"sex\":\"1\",\"ethnicity\":\"0\","
                + "\"degree_of_similarity\":\"" + similarity + "\",\"img_matching_id\":\"m\",\"ip_address\":\"127.0.0.1\"}";
        }

        /// <summary>The search condition's request (cameras, period, gender, age range, similarity), built as the page builds it.</summary>
        private static string Request(int page, string searchInfoId)
        {
            // Only the page number and searchInfoId change between calls; every other condition is
            // fixed, including the two camera ids and "0.80". A null searchInfoId gives a first
            // request whose body, as the later assertion checks, has no search_info_id.
            return new JsonUtil(false).CreateJsonForFaceSearch(page.ToString(), "2024/05/01 00:00:00", "2024/05/02 00:00:00", "1", "20", null,
                null, null, null, null, null, null, null, null, null, null, null, null, null,
                new System.Collections.ArrayList { CameraA, CameraB }, "0", "0.80", searchInfoId, false);
        }

        [Fact]
        public void PagedSearchKeepsTheSessionWithinTheSectionAndGivesEachPageItsFaces()
        {
            // The server pages by 2: the section holds 3 faces, its end is the search's end.
            string section = ",\"page_data_no\":\"2\",\"search_info_id\":\"S-7\",\"sect_search_info\":{\"data_end_flag\":\"1\",\"start_date\":\"2024/05/01 00:00:00\",\"end_date\":\"2024/05/01 12:00:00\"}";
            // The responder dequeues one answer per request in arrival order, so this test must
            // post exactly twice. Both answers carry the same section and session "sess-7", as the
            // server would within one section.
            Queue<LocalResponder.Answer> answers = new Queue<LocalResponder.Answer>();
            // Page one of the section: data_count 3 with two faces at similarities 91.5 and 84.0.
            answers.Enqueue(LocalResponder.Ok("{\"data_count\":\"3\",\"page_num\":\"0\"" + section + ",\"sect_result\":[" + Face(CameraA, "2024/05/01 10:00:00", "91.5") + "," + Face(CameraB, "2024/05/01 10:30:00", "84.0") + "]}", SessionHeader, "sess-7"));
            // The rest of the section: the single third face, at 80.5.
            answers.Enqueue(LocalResponder.Ok("{\"data_count\":\"3\",\"page_num\":\"2\"" + section + ",\"sect_result\":[" + Face(CameraA, "2024/05/01 11:00:00", "80.5") + "]}", SessionHeader, "sess-7"));
            // The handler ignores the request and only hands out the next queued answer.
            using (LocalResponder server = new LocalResponder(request => answers.Dequeue()))
            {
                // The URL comes from the cross-search key, the loopback address and the
                // responder's port; the request path is checked against the parameter select key
                // further down.
                string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_FACIAL_CROSS_SEARCH, "127.0.0.1", server.PortText);
                JsonUtil ju = new JsonUtil(false);

                // A new search in the list tab, as ExecProcessV61 runs it: page 1 without a session.
                PageControlManage pager = new PageControlManage("2024/05/01 00:00:00", "2024/05/02 00:00:00", false);
                // NotifyToSendReq must precede each post, because fNextAdded is read only after it
                // to decide whether AddPageContItem is due.
                pager.NotifyToSendReq();
                InterfaceHeader header = new InterfaceHeader();
                // No session is given for a new search, and the header object is filled from the
                // answer's X-* headers.
                dynamic first = ju.JsonToDynamicData(ju.PostJsonFaceSearch(url, Request(pager.ReqPageNumber, null), header, null, false));
                Assert.Equal(FaceMatchingConst.RES_OK, header.XStatus[0]);
                // The answer's session id is kept and sent with the next page's request.
                string session = header.XMddbSessionId[0];
                string searchInfoId = first.search_info_id;
                Assert.True(pager.fNextAdded);
                // Called only because fNextAdded is true: 3 hits in the section, 2 per server
                // page, the section period, and end flag "1" as true.
                pager.AddPageContItem(int.Parse(first.data_count), int.Parse(first.page_data_no),
                    first.sect_search_info.start_date, first.sect_search_info.end_date, first.sect_search_info.data_end_flag == "1");
                // A full page of two comes from this answer, which matches the two faces in
                // sect_result.
                Assert.Equal(2, pager.GetAddCount());
                Assert.Equal(2, ((dynamic[])first.sect_result).Length);
                // No further request is needed for this display page, yet Next stays enabled
                // because one of the 3 hits is still unseen.
                Assert.False(pager.IsNeedNextReq());
                Assert.True(pager.NextButtonEnable);
                Assert.False(pager.PrevButtonEnable);

                // Next page: same section, so the page keeps search_info_id and X-Mddb-Session-Id.
                Assert.True(pager.MoveDispNext());
                // The pager reports that the previous search_info_id is to be reused, since the
                // next page lies in the same section.
                Assert.True(pager.UseBeforeSearchInfoId);
                Assert.Equal(2, pager.ReqPageNumber);
                pager.NotifyToSendReq();
                header = new InterfaceHeader();
                dynamic second = ju.JsonToDynamicData(ju.PostJsonFaceSearch(url, Request(pager.ReqPageNumber, searchInfoId), header, session, false));
                // The section is already known, so AddPageContItem is not called this time.
                Assert.False(pager.fNextAdded);
                // Only 3 − 2 = 1 hit remains for page two.
                Assert.Equal(1, pager.GetAddCount());
                dynamic[] rows = (dynamic[])second.sect_result;
                Assert.Single(rows);
                Assert.Equal("80.5", (string)rows[0].degree_of_similarity);
                Assert.False(pager.IsNeedNextReq());
                // Next turns off because the section's end flag marked the end of the search and
                // all 3 hits have been shown.
                Assert.False(pager.NextButtonEnable);
                Assert.True(pager.PrevButtonEnable);
                Assert.Equal(3, pager.TotalCount);
                // The largest end date the pager knows is the section's end_date.
                Assert.Equal("2024/05/01 12:00:00", pager.GetMaxEnddate());

                // Take blocks until the responder has recorded a request; requests come out in the
                // order they were posted.
                LocalResponder.Request request1 = server.Received.Take();
                LocalResponder.Request request2 = server.Received.Take();
                Assert.Equal(ParameterInfo.GetParameterSelectKey(ParameterInfo.KEY1_INTERFACE, ParameterInfo.KEY2_GET_FACIAL_CROSS_SEARCH), request1.Path);
                // The first request carries no session header, and its body carries no
                // search_info_id.
                Assert.Null(request1.Headers[SessionHeader]);
                Assert.False(DynamicJson.Parse(request1.Body).IsDefined("search_info_id"));
                Assert.Equal("sess-7", request2.Headers[SessionHeader]);
                Assert.Equal("S-7", (string)DynamicJson.Parse(request2.Body).search_info_id);
                Assert.Equal("256", (string)DynamicJson.Parse(request2.Body).page);
            }
        }

        [Fact]
        public void NgStatusOfTheServerBecomesTheErrResultTheErrorDialogShows()
        {
            FMUnit unit = new FMUnit { LogicalId = 3, IPAddr = "127.0.0.1" };
            InterfaceHeader header = new InterfaceHeader();
            // Every request gets X-Status -1 with error code "0601" and an empty body.
            using (LocalResponder server = new LocalResponder(request => LocalResponder.Ng("0601")))
            {
                string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_FACIAL_CROSS_SEARCH, unit.IPAddr, server.PortText);
                // The returned body is ignored; only the header filled from the answer matters.
                new JsonUtil(false).PostJsonFaceSearch(url, Request(1, null), header, null, false);
            }

            // ExecProcessExisting/V61: a busy or NG status ends the search with
            // ErrResult(unit, header), which Search() hands to CommonUtil.ShowErrorDialog.
            Assert.Equal(FaceMatchingConst.RES_NG, header.XStatus[0]);
            // ErrResult is built from the unit's LogicalId and the filled header; the test expects
            // it to carry 3 and "0601" and to set both error flags.
            ErrResult err = new ErrResult(unit.LogicalId, header);
            Assert.True(err.IsASF900Error);
            Assert.Equal(3, err.FMUnitNumber);
            Assert.Equal("0601", err.XErrorCode);
            Assert.True(err.IsXErrAuth);
        }
    }
}
