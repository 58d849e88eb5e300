/*
 * Tests cover the face-matching event search and the automatic alarm mail. The search tests let a
 * LocalResponder answer SearchConditionRT.SearchHistory with JSON whose personal fields are
 * encrypted by CryptgraphyAES under the key JsonUtil.createEncryptKey derives from the unit's
 * EncryptionKey. They check both the request sent and the rows that come back decrypted. The mail
 * tests set CommonUtil's static mail settings through UseMailSetting, queue AlarmMail items and
 * run AlarmMailSender.SendQueuedAlarms against SmtpListener, a small SMTP server that records each
 * mail. Since those settings are static, each mail test calls UseMailSetting before sending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using Codeplex.Data;
using Xunit;

namespace CALRIVEX.control.GUI.FMPanel.Tests
{
    /// <summary>
    /// The face-matching event search: the alarm history search with its encrypted personal
    /// fields, and the automatic alarm mail by SMTP.
    /// </summary>
    public class EventSearchTests
    {
        [Fact]
        public void AlarmHistoryAnswerComesBackAsAlarmRowsWithThePersonalFieldsDecrypted()
        {
            // The unit's port is filled in once the responder's port is known.
            var unit = new FMUnit { Name = "unit 1", IPAddr = "127.0.0.1", EncryptionKey = "unit secret" };
            // The search decrypts with the key derived from the unit's EncryptionKey, so the fake
            // answer is encrypted with the same derived key.
            string key = new JsonUtil().createEncryptKey(unit.EncryptionKey);
            Func<string, string> enc = text => CryptgraphyAES.Encrypt(text, key);
            // The second row's remarks is a JSON null, left unencrypted, to see that it stays
            // null.
            string answer = "{\"data_count\":\"2\",\"page_num\":\"256\",\"search_info_id\":\"info-7\",\"sect_result\":["
                + "{\"guid\":\"cam-1\",\"event_timestamp\":\"2024/05/01 10:00:00\",\"degree_of_similarity\":\"0.91\","
                + "\"last_name\":\"" + enc("Yamada") + "\",\"first_name\":\"" + enc("Taro") + "\",\"age\":\"" + enc("41") + "\","
                + "\"sex\":\"" + enc("0") + "\",\"remarks\":\"" + enc("front gate") + "\",\"user_id\":\"u-1\"},"
                + "{\"guid\":\"cam-2\",\"event_timestamp\":\"2024/05/01 10:05:00\",\"degree_of_similarity\":\"0.77\","
                + "\"last_name\":\"" + enc("Sato") + "\",\"first_name\":\"" + enc("Hanako") + "\",\"age\":\"" + enc("35") + "\","
                + "\"sex\":\"" + enc("1") + "\",\"remarks\":null,\"user_id\":\"u-2\"}]}";
            // The cameras' guids go into the request's sect_camera in list order, so cam-2 is
            // second.
            var cameras = new ArrayList { new TreeInfo { guid = "cam-1", dispName = "Gate" }, new TreeInfo { guid = "cam-2", dispName = "Hall" } };
            var condition = new SearchConditionRT(unit, cameras, "2024/05/01 00:00:00", "2024/05/02 00:00:00", null,
                new List<string>(), "", null, null, null) { IsDelAlmContain = true };

            // Every request gets this answer with session id S-9 in the response header.
            using (var server = new LocalResponder(r => LocalResponder.Ok(answer, "X-Mddb-Session-Id", "S-9")))
            {
                unit.Port = server.PortText;
                var header = new InterfaceHeader();
                // The path of this URL is what the responder must have seen.
                string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_HISTORY_CROSS_SEARCH, unit.IPAddr, unit.Port);

                // "2", "info-7" and "S-8" come back in the request as notification_status,
                // search_info_id and the session header.
                dynamic result = condition.SearchHistory(url, "2", "info-7", "S-8", header);

                var request = server.Received.Take();
                dynamic sent = DynamicJson.Parse(request.Body);
                Assert.Equal(new Uri(url).AbsolutePath, request.Path);
                Assert.Equal("S-8", request.Headers["X-Mddb-Session-Id"]);
                // The request is expected to ask for page "256".
                Assert.Equal("256", (string)sent.page);
                Assert.Equal("info-7", (string)sent.search_info_id);
                Assert.Equal("2", (string)sent.notification_status);
                // The request names each camera's guid under "Guid", with a capital G.
                Assert.Equal("cam-2", (string)sent.sect_camera[1].Guid);
                // The session id from the response header is stored in the InterfaceHeader passed
                // in.
                Assert.Equal("S-9", header.XMddbSessionId[0]);

                var rows = new List<dynamic>();
                // The rows are copied out by foreach because sect_result is dynamic.
                foreach (dynamic row in result.sect_result)
                {
                    rows.Add(row);
                }
                Assert.Equal(2, rows.Count);
                Assert.Equal("Taro", (string)rows[0].first_name);
                Assert.Equal("Yamada", (string)rows[0].last_name);
                Assert.Equal("41", (string)rows[0].age);
                Assert.Equal("0", (string)rows[0].sex);
                Assert.Equal("front gate", (string)rows[0].remarks);
                // The full name is built from the two decrypted fields.
                Assert.Equal("Hanako Sato", (string)rows[1].first_name + " " + (string)rows[1].last_name);
                Assert.Equal("1", (string)rows[1].sex);
                // A null remarks stays null instead of going through decryption.
                Assert.Null((string)rows[1].remarks);
                Assert.Equal("cam-2", (string)rows[1].guid);
            }
        }

        [Fact]
        public void AlarmHistorySearchThatFindsNothingGivesAnEmptyAnswer()
        {
            // With no hits the server sends the count as a blank string.
            var unit = new FMUnit { Name = "unit 1", IPAddr = "127.0.0.1", EncryptionKey = "unit secret" };
            // No cameras and the default IsDelAlmContain are enough for this case.
            var condition = new SearchConditionRT(unit, new ArrayList(), "2024/05/01 00:00:00", "2024/05/02 00:00:00", null,
                new List<string>(), "", null, null, null);

            using (var server = new LocalResponder(r => LocalResponder.Ok("{\"data_count\":\"\",\"sect_result\":[]}")))
            {
                unit.Port = server.PortText;
                string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_HISTORY_CROSS_SEARCH, unit.IPAddr, unit.Port);

                dynamic result = condition.SearchHistory(url, "1", null, null, new InterfaceHeader());

                // The blank count is passed through as "", not turned into 0.
                Assert.Equal("", (string)result.data_count);
            }
        }

        [Fact]
        public void AutomaticMailSendsOneMailPerQueuedAlarmWithTheFaceAttachedWhenThereIsOne()
        {
            using (var smtp = new SmtpListener())
            {
                // Automatic sending is on, so the queue should produce mail.
                UseMailSetting(smtp.Port, true);
                var queue = new Queue();
                // The image bytes FF D8 FF D9 encode in base64 as "/9j/2Q==", the text later
                // expected in the first mail's data.
                queue.Enqueue(new AlarmMail { Guid = "cam-1", Timestamp = "2024/05/01 10:00:00", Place = "Gate", Name = "Taro Yamada",
                    Remarks = "front gate", MatchingFaceImage = new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 } });
                queue.Enqueue(new AlarmMail { Guid = "cam-1", Timestamp = "2024/05/01 10:05:00", Place = "Gate", Name = "Hanako Sato" });
                // cam-9 is not among the alarm-mail cameras cam-1 and cam-2, so three queued
                // alarms give two mails.
                queue.Enqueue(new AlarmMail { Guid = "cam-9", Timestamp = "2024/05/01 10:06:00", Place = "Roof", Name = "Nobody" });

                // The queue's SyncRoot is passed as the lock, and the last argument reports when
                // to stop, here once the queue is empty.
                AlarmMailSender.SendQueuedAlarms(queue, queue.SyncRoot, () => queue.Count == 0);

                Assert.Equal(2, smtp.Mails.Count);
                Assert.Contains("RCPT TO:<guard@example.test>", smtp.Mails[0].Commands);
                Assert.Contains("Taro Yamada", smtp.Mails[0].Text);
                Assert.Contains("front gate", smtp.Mails[0].Text);
                // This is the text given to addAlarmMailList; Text decodes it when the part is
                // base64.
                Assert.Contains("Alarm at the gate", smtp.Mails[0].Text);
                Assert.Contains("image/jpeg", smtp.Mails[0].Data);
                Assert.Contains("/9j/2Q==", smtp.Mails[0].Data);
                Assert.Contains("Hanako Sato", smtp.Mails[1].Text);
                // The second alarm has no MatchingFaceImage, so its mail has no JPEG part.
                Assert.DoesNotContain("image/jpeg", smtp.Mails[1].Data);
            }
        }

        [Fact]
        public void WithAutomaticSendingOffNoMailIsSent()
        {
            using (var smtp = new SmtpListener())
            {
                UseMailSetting(smtp.Port, false);
                var queue = new Queue();
                queue.Enqueue(new AlarmMail { Guid = "cam-1", Timestamp = "2024/05/01 10:00:00", Place = "Gate", Name = "Taro Yamada" });

                AlarmMailSender.SendQueuedAlarms(queue, queue.SyncRoot, () => queue.Count == 0);

                // The queue is still emptied with sending off, but no SMTP connection is ever
                // opened.
                Assert.Empty(queue);
                Assert.Equal(0, smtp.Connections);
            }
        }

        private static void UseMailSetting(int port, bool autoSend)
        {
            // The static mail settings point at the local listener on the given port.
            CommonUtil.setMailSetting("127.0.0.1", port, "Alarm", "alarm@example.test", false, null, null, false, true);
            // AlarmMailList is static, so entries left by other tests are cleared before this one
            // is added.
            CommonUtil.AlarmMailList.Clear();
            // Alarms from cam-1 and cam-2 go to the one guard address, and the last string is
            // expected in the mail text.
            CommonUtil.addAlarmMailList(new List<string> { "cam-1", "cam-2" }, new List<string> { "guard@example.test" },
                "Face alarm", "Alarm at the gate");
            // Set after the list so that each test decides for itself whether mail goes out.
            CommonUtil.IsAutoSendMail = autoSend;
        }

        /// <summary>
        /// A tiny SMTP server on a free port of 127.0.0.1 that accepts every command and keeps
        /// each mail's commands and data.
        /// </summary>
        private sealed class SmtpListener : IDisposable
        {
            public class Mail
            {
                public List<string> Commands = new List<string>();
                public string Data = "";

                /// <summary>The text part of the mail, decoded when it is sent in base64.</summary>
                public string Text
                {
                    get
                    {
                        // Text splits DATA into lines and finds the text/plain header; the first
                        // blank line after it starts the body. Example: "Content-Type:
                        // text/plain", "Content-Transfer-Encoding: base64", "", "VGFybw==", ""
                        // gives "Taro". A mail without a text/plain part makes FindIndex throw.
                        List<string> lines = new List<string>(Data.Replace("\r", "").Split('\n'));
                        int part = lines.FindIndex(l => l.StartsWith("Content-Type: text/plain", StringComparison.OrdinalIgnoreCase));
                        int start = lines.FindIndex(part, l => l.Length == 0) + 1;
                        // The lines from the part header to the body are that part's headers; any
                        // ending in base64 marks the body as encoded.
                        bool base64 = lines.GetRange(part, start - part).Exists(l => l.EndsWith("base64", StringComparison.OrdinalIgnoreCase));
                        int end = lines.FindIndex(start, l => l.Length == 0 || l.StartsWith("--"));
                        // The body ends at a blank line or a boundary starting with "--", or at
                        // the end of the data; base64 lines are joined with nothing, plain lines
                        // with "\n".
                        string body = string.Join(base64 ? "" : "\n", lines.GetRange(start, (end < 0 ? lines.Count : end) - start));
                        return base64 ? Encoding.UTF8.GetString(Convert.FromBase64String(body)) : body;
                    }
                }
            }

            /// <summary>
            /// Port 0 makes the system pick a free port, which Port reads once the listener has
            /// started.
            /// </summary>
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly List<Mail> Mails = new List<Mail>();
            /// <summary>
            /// Incremented with Interlocked on the serving thread and read by the test.
            /// </summary>
            public int Connections;

            public SmtpListener()
            {
                _listener.Start();
                // A background thread does not keep the test process alive while it waits in
                // AcceptTcpClient.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

            private void Serve()
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        // Dispose stops the listener, which makes this call throw and ends the
                        // loop.
                        client = _listener.AcceptTcpClient();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    // The connection counts as soon as it is accepted, before any command.
                    Interlocked.Increment(ref Connections);
                    using (client)
                    using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                    using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                    {
                        var mail = new Mail();
                        // SMTP clients wait for this 220 greeting before sending anything.
                        writer.WriteLine("220 localhost ESMTP");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            mail.Commands.Add(line);
                            // The verb is the first four characters, upper-cased; anything other
                            // than DATA or QUIT, such as EHLO, MAIL or RCPT, gets 250.
                            string verb = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line;
                            if (verb == "DATA")
                            {
                                writer.WriteLine("354 go on");
                                var data = new StringBuilder();
                                // The message ends at a line holding a single "."; that line is
                                // not kept.
                                while ((line = reader.ReadLine()) != null && line != ".")
                                {
                                    data.AppendLine(line);
                                }
                                mail.Data = data.ToString();
                                // The serving thread adds under a lock on Mails.
                                lock (Mails)
                                {
                                    Mails.Add(mail);
                                }
                                // Commands after DATA, such as QUIT, are still added to the same
                                // mail.
                                writer.WriteLine("250 queued");
                            }
                            else if (verb == "QUIT")
                            {
                                writer.WriteLine("221 bye");
                                // After QUIT the connection is closed and the loop waits for the
                                // next client; clients are served one at a time.
                                break;
                            }
                            else
                            {
                                writer.WriteLine("250 OK");
                            }
                        }
                    }
                }
            }

            public void Dispose()
            {
                // Stopping the listener also ends Serve through the exception caught around
                // AcceptTcpClient.
                _listener.Stop();
            }
        }
    }
}
