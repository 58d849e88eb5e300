using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Threading;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// アラーム検知通知メール用パラメタークラス
    /// </summary>
    public class AlarmSendMail
    {
        /// <summary>
        /// Feature ID
        /// </summary>
        private List<string> _guid = null;

        /// <summary>
        /// Feature ID
        /// </summary>
        public List<string> Guid
        {
            // All members start null; the caller must assign them before use. Inside this class
            // the name Guid means this property, not System.Guid.
            get { return _guid; }
            set { _guid = value; }
        }


        /// <summary>
        /// 送信先メールアドレス
        /// </summary>
        private List<string> _mailto = null;

        /// <summary>
        /// 送信先メールアドレス
        /// </summary>
        public List<string> Mailto
        {
            // Holds one address per entry; null until assigned.
            get { return _mailto; }
            set { _mailto = value; }
        }


        /// <summary>
        /// メール件名
        /// </summary>
        private string _subject = null;

        /// <summary>
        /// メール件名
        /// </summary>
        public string Subject
        {
            // Subject and body start null, not empty.
            get { return _subject; }
            set { _subject = value; }
        }


        /// <summary>
        /// メール本文
        /// </summary>
        private string _body = null;

        /// <summary>
        /// メール本文
        /// </summary>
        public string Body
        {
            get { return _body; }
            set { _body = value; }
        }
     }

    /// <summary>
    /// 自動送信するアラーム: what one alarm mail tells (plain values, so the mail thread needs no UI
    /// object). The images are JPEG data, null when not attached.
    /// </summary>
    public class AlarmMail
    {
        public string Guid { get; set; }
        public string Timestamp { get; set; }
        public string Place { get; set; }
        public string Name { get; set; }
        public string Remarks { get; set; }
        public byte[] MatchingFaceImage { get; set; }
        public byte[] RegisteredFaceImage { get; set; }
    }

    /// <summary>
    /// アラームメール自動送信: the mail settings (CommonUtil's mail members hand on to these) and
    /// the sending of queued alarms by SMTP, one mail per alarm.
    /// </summary>
    public static class AlarmMailSender
    {
        /// <summary>Mail送信のリスト (CommonUtil.AlarmMailList)</summary>
        public static readonly List<AlarmSendMail> MailList = new List<AlarmSendMail>();

        /// <summary>メールサーバー設定 (CommonUtil.MailSettingInfo)</summary>
        public static readonly MailSetting Setting = new MailSetting();

        /// <summary>Mail自動送信のOn/Off (CommonUtil.IsAutoSendMail)</summary>
        public static bool IsAutoSend { get; set; }

        /// <summary>
        /// Sends the alarms of the queue (AlarmMail items) as they come, until isEnd answers true.
        /// Whoever queues an alarm pulses alarmLock; the wait is bounded so that isEnd is asked
        /// again at least every second.
        /// </summary>
        public static void SendQueuedAlarms(Queue alarmQue, object alarmLock, Func<bool> isEnd)
        {
            while (!isEnd())
            {
                AlarmMail alarm = null;
                lock (alarmLock)
                {
                    if (alarmQue.Count == 0)
                    {
                        Monitor.Wait(alarmLock, 1000);
                    }
                    if (alarmQue.Count > 0)
                    {
                        alarm = (AlarmMail)alarmQue.Dequeue();
                    }
                }
                if (alarm != null)
                {
                    Send(alarm);
                }
            }
        }

        /// <summary>
        /// Sends one alarm mail to the recipients of the first mail setting whose Guid list holds
        /// the alarm's camera (as the mail icon of an alarm row does), by SMTP as Setting says:
        /// STARTTLS, authentication, and the face images attached when WithImage is set.
        /// Nothing is sent while automatic sending is off or when no setting names the camera.
        /// </summary>
        /// <returns>true when a mail was sent</returns>
        public static bool Send(AlarmMail alarm)
        {
            if (!IsAutoSend)
            {
                return false;
            }
            AlarmSendMail target = MailList.Find(m => m.Guid != null && m.Guid.Contains(alarm.Guid));
            if (target == null || target.Mailto == null || target.Mailto.Count == 0)
            {
                return false;
            }
            try
            {
                using (MailMessage message = new MailMessage())
                using (SmtpClient client = new SmtpClient(Setting.Addr, Setting.Port))
                {
                    message.From = new MailAddress(Setting.FromAddr, Setting.FromUser, Encoding.UTF8);
                    foreach (string to in target.Mailto)
                    {
                        message.To.Add(to);
                    }
                    message.Subject = target.Subject;
                    message.SubjectEncoding = Encoding.UTF8;
                    message.Body = CreateBody(alarm, target.Body);
                    message.BodyEncoding = Encoding.UTF8;
                    if (Setting.WithImage)
                    {
                        Attach(message, alarm.MatchingFaceImage, Properties.Resources.STR_MAIL_MATTINGFACE);
                        Attach(message, alarm.RegisteredFaceImage, Properties.Resources.STR_MAIL_REGISTERFACEFILE);
                    }

                    client.DeliveryMethod = SmtpDeliveryMethod.Network;
                    client.EnableSsl = Setting.StartTls;
                    if (Setting.SmtpAuth)
                    {
                        client.Credentials = new NetworkCredential(Setting.AuthUser, Setting.AuthPass);
                    }
                    client.Send(message);
                }
                return true;
            }
            catch (Exception ex)
            {
                // A failed mail is only traced; the thread goes on with the next alarm.
                Trace.WriteLine("AlarmMailSender.Send(): " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 本文: the same lines as the mail icon's mail (date, camera, registered face's name and
        /// remarks), then the setting's body.
        /// </summary>
        private static string CreateBody(AlarmMail alarm, string body)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Properties.Resources.STR_MAIL_DATE).Append(Properties.Resources.STR_MAIL_DELIMITER1).Append(alarm.Timestamp).Append("\r\n");
            sb.Append(Properties.Resources.STR_MAIL_CAMERA).Append(Properties.Resources.STR_MAIL_DELIMITER2).Append(alarm.Place).Append("\r\n");
            sb.Append("\r\n");
            sb.Append(Properties.Resources.STR_MAIL_REGISTEREDFACE).Append("\r\n");
            sb.Append(Properties.Resources.STR_MAIL_NAME).Append(Properties.Resources.STR_MAIL_DELIMITER2).Append(alarm.Name).Append("\r\n");
            sb.Append(Properties.Resources.STR_MAIL_REMARKS).Append(Properties.Resources.STR_MAIL_DELIMITER2).Append(alarm.Remarks).Append("\r\n");
            sb.Append("\r\n");
            sb.Append(body).Append("\r\n");
            return sb.ToString();
        }

        private static void Attach(MailMessage message, byte[] image, string name)
        {
            if (image != null && image.Length != 0)
            {
                message.Attachments.Add(new Attachment(new MemoryStream(image), name + ".jpg", "image/jpeg"));
            }
        }
    }
}
