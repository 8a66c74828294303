/*
 * Generates a random numeric one-time code and emails it to a given address over SMTP, reporting
 * success as a boolean. forgetPassword first fills the static otp field through generateOtp,
 * builds the message text from it, then calls sendMail. Because otp is static, every instance
 * shares the most recently generated code.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace birthData
{
    class clsSMTP
    {
        public static int otp;

        public async Task<bool> forgetPassword(string email)
        {

            generateOtp();
            string sub = "One Time Password (OTP) to change Password of your  Kundli Chakra Account";
            string txt = "OTP Requested"+"\n\n"+ " Hi " + "\n\n"+ " Your One Time Password for reseting your password is " + otp.ToString()+ "\n\n"+ " Thank you " + "\n"+ " Kundli Chakra";
            return await sendMail(sub, email, txt);
        }
        private void generateOtp()
        {
            int min = 0000;
            int max = 9999;
            using (var rng = RandomNumberGenerator.Create())
            {
                byte[] bytes = new byte[4];
                rng.GetBytes(bytes);
                // Takes a random 32-bit value modulo 9999, so the code lies in 0 to 9998; e.g.
                // 20000 gives 2.
                otp = min + (int)(BitConverter.ToUInt32(bytes, 0) % (uint)(max - min));
            }
        }
        private async Task<bool> sendMail(string subject, string email, string text)
        {
            try
            {
                var message = new MailMessage()
                {
                    From = new MailAddress("otp-sender@mail.example"),

                    Subject = subject,
                    Body = text
                };
                message.To.Add(email);
                var smtp = new SmtpClient()
                {
                    Host = "smtp.gmail.com",
                    Port = 587,
                    UseDefaultCredentials = false,
                    EnableSsl = true,
                    Credentials = new NetworkCredential("otp-sender@mail.example", "SMTP_PASSWORD_PLACEHOLDER")
                };
                // Runs the blocking Send on a background thread so the caller can await it.
                await Task.Run(() =>
                    {
                        smtp.Send(message);
                    });
                // Reached only if Send did not throw, so a failed send keeps the earlier stored
                // time and code.
                Preferences.Set("OtpTime", DateTime.Now.ToString());

                Preferences.Set("otp", otp.ToString());

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}
