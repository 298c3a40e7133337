// Stand-in for the site's SMTP server: an SMTP listener on loopback that writes each mail it
// receives as an .eml file to the pickup folder instead of delivering it. Mono's SmtpClient does not
// take deliveryMethod="SpecifiedPickupDirectory" from the configuration, so the site sends here.
// Usage: Smtp.exe <port> <pickup folder>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SmtpStandIn
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string folder = args[1];
            Directory.CreateDirectory(folder);
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client, folder)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(TcpClient client, string folder)
        {
            using (client)
            using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
            using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                writer.WriteLine("220 localhost SMTP stand-in");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string command = line.Length < 4 ? line.ToUpperInvariant() : line.Substring(0, 4).ToUpperInvariant();
                    switch (command)
                    {
                        // Envelope commands get 250 with no check of any address, and the MAIL and
                        // RCPT addresses are dropped, so the .eml holds only the message text;
                        // EHLO lists no extensions.
                        case "EHLO":
                        case "HELO":
                        case "MAIL":
                        case "RCPT":
                        case "RSET":
                        case "NOOP":
                            writer.WriteLine("250 OK");
                            break;
                        // DATA is taken even with no RCPT before it, where an SMTP server answers
                        // 503.
                        case "DATA":
                            writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                            var mail = new StringBuilder();
                            while ((line = reader.ReadLine()) != null && line != ".")
                                mail.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                            string name = Path.Combine(folder, Guid.NewGuid() + ".eml");
                            File.WriteAllText(name + ".tmp", mail.ToString());
                            File.Move(name + ".tmp", name);
                            writer.WriteLine("250 OK");
                            break;
                        case "QUIT":
                            writer.WriteLine("221 Bye");
                            return;
                        default:
                            writer.WriteLine("502 Command not implemented");
                            break;
                    }
                }
            }
        }
    }
}
