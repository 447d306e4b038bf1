// Part of the server stand-in: the product server's public files. Any path under
// /BranoZaServer/Public/ answers, for HEAD and GET, the file at the same path under the data
// folder's Public/ subtree, with its Last-Modified time (GET with the content); 404 when there is
// no such file. A new data folder gets a copy of the Public/ tree beside this program (the
// document library: ProductInfo/DocumentLibrary/DocumentLibrary.xml and its documents under
// Device|Application/<SeriesName>/<FileName>).
using System;
using System.IO;
using System.Net;

namespace ServerStandIn
{
    internal partial class Program
    {
        private const string PublicPath = "/branozaserver/public/";

        /// <summary>The handler of a path under /BranoZaServer/Public/, or false for any other path.</summary>
        private static bool PublicFile(string path, out Action<HttpListenerContext> handler)
        {
            handler = path.ToLowerInvariant().StartsWith(PublicPath) ? (Action<HttpListenerContext>)WritePublicFile : null;
            return handler != null;
        }

        private static void WritePublicFile(HttpListenerContext context)
        {
            if (!Directory.Exists(DataFile("Public")))
                CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Public"), DataFile("Public"));
            string relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.Substring(PublicPath.Length));
            string file = Path.Combine(DataFile("Public"), relative.Replace('/', Path.DirectorySeparatorChar));
            if (relative.Contains("..") || !File.Exists(file))
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] data = File.ReadAllBytes(file);
            context.Response.Headers[HttpResponseHeader.LastModified] = LastModifiedUtc(file).ToString("r");
            context.Response.ContentLength64 = data.Length;
            if (context.Request.HttpMethod != "HEAD")
                context.Response.OutputStream.Write(data, 0, data.Length);
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string folder in Directory.GetDirectories(from))
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
        }
    }
}
