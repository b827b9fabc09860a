// The SMTP side of the stand-in: a mailbox on 127.0.0.1 that offers STARTTLS with a self-signed
// certificate made at start, takes AUTH PLAIN/LOGIN with any credentials (after STARTTLS), and keeps
// each message it receives as a .eml file.
using System.Buffers;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.Mail;
using SmtpServer.Protocol;
using SmtpServer.Storage;

namespace SELRIREN.Stubs.Server;

static class Mailbox
{
    /// <summary>
    /// Makes the mailbox's certificate (names localhost, smtp.mail.example, 127.0.0.1) and writes its
    /// public part to certFile (DER) and to the same name with .pem (PEM).
    /// </summary>
    public static X509Certificate2 MakeCertificate(string certFile)
    {
        using var rsa = RSA.Create(2048);
        var request = new CertificateRequest("CN=SELRIREN council mailbox stand-in", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("localhost");
        names.AddDnsName("smtp.mail.example");
        names.AddIpAddress(IPAddress.Loopback);
        request.CertificateExtensions.Add(names.Build());
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, true));
        request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, true));
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
        using var made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        // Through PKCS#12 so that the key is usable by SslStream on every platform.
        var cert = X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pkcs12), null);

        Directory.CreateDirectory(Path.GetDirectoryName(certFile)!);
        WriteAtomically(certFile, cert.Export(X509ContentType.Cert));
        WriteAtomically(Path.ChangeExtension(certFile, ".pem"), System.Text.Encoding.ASCII.GetBytes(cert.ExportCertificatePem() + "\n"));
        return cert;
    }

    public static global::SmtpServer.SmtpServer Create(int port, X509Certificate2 cert, string mailDir, ILogger log)
    {
        var options = new SmtpServerOptionsBuilder()
            .ServerName("smtp.mail.example")
            .Endpoint(e => e.Endpoint(new IPEndPoint(IPAddress.Loopback, port))
                            .Certificate(cert)
                            .AllowUnsecureAuthentication(false)
                            .AuthenticationRequired(false))
            .Build();
        var services = new SmtpServer.ComponentModel.ServiceProvider();
        services.Add(new Store(mailDir, log));
        services.Add(new DelegatingUserAuthenticator((user, password) =>
        {
            log.LogInformation("SMTP AUTH accepted for user {User}", user);
            return true;
        }));
        var server = new global::SmtpServer.SmtpServer(options, services);
        server.SessionFaulted += (_, e) => log.LogWarning("SMTP session failed: {Error}", e.Exception.Message);
        return server;
    }

    public static void WriteAtomically(string path, byte[] bytes)
    {
        var tmp = path + ".tmp";
        File.WriteAllBytes(tmp, bytes);
        File.Move(tmp, path, overwrite: true);
    }

    /// <summary>Keeps each message as &lt;time&gt;-&lt;id&gt;.eml, with the envelope on top as a delivering server writes it.</summary>
    sealed class Store(string dir, ILogger log) : MessageStore
    {
        public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction,
            ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
        {
            var envelope = $"Return-Path: <{transaction.From?.AsAddress()}>\r\n"
                + string.Concat(transaction.To.Select(to => $"X-Envelope-To: <{to.AsAddress()}>\r\n"));
            var bytes = System.Text.Encoding.ASCII.GetBytes(envelope).Concat(buffer.ToArray()).ToArray();
            var name = $"{DateTime.UtcNow:yyyyMMdd-HHmmss-fff}-{Guid.NewGuid().ToString("N")[..8]}.eml";
            Directory.CreateDirectory(dir);
            WriteAtomically(Path.Combine(dir, name), bytes);
            log.LogInformation("SMTP mail from {From} to {To} saved as {File}", transaction.From?.AsAddress(),
                string.Join(", ", transaction.To.Select(t => t.AsAddress())), name);
            return Task.FromResult(SmtpResponse.Ok);
        }
    }
}
