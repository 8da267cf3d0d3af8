// Stand-in for the remote hosts the program calls, which cannot be had here:
//   login.example    /app/login.php     sign-in, a POST of id and password over HTTPS only,
//                                       answered from stubs/users.txt
//   postcode.example /app/post.asp      동 search, EUC-KR in and out, from stubs/addresses.txt
//   zipcode.example  /func/zipcode.php  the same search, UTF-8 in and out
// The program's URLs stay as they are: stubs/run sets http_proxy to this server, so Mono's
// WebRequest sends each plain request here with the whole URL as its target, and asks with
// CONNECT for a tunnel to each HTTPS host. This server then takes that TLS itself, with the
// certificate for login.example that stubs/run makes and puts in the trust store it gives Mono.
// Usage: mono StandIn.exe PORT DATA_DIR CERTIFICATE_PFX
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;

namespace StandIn
{
    internal static class Program
    {
        private static string[][] users;
        private static string[][] addresses;
        private static X509Certificate2 certificate;

        private static void Main(string[] args)
        {
            users = ReadRows(Path.Combine(args[1], "users.txt"));
            addresses = ReadRows(Path.Combine(args[1], "addresses.txt"));
            certificate = new X509Certificate2(args[2], "");

            // HttpListener takes no CONNECT, so the requests are read off the socket here: one a
            // connection, each answered with Connection: close.
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("stand-in listening on port " + args[0]);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    try
                    {
                        Serve(client.GetStream());
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine(ex);
                    }
                }
            }
        }

        private static string[][] ReadRows(string path)
        {
            return File.ReadAllLines(path, Encoding.UTF8)
                .Where(line => line.Trim() != "" && !line.StartsWith("#"))
                .Select(line => line.Split(','))
                .ToArray();
        }

        private static void Serve(Stream stream)
        {
            Dictionary<string, string> headers;
            string[] requestLine = ReadHead(stream, out headers);
            bool secure = requestLine[0] == "CONNECT";
            if (secure)
            {
                Write(stream, "HTTP/1.1 200 Connection established\r\n\r\n");
                SslStream tunnel = new SslStream(stream);
                tunnel.AuthenticateAsServer(certificate);
                stream = tunnel;
                requestLine = ReadHead(stream, out headers);
            }

            string form = "";
            string length;
            if (headers.TryGetValue("content-length", out length))
            {
                if (headers.ContainsKey("expect"))
                {
                    Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                }
                byte[] bytes = new byte[int.Parse(length)];
                for (int read = 0, n; read < bytes.Length; read += n)
                {
                    n = stream.Read(bytes, read, bytes.Length - read);
                    if (n == 0)
                    {
                        throw new EndOfStreamException();
                    }
                }
                form = Encoding.ASCII.GetString(bytes);
            }
            Answer(stream, requestLine[0], requestLine[1], form, secure);
        }

        // Reads the request line and the headers, up to the blank line; header names in lower case.
        private static string[] ReadHead(Stream stream, out Dictionary<string, string> headers)
        {
            string[] requestLine = ReadLine(stream).Split(' ');
            headers = new Dictionary<string, string>();
            for (string line = ReadLine(stream); line != ""; line = ReadLine(stream))
            {
                int colon = line.IndexOf(':');
                headers[line.Substring(0, colon).Trim().ToLowerInvariant()] = line.Substring(colon + 1).Trim();
            }
            return requestLine;
        }

        private static string ReadLine(Stream stream)
        {
            List<byte> line = new List<byte>();
            for (int b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
            {
                if (b < 0)
                {
                    throw new EndOfStreamException();
                }
                if (b != '\r')
                {
                    line.Add((byte)b);
                }
            }
            return Encoding.ASCII.GetString(line.ToArray());
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        private static void Answer(Stream stream, string method, string target, string form, bool secure)
        {
            // A proxied request carries the absolute URL, one in the tunnel only the path.
            Uri url = new Uri(new Uri("http://localhost/"), target);
            string query = url.Query.TrimStart('?');
            Encoding encoding = Encoding.UTF8;
            string body;

            if (url.AbsolutePath == "/app/login.php")
            {
                // Like a server that takes a password only that way, it refuses the sign-in
                // unless it comes as a POST through the TLS tunnel.
                if (!secure || method != "POST")
                {
                    Respond(stream, "403 Forbidden", encoding, "");
                    return;
                }
                NameValueCollection values = HttpUtility.ParseQueryString(form, encoding);
                string[] user = users.FirstOrDefault(u => u[0] == values["id"] && u[1] == values["password"]);
                body = user == null ? "N" : "Y," + user[2] + "," + user[3] + "," + user[4];
            }
            else if (url.AbsolutePath == "/app/post.asp")
            {
                encoding = Encoding.GetEncoding("euc-kr");
                body = Search(HttpUtility.ParseQueryString(query, encoding)["post"]);
            }
            else if (url.AbsolutePath == "/func/zipcode.php")
            {
                body = Search(HttpUtility.ParseQueryString(query, encoding)["Zipcode"]);
            }
            else
            {
                Respond(stream, "404 Not Found", encoding, "");
                return;
            }
            Respond(stream, "200 OK", encoding, body);
        }

        private static void Respond(Stream stream, string status, Encoding encoding, string body)
        {
            byte[] bytes = encoding.GetBytes(body);
            Write(stream, "HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=" + encoding.WebName
                + "\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        // The callers read zipcode,address pairs from the second field on, so the body is the
        // match count and then the pairs; nothing at all when no 동 name contains the text.
        private static string Search(string dong)
        {
            List<string> fields = new List<string>();
            foreach (string[] row in addresses.Where(a => dong != null && a[0].Contains(dong)))
            {
                fields.Add(row[1]);
                fields.Add(row[2]);
            }
            return fields.Count == 0 ? "" : (fields.Count / 2) + "," + string.Join(",", fields);
        }
    }
}
