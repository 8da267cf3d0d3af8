// Stand-in for the remote hosts the program calls, which cannot be had here:
//   login.example    /app/login.php     sign-in, answered from stubs/users.txt
//   postcode.example /app/post.asp      동 search, EUC-KR in and out, from stubs/addresses.txt
//   zipcode.example  /func/zipcode.php  the same search, UTF-8 in and out
// The program's URLs stay as they are: stubs/run sets http_proxy to this server, so Mono's
// WebRequest sends each request here with the whole URL as its target.
// Usage: mono StandIn.exe PORT DATA_DIR
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace StandIn
{
    internal static class Program
    {
        private static string[][] users;
        private static string[][] addresses;

        private static void Main(string[] args)
        {
            users = ReadRows(Path.Combine(args[1], "users.txt"));
            addresses = ReadRows(Path.Combine(args[1], "addresses.txt"));

            // Under Mono a 127.0.0.1 prefix answers 400 to requests for other hosts.
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://+:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("stand-in listening on port " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private static string[][] ReadRows(string path)
        {
            return File.ReadAllLines(path, Encoding.UTF8)
                .Where(line => line.Trim() != "" && !line.StartsWith("#"))
                .Select(line => line.Split(','))
                .ToArray();
        }

        private static void Answer(HttpListenerContext context)
        {
            // A proxied request carries the absolute URL; QueryString is not filled from it.
            Uri url = new Uri(new Uri("http://localhost/"), context.Request.RawUrl);
            string query = url.Query.TrimStart('?');
            Encoding encoding = Encoding.UTF8;
            string body;

            if (url.AbsolutePath == "/app/login.php")
            {
                NameValueCollection values = HttpUtility.ParseQueryString(query, encoding);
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
                context.Response.StatusCode = 404;
                return;
            }

            byte[] bytes = encoding.GetBytes(body);
            context.Response.ContentType = "text/plain; charset=" + encoding.WebName;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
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
