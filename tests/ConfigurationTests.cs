/*
 * Tests cover the configuration tool against an Engine kept in a data file and against
 * LocalResponder, a local HTTP server that answers by request path and records each request. The
 * first test commits a FaceMatchingConfigV4Xml as the role's SpecificConfiguration inside a
 * transaction on a temp copy of the stub entities. It then reads the configuration back through
 * fresh Engines over that file, both as XML and through XmlConfig and CommonUtil. The server-check
 * tests let the responder answer CommonUtil's calls and check the versions and flags these calls
 * give. The category tests reach the private RegistCategoryToFaceServer by reflection, after
 * setting JsonUtil's private static check_key, which is reset afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using CALRIVEX.control.GUI.FMPanel.FaceMatching;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Queries;
using Codeplex.Data;
using Xunit;

namespace CALRIVEX.control.GUI.FMPanel.Tests
{
    /// <summary>
    /// The configuration tool's work: the role's face servers and categories, the server check of the
    /// server window and the category synchronisation with the face servers.
    /// </summary>
    public class ConfigurationTests
    {
        [Fact]
        public void V4ConfigurationCommittedToTheRoleIsReadBackAndReachesTheClientsServersAndCategories()
        {
            // Working on a temp copy keeps the entities.xml under stubs untouched by the commit.
            string dataFile = Path.GetTempFileName();
            try
            {
                // Overwrite is needed because GetTempFileName has already created the empty file.
                File.Copy(FindEntitiesXml(), dataFile, true);
                var config = new FaceMatchingConfigV4Xml();
                // The key library gives no key here, so a stored key cannot be decrypted and is read
                // as it stands.
                string storedKey = "gate-key";
                config.FaceMatchingConfigXmls.Add(new FaceMatchingConfigDetailV4 { ServerID = "1", ServerIPAddress = "127.0.0.1", ServerPort = "8080", ServerName = "Gate", ServerModel = "ASF950", ServerVersion = "2.01", OperationMode = "1", ServerEncryptionKey = storedKey });
                // Model, version, mode and key are left unset on the second server, and
                // KnowWhoServerName is set on it alone.
                config.FaceMatchingConfigXmls.Add(new FaceMatchingConfigDetailV4 { ServerID = "2", ServerIPAddress = "127.0.0.1", ServerPort = "8081", ServerName = "Hall", KnowWhoServerName = "people" });
                // No colour: Mono's WindowsBase cannot freeze the brush that a category's colour becomes.
                config.FaceCategoryXmls.Add(new FaceCategoryDetail { CateID = "1", CateName = "VIP" });
                config.FaceCategoryXmls.Add(new FaceCategoryDetail { CateID = "2", CateName = "Staff" });

                // As the server and category windows save: the whole configuration in one transaction.
                var engine = new Engine(dataFile);
                // The whole configuration is serialised into one XML string, as the windows store
                // it.
                var writer = new StringWriter();
                new XmlSerializer(typeof(FaceMatchingConfigV4Xml)).Serialize(writer, config);
                // The value is set between CreateTransaction and CommitTransaction; the later
                // reads use new Engines over the file, so the commit must have written it there.
                engine.TransactionManager.CreateTransaction();
                FindRole(engine).SpecificConfiguration = writer.ToString();
                engine.TransactionManager.CommitTransaction();

                // As the Face Matching page and the configuration page read it.
                var read = (FaceMatchingConfigV4Xml)new XmlSerializer(typeof(FaceMatchingConfigV4Xml))
                    .Deserialize(new StringReader(FindRole(new Engine(dataFile)).SpecificConfiguration));

                // string.Join writes null members as empty text, so the second server shows four
                // empty slots before "people" and the first ends in an empty KnowWho slot.
                Assert.Equal(new[] { "1:127.0.0.1:8080:Gate:ASF950:2.01:1:" + storedKey + ":", "2:127.0.0.1:8081:Hall:::::people" },
                    read.FaceMatchingConfigXmls.Select(s => string.Join(":", s.ServerID, s.ServerIPAddress, s.ServerPort, s.ServerName,
                        s.ServerModel, s.ServerVersion, s.OperationMode, s.ServerEncryptionKey, s.KnowWhoServerName)));
                // CateColor was never set, so each entry ends with an empty slot.
                Assert.Equal(new[] { "1:VIP:", "2:Staff:" },
                    read.FaceCategoryXmls.Select(c => c.CateID + ":" + c.CateName + ":" + c.CateColor));

                // As ClientModule.Load hands them to the pages.
                XmlConfig.LoadRoleConfiguration(new Engine(dataFile));
                // The last field is FMNodeList.Count, 0 for both servers; the second server's key
                // slot is empty because it stored no key.
                Assert.Equal(new[] { "1:Gate:127.0.0.1:8080:gate-key:0", "2:Hall:127.0.0.1:8081::0" },
                    XmlConfig.GetAllServer().Select(s => string.Join(":", s.ServerId, s.Name, s.IpAddr, s.Port, s.EncryptionKey, s.FMNodeList.Count)));
                Assert.Equal(new[] { "1:VIP", "2:Staff" }, CommonUtil.CategoryList.Select(c => c.Key + ":" + c.Value));
            }
            finally
            {
                // The temp file is removed even when an assertion fails.
                File.Delete(dataFile);
            }
        }

        [Fact]
        public void ServerCheckOfARunningServerGivesItsVersionModeAndVerifiesTheEncryptionKey()
        {
            // EncryptHashType is static; MD5 here matches DecryptWithServerKey, which derives the
            // AES key from an MD5 digest.
            CommonUtil.EncryptHashType = CommonUtil.EHASHTYPE.E_MD5;
            // Paths without a case fall through to an Ng answer with code "0404".
            using (var server = new LocalResponder(r =>
            {
                switch (r.Path)
                {
                    case "/fm/get_server_info":
                        // This endpoint gives its version only in the X-FaceIF-Version header,
                        // with an empty JSON body.
                        return LocalResponder.Ok("{}", "X-FaceIF-Version", "K-1.4.57(fm_06-02_1740)");
                    case "/fm/get_server_info_5_0":
                        return LocalResponder.Ok("{\"svr_version\":\"FaceServer V2.01\",\"encrypt_value\":1}");
                    case "/fm/get_system_info":
                        return LocalResponder.Ok("{\"system_info\":[{\"key\":\"unregist.detection\",\"val\":\"true\"}]}");
                    case "/fm/check_encrypt_value_5_0":
                        // The check endpoint decrypts the posted encrypt_data with "abcDEF12" and
                        // answers result 0 only when it yields the fixed phrase; with another key
                        // decryption fails and gives null, or gives other text, so result 1.
                        string plain = DecryptWithServerKey((string)DynamicJson.Parse(r.Body).encrypt_data, "abcDEF12");
                        return LocalResponder.Ok(plain == "Lorvolin Facial Features Search System" ? "{\"result\":0}" : "{\"result\":1}");
                }
                return LocalResponder.Ng("0404");
            }))
            {
                // The expected 602 matches the "fm_06-02" part of the version header.
                Assert.Equal(602, CommonUtil.CheckServerAuthAndGetVer("127.0.0.1", server.PortText));
                // The first recorded request is the server-info call, whose body must carry
                // node_type "0".
                Assert.Equal("0", (string)DynamicJson.Parse(server.Received.Take().Body).node_type);
                // The version is expected as the text after "V" in "FaceServer V2.01".
                Assert.Equal("2.01", CommonUtil.GetASFServerVersion("127.0.0.1", server.PortText));
                // The system_info entry unregist.detection with val "true" gives true.
                Assert.True(CommonUtil.GetServerUnRegistered("127.0.0.1", server.PortText));
                Assert.True(CommonUtil.GetServerEncryptionValue("127.0.0.1", server.PortText));
                // The right key verifies and a key one character off does not, because only the
                // right key decrypts to the phrase.
                Assert.True(CommonUtil.CheckEncryptionKey("127.0.0.1", server.PortText, "abcDEF12"));
                Assert.False(CommonUtil.CheckEncryptionKey("127.0.0.1", server.PortText, "abcDEF13"));
            }
        }

        [Fact]
        public void ServerCheckReadsTheVersionAfterAProductNameWithAFullWidthSpaceAndAnEncryptionFlagSentAsText()
        {
            using (var server = new LocalResponder(r => LocalResponder.Ok(
                "{\"svr_version\":\"CALRIVEX オートメーション５　フェースマッチング Ver5.00\",\"encrypt_value\":\"1\"}")))
            {
                // "5.00" is expected from after "Ver" even though the product name before it holds
                // full-width characters and a full-width space.
                Assert.Equal("5.00", CommonUtil.GetASFServerVersion("127.0.0.1", server.PortText));
                // encrypt_value sent as the string "1" must read as true, as the number 1 does.
                Assert.True(CommonUtil.GetServerEncryptionValue("127.0.0.1", server.PortText));
            }
        }

        [Fact]
        public void ServerCheckTellsANotRunningServerByItsErrorCode0601()
        {
            using (var server = new LocalResponder(r => LocalResponder.Ng("0601")))
            {
                // Error code "0601" is expected to give -1.
                Assert.Equal(-1, CommonUtil.CheckServerAuthAndGetVer("127.0.0.1", server.PortText));
            }
        }

        [Fact]
        public void CategorySyncRegistersTheCategoriesAndDeletesTheUnusedIds()
        {
            // The list is keyed by category id. "-16776961" is a signed 32-bit ARGB value:
            // 0xFF0000FF read as an int, so it is sent as "FF0000FF".
            var categories = new SortedList<int, FaceCategoryDetail>
            {
                { 1, new FaceCategoryDetail { CateID = "1", CateName = "VIP", CateColor = "-16776961" } },
                { 2, new FaceCategoryDetail { CateID = "2", CateName = "Staff" } },
            };
            // Every path gets the same "{}" with version fm_06-02, so the sync goes on to
            // register.
            using (var server = new LocalResponder(r => LocalResponder.Ok("{}", "X-FaceIF-Version", "fm_06-02")))
            {
                Assert.True(RegistCategory(server, categories, 3));

                // The system-info request comes first, then the registration.
                Assert.Equal("/fm/get_system_info", server.Received.Take().Path);
                var request = server.Received.Take();
                Assert.Equal("/fm/register_category_info", request.Path);
                dynamic body = DynamicJson.Parse(request.Body);
                // category_count carries the max argument, 3, not the number of categories given.
                Assert.Equal(3, (int)body.category_count);
                // This is the key planted by reflection in RegistCategory.
                Assert.Equal("test-check-key", (string)body.check_key);
                // Entries without category_name are printed as type and id only.
                var entries = ((dynamic[])body.sect_regist).Select(e => (string)e.requestType + ":" + (string)e.category_id
                    + (e.IsDefined("category_name") ? ":" + (string)e.category_name + ":" + (string)e.category_color : ""));
                // Categories 1 and 2 are registered with type 0, and category 2 with no colour is
                // sent as "00000000"; id 3, up to max but unused, is sent with type 3 and no name.
                Assert.Equal(new[] { "0:1:VIP:FF0000FF", "0:2:Staff:00000000", "3:3" }, entries);
            }
        }

        [Fact]
        public void CategorySyncSendsNothingToAServerBefore6_02()
        {
            using (var server = new LocalResponder(r => LocalResponder.Ok("{}", "X-FaceIF-Version", "fm_06-01")))
            {
                // fm_06-01 comes before 6.02, so after the system-info request nothing more is
                // sent, yet the call still gives true.
                Assert.True(RegistCategory(server, new SortedList<int, FaceCategoryDetail>(), 3));

                Assert.Equal("/fm/get_system_info", server.Received.Take().Path);
                Assert.Empty(server.Received);
            }
        }

        /// <summary>
        /// One server's part of CommonUtil.ExecSyncCategory (whose wait cursor and dialog are WPF).
        /// The key library holds no key here, so the check key is set for the test's own server.
        /// </summary>
        private static bool RegistCategory(LocalResponder server, SortedList<int, FaceCategoryDetail> categories, int max)
        {
            // check_key is a private static field of JsonUtil, reachable only by reflection.
            FieldInfo checkKey = typeof(JsonUtil).GetField("check_key", BindingFlags.NonPublic | BindingFlags.Static);
            checkKey.SetValue(null, "test-check-key");
            try
            {
                var svr = new FaceMatchingConfigDetailV4 { ServerID = "1", ServerIPAddress = "127.0.0.1", ServerPort = server.PortText };
                // RegistCategoryToFaceServer is private; Invoke passes the server, the categories
                // and max in its parameter order.
                return (bool)typeof(CommonUtil).GetMethod("RegistCategoryToFaceServer", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { svr, categories, max });
            }
            finally
            {
                // Setting it back to null keeps the planted key out of other tests.
                checkKey.SetValue(null, null);
            }
        }

        private static Role FindRole(Engine engine)
        {
            // A configuration query for roles; each row's first column is an entity Guid.
            var query = (EntityConfigurationQuery)engine.ReportManager.CreateReportQuery(ReportType.Configuration);
            query.EntityTypes.Add(EntityType.Role);
            // Single throws unless exactly one role has the face-matching plug-in's subtype.
            return query.Query().Data.Rows.Cast<DataRow>().Select(r => engine.GetEntity((Guid)r[0]) as Role)
                .Single(role => role != null && role.SubType == FaceMatchingPluginDescriptor.PluginIdentifier);
        }

        private static string FindEntitiesXml()
        {
            // Walks up from the test binary's folder until stubs/GenetecSdk/entities.xml is found,
            // so the test runs from any output depth.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "stubs", "GenetecSdk", "entities.xml");
                if (File.Exists(path))
                {
                    return path;
                }
            }
            throw new FileNotFoundException("stubs/GenetecSdk/entities.xml");
        }

        /// <summary>The face server's side of the encryption check: AES-256-CBC, IV first, key from the MD5 of the configured key.</summary>
        private static string DecryptWithServerKey(string base64, string encryptionKey)
        {
            string hex;
            using (var md5 = MD5.Create())
            {
                // The MD5 digest becomes 32 lowercase hex characters; their 32 UTF-8 bytes serve
                // as the AES-256 key.
                hex = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(encryptionKey)).Select(b => b.ToString("x2")));
            }
            byte[] data = Convert.FromBase64String(base64);
            using (var aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(hex);
                // The first 16 bytes of the decoded data are the IV; the ciphertext follows.
                aes.IV = data.Take(16).ToArray();
                try
                {
                    using (var decryptor = aes.CreateDecryptor())
                    {
                        // Decryption starts at offset 16; a padding failure from a wrong key is
                        // caught below and gives null.
                        return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
                    }
                }
                catch (CryptographicException)
                {
                    return null;
                }
            }
        }
    }
}
