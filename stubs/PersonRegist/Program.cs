// Stands in for the maker's person registration program PersonRegist.exe, which is not here. The
// plug-in starts it from beside its own assembly (UCRegistFaceImage.ShowDialog/Show) and, when it
// waits, reads the exit code and the result file. The real program is a window in which the user
// checks the face and types the person's details; this one has no window: it registers the face it
// is given, as a person without name, to every server it is given (REGISTER_IMG2, as the plug-in's
// own registration builds it), and hands back the person's id. Adding a face to a registered person
// (-t without -i) is chosen by the user in the real program's window: without one, this registers
// nothing, as when the user registers nothing.
//
// Arguments (as UCRegistFaceImage builds them):
//   -a ip,ip,...  -p port,port,...  -k key,key,...   the face servers; each key is AES-encrypted
//                                                    with the key library's key
//   -n {server,node}   the server whose key decrypts an image fetched from that node
//   -d 22 settings in the order of UCRegistFaceImage.setRegistProcessDetailOption; used here:
//      [2] FaceExcessRegion (% added round the face box), [7] JpegQuality,
//      [9] AlarmSensitivity (%), [14] VaridityPeriodHours (0: no expiry)
//   -u uri | -f name   the face image (a -f name is looked up in the temp folder)
//   -r x,y,w,h         face box in the image (w or h 0: the whole image)
//   -e rx,ry,lx,ly,mx,my   right eye, left eye, upper lip in the image; an empty value is unknown
//   -t                 choose the registered person to add the face to (see above)
//   -o file            result file, written in the current folder: one line, the person's id
//   -m, -i, -v, -h, -x     date format, person, display mode, operation log, user: taken, not used
// Exit code: 1 when at least one server registered the face, else 0.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using Newtonsoft.Json.Linq;

