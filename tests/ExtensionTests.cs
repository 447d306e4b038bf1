using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BranoZa.Components.Extension;
using Xunit;

namespace BranoZa.Tests
{
    public partial class StartTests
    {
        /// <summary>
        /// The icon is a single colour so its button can be found by one pixel.
        /// </summary>
        static void WriteExtension(string folder, string name, Color icon)
        {
            Directory.CreateDirectory(folder);
            using (var image = new Bitmap(32, 32))
            {
                using (Graphics g = Graphics.FromImage(image))
                    g.Clear(icon);
                image.Save(Path.Combine(folder, "icon.png"), ImageFormat.Png);
            }
            File.WriteAllText(Path.Combine(folder, "index.html"), "<html><body>" + name + "</body></html>");
            File.WriteAllText(Path.Combine(folder, "extension.xml"), "<Extension><Name>" + name + "</Name><Icon>icon.png</Icon><DocumentRoot>index.html</DocumentRoot></Extension>");
        }

        /// <summary>The main window's pixels, and the rows of its panel buttons whose icon has the colour.</summary>
        static Bitmap Shot(string window, out Rectangle bounds)
        {
            // Singleline lets ".*" run across the line break between the Position and Geometry
            // lines of the xdotool output.
            Match m = Regex.Match(Xdotool("getwindowgeometry " + window), "Position: (\\d+),(\\d+).*Geometry: (\\d+)x(\\d+)", RegexOptions.Singleline);
            bounds = new Rectangle(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value));
            var shot = new Bitmap(bounds.Width, bounds.Height);
            using (Graphics g = Graphics.FromImage(shot))
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            return shot;
        }

        /// <summary>
        /// Looks down column 8. FirstOrDefault gives 0 when no row has the colour, so a row of 0
        /// counts as no button.
        /// </summary>
        static int ButtonRow(Bitmap shot, Color icon) =>
            Enumerable.Range(0, shot.Height).FirstOrDefault(y => shot.GetPixel(8, y).ToArgb() == icon.ToArgb());

        /// <summary>
        /// The pixel is at column 100, 8 rows below the icon's first row. Anything but white counts
        /// as selected.
        /// </summary>
        static bool Selected(Bitmap shot, int row) => shot.GetPixel(100, row + 8).ToArgb() != Color.White.ToArgb();

        [Fact]
        public void ExtensionFoldersBecomeContentPanelsShownByTheirButtons()
        {
            string extensions = Path.Combine(home, ".config", "Welsalio BranoZa", "Extensions");
            WriteExtension(Path.Combine(extensions, "alpha"), "Alpha", Color.Red);
            WriteExtension(Path.Combine(extensions, "beta"), "Beta", Color.Blue);
            // The cut-off extension.xml must not keep the other extensions from getting buttons.
            Directory.CreateDirectory(Path.Combine(extensions, "broken"));
            File.WriteAllText(Path.Combine(extensions, "broken", "extension.xml"), "<Extension><Name>");

            StartApp("-minimized");
            WaitUntilStarted();
            TrayMenu(exit: false);
            string main = MainWindow();
            Thread.Sleep(1000);

            Bitmap shot = Shot(main, out Rectangle bounds);
            int alpha = ButtonRow(shot, Color.Red), beta = ButtonRow(shot, Color.Blue);
            Assert.True(alpha > 0 && beta > 0, "each extension has its button");
            // Clicks beta and then alpha, each time checking that the other panel is not the
            // current one.
            foreach (var (row, other) in new[] { (beta, alpha), (alpha, beta) })
            {
                Click(main, 100, row + 8);
                Thread.Sleep(1000);
                shot = Shot(main, out bounds);
                Assert.True(Selected(shot, row) && !Selected(shot, other), "the clicked extension's panel is the current one");
            }
            ExitFromTray();
        }
    }

    /// <summary>The script bridge that an extension's page is handed, called as the page calls it.</summary>
    public class ExtensionBridgeTests
    {
        [Fact]
        public void PostAndGetReachTheServerThroughTheProgramsProxy()
        {
            var bridge = new RemoteObject();
            var listener = new HttpListener();
            // Next excludes its upper bound, so the port lies in 20000 to 39999.
            int port = new Random().Next(20000, 40000);
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            // DefaultWebProxy is process-wide, so it is put back in finally.
            IWebProxy saved = WebRequest.DefaultWebProxy;
            try
            {
                bridge.post("http://127.0.0.1:" + port + "/post", "a=1&b=ü", "done");
                HttpListenerContext post = Receive(listener);
                Assert.Equal("POST", post.Request.HttpMethod);
                // The body is read as UTF-8, so "ü" must arrive UTF-8 encoded.
                Assert.Equal("a=1&b=ü", new StreamReader(post.Request.InputStream, Encoding.UTF8).ReadToEnd());
                post.Response.Close();

                // The program's proxy setting (NetworkSettingsComponent sets the default proxy) holds
                // for the bridge's requests too: the request comes to the proxy with its full URL.
                WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
                bridge.get("http://extension.invalid/data.json", "done");
                HttpListenerContext get = Receive(listener);
                Assert.Equal("GET", get.Request.HttpMethod);
                // A request sent to a proxy carries the absolute URL, not just the path.
                Assert.Equal("http://extension.invalid/data.json", get.Request.RawUrl);
                get.Response.Close();
            }
            finally
            {
                WebRequest.DefaultWebProxy = saved;
                listener.Close();
            }
        }

        static HttpListenerContext Receive(HttpListener listener)
        {
            Task<HttpListenerContext> context = listener.GetContextAsync();
            Assert.True(context.Wait(20000), "the request arrives");
            return context.Result;
        }
    }
}
