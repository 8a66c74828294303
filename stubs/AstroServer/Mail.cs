using System.Buffers;
using System.Security.Cryptography.X509Certificates;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.Protocol;
using SmtpServer.Storage;

namespace AstroServer
{
    /// <summary>The mail server the app sends through (port 587, STARTTLS): each message lands as an .eml file in a folder.</summary>
    public static class Mail
    {
        public static IDisposable Start(X509Certificate2 certificate, string folder)
        {
            Directory.CreateDirectory(folder);
            var options = new SmtpServerOptionsBuilder()
                .ServerName("smtp.gmail.com")
                .Endpoint(endpoint => endpoint.Port(587).Certificate(certificate).AllowUnsecureAuthentication(false))
                .Build();
            var services = new SmtpServer.ComponentModel.ServiceProvider();
            services.Add(new FolderStore(folder));
            services.Add(new AnyUser());
            var server = new SmtpServer.SmtpServer(options, services);
            var stop = new CancellationTokenSource();
            _ = server.StartAsync(stop.Token);
            return stop;
        }

        class FolderStore : MessageStore
        {
            readonly string folder;

            public FolderStore(string folder) => this.folder = folder;

            public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
            {
                var name = DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".eml";
                // Saved to the folder only, where Gmail would deliver it to its recipients.
                await File.WriteAllBytesAsync(Path.Combine(folder, name), buffer.ToArray(), cancellationToken);
                return SmtpResponse.Ok;
            }
        }

        /// <summary>The mail account's password isn't known here: any sender that signs in over TLS is let through.</summary>
        class AnyUser : UserAuthenticator
        {
            /// <summary>
            /// Any non-empty user passes with any password, unlike Gmail, which checks the
            /// credentials.
            /// </summary>
            public override Task<bool> AuthenticateAsync(ISessionContext context, string user, string password, CancellationToken cancellationToken)
                => Task.FromResult(!string.IsNullOrEmpty(user));
        }
    }
}
