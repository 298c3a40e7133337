/*
 * Sends one HTML message to every address in to, with at most one bcc and one cc, from the address
 * in the SendMailAddress app setting, through an SmtpClient built from its default configuration.
 * Returns false only when Send throws; a missing setting or an invalid address throws to the
 * caller before anything is sent.
 */
using System.Net.Mail;
using System.Configuration;

namespace Login
{
    public class EmailClass
    {
        public bool SendMail(string[] to, string bcc, string cc, string subject, string message)
        {
            bool resultFlag = true;
            MailMessage msgMail = new MailMessage();
            msgMail.From = new MailAddress(ConfigurationManager.AppSettings["SendMailAddress"].ToString());

            foreach (string strToAddress in to)
            {
                msgMail.To.Add(new MailAddress(strToAddress));
            }

            msgMail.Subject = subject;
            msgMail.Body = message;
            msgMail.IsBodyHtml = true;

            if (!string.IsNullOrEmpty(bcc))
            {
                msgMail.Bcc.Add(bcc);
            }

            if (!string.IsNullOrEmpty(cc))
            {
                msgMail.CC.Add(cc);
            }

            SmtpClient smtpClnt = new SmtpClient();

            try
            {
                smtpClnt.Send(msgMail);
            }
            catch
            {
                resultFlag = false;
            }
            smtpClnt.Dispose();
            msgMail.Dispose();
            return resultFlag;
        }
    }
}
