using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SolvoTix;
using UnityEngine;
using Xunit;

namespace CraftingDead.Tests.SolvoTix
{
    /// <summary>The caller's parser: the settings JSON on the first line, then an app a line, its fields split by '|'.</summary>
    public class LineParser : CPromoManager.Response.Parser
    {
        public CPromoManager.Response ParseResponse(string response)
        {
            string[] lines = response.Split('\n');
            var parsed = new CPromoManager.Response { settingsJson = lines[0] };
            for (int i = 1; i < lines.Length; i++)
            {
                string[] f = lines[i].Split('|');
                // Each line after the first needs five '|' fields. A trailing newline would add an
                // empty line, and indexing it would throw.
                parsed.appInfos.Add(new CPromoManager.Response.AppInfo(f[0], f[1], f[2], f[3], f[4]));
            }
            return parsed;
        }
    }

    public class PromoTests : EngineTest
    {
        private const string PromoHost = "data.promo-service.example";
        private readonly HttpListener server = new HttpListener();
        private readonly byte[] image = new Texture2D(4, 2).EncodeToPNG();
        private int listHits;

        public PromoTests()
        {
            // Port 0 lets the system pick a free port, which is released for HttpListener to take.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // Requests for the promo host are sent to the local listener.
            WWW.HostMap[PromoHost] = "127.0.0.1:" + port;
            Task.Run(Serve);
        }

        private void Serve()
        {
            try
            {
                while (server.IsListening)
                {
                    HttpListenerContext context = server.GetContext();
                    // Any path other than the list answers with the PNG bytes, so every app image
                    // is the same picture.
                    byte[] body = image;
                    if (context.Request.Url.AbsolutePath == "/req/apps/list2/ios/" + Application.identifier)
                    {
                        // Counted on the server thread and read on the test thread.
                        Interlocked.Increment(ref listHits);
                        body = System.Text.Encoding.UTF8.GetBytes("{\"title\":\"Craft\",\"level\":8,\"ratio\":0.5,\"ads\":true}\n"
                            + "Other|com.example.other|https://shop.example/other||https://" + PromoHost + "/other.png\n"
                            + "Third|com.example.third|https://shop.example/third||https://" + PromoHost + "/third.png");
                    }
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { }
        }

        public override void Dispose()
        {
            server.Close();
            base.Dispose();
        }

        /// <summary>Frames while the requests go on in real time.</summary>
        private static bool Wait(Func<bool> condition, int frames = 400)
        {
            for (int i = 0; i < frames && !condition(); i++)
            {
                Host.Frame();
                // The requests run in real time, so each frame also lets a few milliseconds pass.
                // Four hundred frames wait at least 2 s.
                Thread.Sleep(5);
            }
            return condition();
        }

        [Fact]
        public void PromoListIsFetchedSavedAndHeldForItsPeriodAndInstallWindow()
        {
            CPromoManager promo = CPromoManager.Instance;
            promo.SetResponseParser(new LineParser());
            int refreshed = 0;
            promo.RefreshInfo(() => refreshed++);
            Assert.True(Wait(() => refreshed == 1));
            Assert.Equal(1, listHits);
            Assert.Equal("Other", promo.PromoAppInfo.Name);
            Assert.Equal("https://shop.example/other", promo.PromoAppInfo.Url);
            // The first app's image is saved under this name.
            Assert.Equal(image, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "promoAppImage.png")));

            COnlineSettings settings = COnlineSettings.Instance;
            Assert.True(settings.StringSetting("title", out string title));
            Assert.Equal("Craft", title);
            Assert.True(settings.IntSetting("level", out int level));
            Assert.Equal(8, level);
            // A device whose decimal separator is a comma reads the dot-separated number alike.
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            bool found = settings.FloatSetting("ratio", out float ratio);
            // Restored before asserting, so a failure cannot leave the culture changed for other
            // tests.
            System.Globalization.CultureInfo.CurrentCulture = culture;
            Assert.True(found);
            Assert.Equal(0.5f, ratio);
            Assert.True(settings.BoolSetting("ads", out bool ads));
            Assert.True(ads);

            promo.RefreshInfo(() => refreshed++);
            // Within its period, a second refresh neither fetches nor calls back.
            Assert.False(Wait(() => listHits > 1 || refreshed > 1, 40));

            // The device finds the app installed (Android's package check; the iOS branch taken here has none).
            PlayerPrefs.SetInt("promoInstalledAppcom.example.other", 1);
            // Installed but not marked as installing gives false, and once the player is rewarded
            // it is false again. The reward also starts a second fetch, which offers the next app.
            Assert.False(promo.AppInstallFinished());
            promo.SetAppInstalling();
            Assert.True(promo.AppInstallFinished());
            promo.SetPlayerRewarded();
            Assert.False(promo.AppInstallFinished());
            Assert.True(Wait(() => promo.PromoAppInfo != null));
            Assert.Equal(2, listHits);
            Assert.Equal("Third", promo.PromoAppInfo.Name);

            // After a reset on the same data folder, the app and the settings must come back from
            // what was saved.
            Host.Reset(dataFolder);
            Assert.Equal("Third", CPromoManager.Instance.PromoAppInfo.Name);
            Assert.True(COnlineSettings.Instance.IntSetting("level", out level));
        }
    }
}