namespace PersonRegist
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                Dictionary<string, string> opt = ParseArgs(args);
                string[] ips = Split(opt, "a");
                string[] ports = Split(opt, "p");
                string[] keys = Split(opt, "k");
                string[] settings = Split(opt, "d");
                if (opt.ContainsKey("t") && !opt.ContainsKey("i"))
                {
                    Console.Error.WriteLine("PersonRegist: no registered person chosen (-t)");
                    return 0;
                }
                if (ips.Length == 0)
                {
                    Console.Error.WriteLine("PersonRegist: no face server (-a)");
                    return 0;
                }

                string akId = string.Empty;
                A9EKM_SME_XT02.AE9K.selpc(1, ref akId);
                JsonUtil json = new JsonUtil();
                string[] encKeys = ips.Select((ip, i) =>
                    i < keys.Length ? json.createEncryptKey(CryptgraphyAES.Decrypt(keys[i], akId)) : null).ToArray();

                byte[] image = ReadImage(opt, ips, encKeys);
                if (image == null)
                {
                    Console.Error.WriteLine("PersonRegist: no face image (-u or -f)");
                    return 0;
                }
                int?[] points = Points(opt);
                string faceJpeg = CutFace(image, Ints(opt, "r"), Setting(settings, 2), Setting(settings, 7), points);

                JObject person = NewPerson(settings);
                JArray faces = (JArray)person["sect_face"];
                faces.Add(Face(points, faceJpeg));

                JObject request = new JObject();
                request["check_key"] = JsonUtil.GetCheckKey();
                request["data_count"] = faces.Count.ToString();
                request["rt_final_matching_info_id"] = 0;
                request["sect_regist"] = new JArray(person);

                string registered = null;
                for (int i = 0; i < ips.Length; i++)
                {
                    InterfaceHeader header = new InterfaceHeader();
                    string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_REGISTER_IMG2, ips[i], Port(ports, i));
                    string answer = json.PostJson(url, request.ToString(Newtonsoft.Json.Formatting.None), header, false);
                    bool ok = header.XStatus != null && header.XStatus[0] != FaceMatchingConst.RES_NG;
                    Console.WriteLine("PersonRegist: " + ips[i] + (ok ? " registered" : " refused"));
                    if (ok && registered == null)
                    {
                        // The server's id of the person, else the id the request gave it.
                        JToken id = string.IsNullOrEmpty(answer) ? null : JObject.Parse(answer).SelectToken("sect_result[0].rt_alarm_matching_info_id");
                        registered = id != null ? (string)id : (string)person["rt_alarm_matching_info_id"];
                    }
                }
                if (registered == null)
                {
                    return 0;
                }
                if (opt.ContainsKey("o"))
                {
                    File.WriteAllText(opt["o"], registered + Environment.NewLine);
                }
                return 1;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("PersonRegist: " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// "-x value" pairs; an option followed by another option (or by nothing) has "" as value.
        /// </summary>
        private static Dictionary<string, string> ParseArgs(string[] args)
        {
            Dictionary<string, string> opt = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (!IsOption(args[i]))
                {
                    continue;
                }
                bool hasValue = i + 1 < args.Length && !IsOption(args[i + 1]);
                opt[args[i].Substring(1)] = hasValue ? args[++i] : string.Empty;
            }
            return opt;
        }

        private static bool IsOption(string arg)
        {
            return arg.Length == 2 && arg[0] == '-' && char.IsLetter(arg[1]);
        }

        private static string[] Split(Dictionary<string, string> opt, string name)
        {
            string value;
            return opt.TryGetValue(name, out value) && value.Length > 0 ? value.Split(',') : new string[0];
        }

        private static int[] Ints(Dictionary<string, string> opt, string name)
        {
            return Split(opt, name).Select(v => int.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// The -e values; an empty one (the lips, where the face search gives none) stays unset.
        /// </summary>
        private static int?[] Points(Dictionary<string, string> opt)
        {
            return Split(opt, "e").Select(v => v.Length == 0 ? (int?)null : int.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        }

        private static int Setting(string[] settings, int index)
        {
            double value;
            return index < settings.Length && double.TryParse(settings[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? (int)value : 0;
        }

        private static string Port(string[] ports, int index)
        {
            return index < ports.Length ? ports[index] : FaceMatchingConst.INITIAL_PORT;
        }

        /// <summary>
        /// The image of -u (decrypted with the key of the server it comes from, or whose node it
        /// comes from by -n) or of -f; null when neither is given.
        /// </summary>
        private static byte[] ReadImage(Dictionary<string, string> opt, string[] ips, string[] encKeys)
        {
            if (opt.ContainsKey("u"))
            {
                byte[] bytes;
                using (WebClient client = new WebClient())
                {
                    bytes = client.DownloadData(opt["u"]);
                }
                string host = new Uri(opt["u"]).Host;
                int server = Array.IndexOf(ips, host);
                string[] node = opt.ContainsKey("n") ? opt["n"].Trim('{', '}').Split(',') : new string[0];
                if (node.Length == 2 && node[1] == host)
                {
                    server = Array.IndexOf(ips, node[0]);
                }
                return server >= 0 && encKeys[server] != null ? CryptgraphyAES.Decrypt(bytes, encKeys[server]) : bytes;
            }
            if (opt.ContainsKey("f"))
            {
                return File.ReadAllBytes(Path.Combine(Path.GetTempPath(), opt["f"]));
            }
            return null;
        }

        /// <summary>
        /// The face box widened by excess % on each side (kept inside the image) as JPEG Base64;
        /// the points are moved into the cut.
        /// </summary>
        private static string CutFace(byte[] image, int[] box, int excess, int quality, int?[] points)
        {
            using (MemoryStream input = new MemoryStream(image))
            using (Bitmap src = new Bitmap(input))
            {
                Rectangle area = new Rectangle(0, 0, src.Width, src.Height);
                if (box.Length == 4 && box[2] > 0 && box[3] > 0)
                {
                    int mx = box[2] * excess / 100;
                    int my = box[3] * excess / 100;
                    Rectangle cut = Rectangle.Intersect(area, new Rectangle(box[0] - mx, box[1] - my, box[2] + mx * 2, box[3] + my * 2));
                    if (cut.Width > 0 && cut.Height > 0)
                    {
                        area = cut;
                    }
                }
                for (int i = 0; i + 1 < points.Length; i += 2)
                {
                    points[i] -= area.X;
                    points[i + 1] -= area.Y;
                }
                using (Bitmap face = src.Clone(area, PixelFormat.Format24bppRgb))
                using (MemoryStream output = new MemoryStream())
                {
                    ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                    EncoderParameters ep = new EncoderParameters(1);
                    ep.Param[0] = new EncoderParameter(Encoder.Quality, (long)(quality > 0 ? quality : 90));
                    face.Save(output, jpeg, ep);
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        /// <summary>
        /// A new person without name, faces still to come. Its id is made as the plug-in makes one:
        /// the MAC address and the local time to the millisecond.
        /// </summary>
        private static JObject NewPerson(string[] settings)
        {
            string id = GetMacAddress() + ":" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            int hours = Setting(settings, 14);
            JObject person = new JObject();
            person["rt_alarm_matching_info_id"] = id;
            person["matching_list_id"] = id;
            person["last_name"] = "";
            person["first_name"] = "";
            person["age"] = "";
            person["sex"] = FaceMatchingConst.UNKNOWN;
            person["remarks"] = "";
            person["category"] = "0";
            person["display_status"] = "1";
            person["registration_status"] = "0";
            person["matching_status"] = "0";
            // AlarmSensitivity comes as a percentage; the server takes thousandths.
            person["sensitivity"] = (Setting(settings, 9) * 10).ToString();
            person["expire_date"] = hours > 0 ? DateTime.Now.AddHours(hours).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm") : null;
            person["delete_type_flg"] = "3";
            person["sect_face"] = new JArray();
            return person;
        }

        /// <summary>
        /// The new person's face of sect_face, as JsonUtil.CreateJsonForRegistImg2 writes it (eyes as
        /// text, empty when unknown).
        /// </summary>
        private static JObject Face(int?[] points, string jpegBase64)
        {
            JObject face = new JObject();
            face["img_id"] = "0";
            face["rt_alarm_matching_info_id"] = null;
            string[] names = { "right_x", "right_y", "left_x", "left_y" };
            for (int i = 0; i < names.Length; i++)
            {
                face[names[i]] = points.Length >= 4 ? points[i].ToString() : "";
            }
            face["registered_img_binary"] = jpegBase64;
            return face;
        }

        private static string GetMacAddress()
        {
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.NetworkInterfaceType != NetworkInterfaceType.Loopback && ni.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                {
                    return ni.GetPhysicalAddress().ToString();
                }
            }
            return "000000000000";
        }
    }
}
