// Stand-in for the app's backend, which can't be had: one process that answers every host the app names
// (the stand-ins script maps them all to 127.0.0.1) over HTTP on port 80, HTTPS on 443 (certificate from
// STANDIN_CERT) and SMTP with STARTTLS on 587. Only the routes the app calls are here; each reply is computed
// from the request, in the shape its caller parses. Data (users, birth records, mail) lives under
// STANDIN_DATA. Astrology is a plain stand-in (approximate positions, the usual tables), not an ephemeris.
using System.Net;
using System.Security.Cryptography.X509Certificates;
using AstroServer;

var data = Environment.GetEnvironmentVariable("STANDIN_DATA");
if (string.IsNullOrEmpty(data))
    data = Path.Combine(Path.GetTempPath(), "astroserver");
Directory.CreateDirectory(data);
var certificate = X509CertificateLoader.LoadPkcs12FromFile(Environment.GetEnvironmentVariable("STANDIN_CERT"), "");

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(kestrel =>
{
    kestrel.Listen(IPAddress.Loopback, 80);
    kestrel.Listen(IPAddress.Loopback, 443, listen => listen.UseHttps(certificate));
});
var store = new Store(data);
builder.Services.AddSingleton(store);

var app = builder.Build();
Account.Map(app, store);
Records.Map(app, store);
Atlas.Map(app);
Chart.Map(app);
Vedic.Map(app);
Numerology.Map(app);
LalKitab.Map(app);
Muhurta.Map(app);
Match.Map(app);

using var smtp = Mail.Start(certificate, Path.Combine(data, "mail"));
Console.WriteLine("astroserver: listening on 127.0.0.1:80, 443 and 587; data in " + data);
app.Run();
