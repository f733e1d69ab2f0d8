// Stand-in for the invite site's https: the client reaches Invite.ashx only as https://host/, so
// the stand-in answers TLS on the same port as its plain http, with a self-signed certificate
// for 127.0.0.1 that this user's root store trusts while the stand-in runs.
using System.IO.Pipelines;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Connections;

namespace CircleSupportServer
{
    public static class InviteSiteTls
    {
        public static X509Certificate2 CreateTrustedCertificate()
        {
            using (var rsa = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=CircleSupport stand-in " + Guid.NewGuid().ToString("N"), rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var names = new SubjectAlternativeNameBuilder();
                names.AddIpAddress(System.Net.IPAddress.Loopback);
                names.AddDnsName("localhost");
                request.CertificateExtensions.Add(names.Build());
                request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
                using (var created = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(30)))
                {
                    var cert = X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pfx), null);
                    using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
                    {
                        store.Open(OpenFlags.ReadWrite);
                        store.Add(X509CertificateLoader.LoadCertificate(cert.RawData));
                    }
                    return cert;
                }
            }
        }

        public static void Untrust(X509Certificate2 cert)
        {
            using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Remove(X509CertificateLoader.LoadCertificate(cert.RawData));
            }
        }

        /// <summary>
        /// Connection middleware: a connection that opens with a TLS handshake record is served
        /// over TLS with cert, any other as plain http.
        /// </summary>
        public static Func<ConnectionDelegate, ConnectionDelegate> OnSamePort(X509Certificate2 cert)
        {
            return next => async context =>
            {
                var input = context.Transport.Input;
                var read = await input.ReadAsync();
                bool tls = !read.Buffer.IsEmpty && read.Buffer.FirstSpan[0] == 0x16;
                input.AdvanceTo(read.Buffer.Start);
                if (!tls)
                {
                    await next(context);
                    return;
                }
                var plain = context.Transport;
                await using (var ssl = new SslStream(new DuplexStream(plain)))
                {
                    await ssl.AuthenticateAsServerAsync(new SslServerAuthenticationOptions { ServerCertificate = cert });
                    context.Transport = new Duplex { Input = PipeReader.Create(ssl), Output = PipeWriter.Create(ssl) };
                    try
                    {
                        await next(context);
                    }
                    finally
                    {
                        context.Transport = plain;
                    }
                }
            };
        }

        class Duplex : IDuplexPipe
        {
            public PipeReader Input { get; set; }
            public PipeWriter Output { get; set; }
        }

        /// <summary>
        /// The connection's pipes as one stream for SslStream.
        /// </summary>
        class DuplexStream : Stream
        {
            readonly Stream m_in, m_out;
            public DuplexStream(IDuplexPipe pipe) { m_in = pipe.Input.AsStream(true); m_out = pipe.Output.AsStream(true); }
            public override bool CanRead => true;
            public override bool CanWrite => true;
            public override bool CanSeek => false;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override int Read(byte[] buffer, int offset, int count) => m_in.Read(buffer, offset, count);
            public override ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken token = default) => m_in.ReadAsync(buffer, token);
            public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken token) => m_in.ReadAsync(buffer, offset, count, token);
            public override void Write(byte[] buffer, int offset, int count) => m_out.Write(buffer, offset, count);
            public override ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken token = default) => m_out.WriteAsync(buffer, token);
            public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken token) => m_out.WriteAsync(buffer, offset, count, token);
            public override void Flush() => m_out.Flush();
            public override Task FlushAsync(CancellationToken token) => m_out.FlushAsync(token);
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }
}
