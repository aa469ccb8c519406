// Stand-in for the mail server: a small SMTP server on 127.0.0.1:587 that takes what the site sends, over STARTTLS,
// and writes each message as one file into a folder. Arguments: certificate PEM file, its key file, the mail folder.
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;

var certificate = X509Certificate2.CreateFromPemFile(args[0], args[1]);
Directory.CreateDirectory(args[2]);
var listener = new TcpListener(IPAddress.Loopback, 587);
listener.Start();
while (true)
{
    var client = listener.AcceptTcpClient();
    _ = Task.Run(() =>
    {
        try { Serve(client.GetStream()); }
        catch (Exception e) { Console.Error.WriteLine(e.Message); }
        finally { client.Dispose(); }
    });
}

void Serve(Stream stream)
{
    var (reader, writer) = Open(stream);
    writer.WriteLine("220 localhost ready");
    string line;
    while ((line = reader.ReadLine()) != null)
    {
        // Any command other than EHLO, HELO, STARTTLS, DATA and QUIT, including AUTH, MAIL and
        // RCPT, gets 250 with nothing checked, so any login and any recipient is accepted, where a
        // real SMTP server checks them.
        var command = line.Split(' ')[0].ToUpperInvariant();
        if (command == "EHLO" || command == "HELO")
            writer.WriteLine(stream is SslStream ? "250 localhost" : "250-localhost\r\n250 STARTTLS");
        else if (command == "STARTTLS")
        {
            writer.WriteLine("220 go ahead");
            var ssl = new SslStream(stream, false, null, null, EncryptionPolicy.AllowNoEncryption);
            ssl.AuthenticateAsServer(certificate, false, SslProtocols.Tls | SslProtocols.Tls12, false);
            stream = ssl;
            (reader, writer) = Open(stream);
        }
        else if (command == "DATA")
        {
            writer.WriteLine("354 end with a line holding a dot");
            var message = new StringBuilder();
            while ((line = reader.ReadLine()) != ".")
                message.AppendLine(line.StartsWith("..") ? line.Substring(1) : line);
            File.WriteAllText(Path.Combine(args[2], Guid.NewGuid() + ".eml"), message.ToString());
            writer.WriteLine("250 stored");
        }
        else if (command == "QUIT")
        {
            writer.WriteLine("221 bye");
            return;
        }
        else
            writer.WriteLine("250 ok");
    }
}

static (StreamReader, StreamWriter) Open(Stream stream) =>
    (new StreamReader(stream), new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" });
