/*
 * Tests the plug-in's HTTP client to the face server against a LocalResponder on 127.0.0.1. The
 * tests cover a JSON POST and what it sends, how answer headers fill an InterfaceHeader, the NG
 * status path, the people-search licence query over varied system_info bodies, and a line written
 * by CommonUtil.Log to the day's log file.
 */
using System;
using System.IO;
using System.Linq;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using Codeplex.Data;
using Xunit;

namespace CALRIVEX.control.GUI.FMPanel.Tests
{
    /// <summary>The plug-in's client of the face server: the JSON POST, its headers, the error path, the licence query, the log.</summary>
    public class FaceServerClientTests
    {
        [Fact]
        public void PostJsonSendsTheRequestToTheKeysPathAndFillsTheHeaderFromTheAnswer()
        {
            // An OK answer that also carries an interface version header and a session header, to
            // check that both reach the InterfaceHeader.
            using (var server = new LocalResponder(r => LocalResponder.Ok("{\"result\":\"ok\"}",
                "X-FaceIF-Version", "K-1.4.57(fm_06-01_1740)", "X-Mddb-Session-Id", "S-42")))
            {
                var header = new InterfaceHeader();
                string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_SERVER_INFO, "127.0.0.1", server.PortText);

                // PostJson returns the answer body as a string and fills the header as a side
                // effect.
                string answer = new JsonUtil().PostJson(url, "{\"node_type\":\"0\"}", header, false);

                var request = server.Received.Take();
                // The responder records only the path, so the request path is compared with the
                // URL's absolute path.
                Assert.Equal(new Uri(url).AbsolutePath, request.Path);
                Assert.Equal("{\"node_type\":\"0\"}", request.Body);
                // StartsWith is used so that a charset suffix on the content type still passes.
                Assert.StartsWith("application/json", request.Headers["Content-Type"]);
                Assert.Equal("ok", (string)new JsonUtil().JsonToDynamicData(answer).result);
                Assert.Equal(FaceMatchingConst.RES_OK, header.XStatus[0]);
                Assert.Equal("S-42", header.XMddbSessionId[0]);
                // The version header string is expected to convert to the number 601.
                Assert.Equal(601, CommonUtil.GetFMVerFromVerString(header.XIFVersion[0]));
            }
        }

        [Fact]
        public void AnNgStatusReachesTheErrorPathWithItsErrorCode()
        {
            // Every request, including the one CheckServerAuthAndGetVer makes later, gets the NG
            // answer with code "0999".
            using (var server = new LocalResponder(r => LocalResponder.Ng("0999")))
            {
                var header = new InterfaceHeader();
                new JsonUtil().PostJson(CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_SERVER_INFO, "127.0.0.1", server.PortText), "{}", header, false);

                Assert.Equal(FaceMatchingConst.RES_NG, header.XStatus[0]);
                Assert.Equal("0999", header.XErrorCode[0]);
                // Against an NG server the version check is expected to yield 0.
                Assert.Equal(0, CommonUtil.CheckServerAuthAndGetVer("127.0.0.1", server.PortText));
            }
        }

        [Fact]
        public void PeopleSearchLicenceIsGrantedOnlyWhenTheSystemInfoSaysSo()
        {
            // Each call starts its own responder with one system_info body and disposes it after
            // the query returns.
            Func<string, bool> support = systemInfo =>
            {
                using (var server = new LocalResponder(r => LocalResponder.Ok(systemInfo)))
                {
                    return CommonUtil.GetPeopleServerSupport("127.0.0.1", server.PortText);
                }
            };

            // A licence needs the face.person-search key set to "true". Other keys, a "false"
            // value, or a body that is not JSON all give false rather than an exception.
            Assert.False(support("{\"system_info\":[{\"key\":\"face.search\",\"val\":\"true\"}]}"));
            Assert.False(support("{\"system_info\":[{\"key\":\"face.person-search\",\"val\":\"false\"}]}"));
            Assert.False(support("not json"));
            Assert.True(support("{\"system_info\":[{\"key\":\"face.search\",\"val\":\"true\"},{\"key\":\"face.person-search\",\"val\":\"true\"}]}"));
        }

        [Fact]
        public void LogAppendsItsLineToTheDaysFile()
        {
            // A GUID makes the message unique, so the assertion finds this run's line even in a
            // shared log file.
            string message = "log test " + Guid.NewGuid();

            CommonUtil.Log("FaceServerClientTests", CommonUtil.Level.Error, message);

            // Single expects exactly one file named after today's date in the log folder.
            string file = Directory.GetFiles(CommonUtil.LogFolder, "FaceMatching_" + DateTime.Now.ToString("yyyyMMdd") + ".log").Single();
            Assert.Contains(File.ReadAllLines(file), line => line.Contains("FaceServerClientTests") && line.EndsWith(message));
        }
    }
}
