/*
 * Sends a contact message as an HTML email over SMTP to one fixed inbox, using the caller's sender
 * address, subject and body. The result is only a boolean: true once the message is handed to the
 * server, and false if any exception is thrown along the way.
 */
using Microsoft.Rest;
using SELRIREN.Interface;
using Newtonsoft.Json;
using SELRIREN.Models;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Mail;
using System.Threading.Tasks;

namespace SELRIREN.Services
{
    public class ContactUsService : IServiceOperations<ApiService>, IContactUsService
    {
        private ApiService _apiService;

        public ApiService Client
        {
            get { return _apiService; }
        }

        public ContactUsService(ApiService apiService)
        {
            _apiService = apiService;
        }

        public async Task<bool> SendEmail(string from, string subject, string body)
        {
            try
            {
                // The mail server is the setting SELRIREN_SMTP ("host:port"), as the base URLs in
                // Constants are; by default the mailbox on this machine.
                var server = (Environment.GetEnvironmentVariable("SELRIREN_SMTP") ?? "127.0.0.1:2525").Split(':');
                using MailMessage email = new MailMessage();
                using SmtpClient smtp = new SmtpClient(server[0]);
                // An invalid sender address throws here, and the catch turns that into false.
                email.From = new MailAddress(from);
                email.To.Add("info@contact.example");
                email.Subject = subject;
                email.Body = body;
                email.IsBodyHtml = true;

                // server[1] exists only when the setting holds a colon, so a missing or
                // non-numeric port throws here and the method returns false.
                smtp.Port = int.Parse(server[1]);
                smtp.Credentials = new NetworkCredential("sender@mail.example", "<SMTP_PASSWORD>");
                smtp.EnableSsl = true;

                // Timeout is in milliseconds, so 600000 lets one send wait up to ten minutes.
                smtp.Timeout = 600000;
                smtp.Send(email);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
