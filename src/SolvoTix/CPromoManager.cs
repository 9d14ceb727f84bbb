using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;

namespace SolvoTix
{
    [CSingleton(true)]
    public class CPromoManager : CSingleton<CPromoManager>
    {
        #region SubClasses

        /// <summary>
        /// Informace o promo aplikaci
        /// </summary>
        public class Response
        {
            /// <summary>
            /// Interface umoznujici parsovat response na objekty rozhrani Response
            /// </summary>
            public interface Parser
            {
                Response ParseResponse(string response);
            }

            public class AppInfo
            {
                public AppInfo(string name, string bundleId, string shopUrl, string moreGamesUrl, string imageUrl)
                {
                    Name = name;
                    BundleId = bundleId;
                    ShopUrl = shopUrl;
                    MoreGamesUrl = moreGamesUrl;
                    ImageUrl = imageUrl;
                }

                public string Name { get; private set; }

                public string BundleId { get; private set; }

                public string ShopUrl { get; private set; }

                public string MoreGamesUrl { get; private set; }

                public string ImageUrl { get; private set; }
            }

            public string settingsJson;

            public List<AppInfo> appInfos = new List<AppInfo>();
        }

        public class AppInfo
        {
            string url;
            string moreGamesUrl;

            public AppInfo(string name, string bundleId, string url, string moreGamesUrl, Texture2D image)
            {
                Name = name;
                BundleId = bundleId;
                this.url = url;
                this.moreGamesUrl = moreGamesUrl;
                Image = image;
            }

            public string Name { get; private set; }

            public string BundleId { get; private set; }

            public string Url
            {
                get { return !string.IsNullOrEmpty(url) ? url : moreGamesUrl; }
                private set { }
            }

            public string MoreGamesUrl
            {
                get { return !string.IsNullOrEmpty(moreGamesUrl) ? moreGamesUrl : url; }
                private set { }
            }

            public Texture2D Image { get; private set; }
        }

        #endregion

        #region Const variables

        const string prefsAppName = "promoAppName";
        const string prefsAppBundleId = "promoAppBundleId";
        const string prefsAppUrl = "promoAppUrl";
        const string prefsAppMoreGamesUrl = "promoAppMoreGamesUrl";
        const string prefsAppImageUrl = "promoAppImageUrl";

        const string prefsHitPeriodHours = "promoHitPeriodHours";
        const string prefsNextHitTime = "promoNextHitTime";
        const string prefsInstallTime = "promoInstallTime";

        const string prefsInstalledAppPrefix = "promoInstalledApp";

        #endregion

        #region Properties

        static string imageFilePath { get { return Path.Combine(Application.persistentDataPath, "promoAppImage.png"); } }

        AppInfo appInfo;
        public AppInfo PromoAppInfo
        {
            get { return InfoValid(true, true) && (!IsAppInstalled()) ? appInfo : null; }
        }

        public string MoreGamesAppInfo
        {
            get { return InfoValid(false, false) && (!IsAppInstalled()) ? appInfo.MoreGamesUrl : string.Empty; }
        }

        #endregion

        #region Member variables

        bool inited = false;
        Response.Parser responseParser;
        int hitPeriodHours;
        DateTime nextHitTime;
        DateTime installTime;

        #endregion

        #region Init

        protected override void Init()
        {
            if (inited)
                return;

            inited = true;

            LoadInfo();

            hitPeriodHours = PlayerPrefs.GetInt(prefsHitPeriodHours, 24);
            nextHitTime = GetDateTimePref(prefsNextHitTime);
            installTime = GetDateTimePref(prefsInstallTime);
        }

        /// <summary>
        /// Nastavi parsler
        /// </summary>
        /// <param name="responseParser">parsler implementujici rozhrani Response.Parser</param>
        public void SetResponseParser(Response.Parser responseParser)
        {
            this.responseParser = responseParser;
        }

        #endregion

        #region Manager functions

        /// <summary>
        /// Nastavi periodu v hodinach. Synchornizace proběhne vždy když platnost této periody skončí.
        /// Keš udržuje cache, sama o synchronizaci nepožaduje.
        /// </summary>
        public void SetHitPeriodHours(int hitPeriodHours)
        {
            hitPeriodHours = Mathf.Clamp(hitPeriodHours, 1, 24 * 7);
            this.hitPeriodHours = hitPeriodHours;

            PlayerPrefs.SetInt(prefsHitPeriodHours, hitPeriodHours);
        }

        /// <summary>
        /// Synchronizuje info se single
        /// </summary>
        /// <param name="OnInfoRefreshed">Callback volaný po nacteni nového</param>
        public void RefreshInfo(Action OnInfoRefreshed = null)
        {
            StartCoroutine(Hit(false, OnInfoRefreshed));
        }

        public void SetAppInstalling()
        {
            if (InfoValid())
            {
                installTime = DateTime.Now.AddDays(1);
                SetDateTimePref(prefsInstallTime, installTime);
            }
        }

        /// <summary>
        /// Kazde aktivace hry je potreba zavolat tuto metodu a v zavislosti na jejim vysledku prirazovat odmenu
        /// </summary>
        /// <returns></returns>
        public bool AppInstallFinished()
        {
            return InfoValid() && CheckInstallTime() >= DateTime.Now && IsAppInstalled();
        }

        public void SetPlayerRewarded()
        {
            if (AppInstallFinished())
            {
                PlayerPrefs.SetInt(prefsInstalledAppPrefix + appInfo.BundleId, 1);
                DeleteInfo();
                installTime = new DateTime();
                SetDateTimePref(prefsInstallTime, installTime);

                StartCoroutine(Hit(true));
            }
        }

        #endregion

        #region Account synchronization with server

        ObscuredString HitUrl
        {
            get
            {
                string url = "https://data.promo-service.example/req/apps/list2/";

#if UNITY_ANDROID
                url += "android/";
#else
                url += "ios/";
#endif

                url += Application.identifier;

                return url;
            }
        }

        IEnumerator Hit(bool force = false, Action OnInfoRefreshed = null)
        {
            if (!force && (nextHitTime > DateTime.Now))
            {
                yield break;
            }

            if (responseParser == null)
            {
                yield break;
            }

            if (CheckInstallTime() != new DateTime())
            {
                yield break;
            }

            string url = HitUrl;

            WWW www = new WWW(url);

            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                //v pripade chyby zkontroluji za hodinu
                nextHitTime = DateTime.Now.AddHours(1);
                SetDateTimePref(prefsNextHitTime, nextHitTime);
                www.Dispose();

                yield break;
            }

            //z periody vypocitam, kdy se ma dotaz zopakovat
            nextHitTime = DateTime.Now.AddHours(hitPeriodHours);
            SetDateTimePref(prefsNextHitTime, nextHitTime);

            //parsuji odpoved
            var response = responseParser.ParseResponse(www.text);
            www.Dispose();
            //ulozim online nastaveni
            if (response.settingsJson != null)
                CSingleton<COnlineSettings>.Instance.SaveSettings(response.settingsJson);

            if (response.appInfos == null) yield break;

            bool promote = false;

            //nahraji do cache prvni platnou aplikaci
            foreach (var appInfo in response.appInfos)
            {
                if (IsAppInstalled(appInfo.BundleId))
                    continue;

                promote = true;

                SaveInfo(appInfo, OnInfoRefreshed);

                break;
            }

            if (response.appInfos.Count == 0 || promote == false)
            {
                DeleteInfo();

                if (OnInfoRefreshed != null)
                    OnInfoRefreshed();
            }
        }

        #endregion

        #region Promo Information processing

        bool IsAppInstalled()
        {
            if (appInfo == null)
            {
                return false;
            }

            return IsAppInstalled(appInfo.BundleId);
        }

        bool IsAppInstalled(string bundleId)
        {
            if (string.IsNullOrEmpty(bundleId))
            {
                return false;
            }

            bool installed = false;

            installed = PlayerPrefs.GetInt(prefsInstalledAppPrefix + bundleId, 0) == 1;

            if (installed)
                return true;

#if UNITY_ANDROID
            AndroidJavaObject launchIntent = null;
            try
            {
                using AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                using AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                using AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
                Debug.Log(" ********LaunchOtherApp ");
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleId);
            }
            catch (Exception ex)
            {
                Debug.Log("exception" + ex.Message);
            }
            if (launchIntent == null)
                return false;

            launchIntent.Dispose();
            return true;
#else
			return false;
#endif
        }

        DateTime GetDateTimePref(string name)
        {
            string timeStr = PlayerPrefs.GetString(name);

            if (string.IsNullOrEmpty(timeStr))
            {
                var dateTime = new DateTime();
                //cas je na ulozeni vzdy
                SetDateTimePref(name, dateTime);

                return dateTime;
            }
            else
            {
                long timeValue = Convert.ToInt64(timeStr);
                return DateTime.FromBinary(timeValue);
            }
        }

        void SetDateTimePref(string name, DateTime dateTime)
        {
            PlayerPrefs.SetString(name, dateTime.ToBinary().ToString());
        }

        DateTime CheckInstallTime()
        {
            if (installTime < DateTime.Now)
            {
                installTime = new DateTime();
                SetDateTimePref(prefsInstallTime, installTime);
            }

            return installTime;
        }

        void SaveInfo(Response.AppInfo app, Action OnInfoRefreshed = null)
        {
            if (string.IsNullOrEmpty(app.BundleId) ||
                (string.IsNullOrEmpty(app.ShopUrl) && string.IsNullOrEmpty(app.MoreGamesUrl)))
            {
                if (OnInfoRefreshed != null)
                    OnInfoRefreshed();

                return;
            }

            if (!PlayerPrefs.GetString(prefsAppName, string.Empty).Equals(app.Name) ||
                !PlayerPrefs.GetString(prefsAppBundleId, string.Empty).Equals(app.BundleId) ||
                !PlayerPrefs.GetString(prefsAppUrl, string.Empty).Equals(app.ShopUrl) ||
                !PlayerPrefs.GetString(prefsAppMoreGamesUrl, string.Empty).Equals(app.MoreGamesUrl) ||
                !PlayerPrefs.GetString(prefsAppImageUrl, string.Empty).Equals(app.ImageUrl))
            {
                if (!string.IsNullOrEmpty(app.ImageUrl))
                {
                    StartCoroutine(FetchImageAtUrl(app.ImageUrl, (Texture2D texture) =>
                    {
                        if (!texture)
                            return;

                        if (SaveImage(texture))
                        {
                            PlayerPrefs.SetString(prefsAppName, app.Name);
                            PlayerPrefs.SetString(prefsAppBundleId, app.BundleId);
                            PlayerPrefs.SetString(prefsAppUrl, app.ShopUrl);
                            PlayerPrefs.SetString(prefsAppMoreGamesUrl, app.MoreGamesUrl);
                            PlayerPrefs.SetString(prefsAppImageUrl, app.ImageUrl);

                            this.appInfo = new AppInfo(app.Name, app.BundleId, app.ShopUrl, app.MoreGamesUrl, texture);

                            if (OnInfoRefreshed != null)
                                OnInfoRefreshed();
                        }
                        else if (OnInfoRefreshed != null)
                        {
                            // The image could not be stored; the info stays as it was.
                            OnInfoRefreshed();
                        }
                    }));
                }
                else
                {
                    PlayerPrefs.SetString(prefsAppName, app.Name);
                    PlayerPrefs.SetString(prefsAppBundleId, app.BundleId);
                    PlayerPrefs.SetString(prefsAppUrl, app.ShopUrl);
                    PlayerPrefs.SetString(prefsAppMoreGamesUrl, app.MoreGamesUrl);
                    PlayerPrefs.SetString(prefsAppImageUrl, app.ImageUrl);

                    this.appInfo = new AppInfo(app.Name, app.BundleId, app.ShopUrl, app.MoreGamesUrl, null);

                    if (OnInfoRefreshed != null)
                        OnInfoRefreshed();
                }
            }
            else
            {
                if (OnInfoRefreshed != null)
                    OnInfoRefreshed();
            }
        }

        void LoadInfo()
        {
            string appName = PlayerPrefs.GetString(prefsAppName, string.Empty);
            string appBundleId = PlayerPrefs.GetString(prefsAppBundleId, string.Empty);
            string appUrl = PlayerPrefs.GetString(prefsAppUrl, string.Empty);
            string appMoreGamesUrl = PlayerPrefs.GetString(prefsAppMoreGamesUrl, string.Empty);

            Texture2D appImage = LoadImage();

            this.appInfo = new AppInfo(appName, appBundleId, appUrl, appMoreGamesUrl, appImage);

            if (!InfoValid())
            {
                DeleteInfo();
            }
        }

        void DeleteInfo()
        {
            PlayerPrefs.DeleteKey(prefsAppName);
            PlayerPrefs.DeleteKey(prefsAppBundleId);
            PlayerPrefs.DeleteKey(prefsAppUrl);
            PlayerPrefs.DeleteKey(prefsAppMoreGamesUrl);
            PlayerPrefs.DeleteKey(prefsAppImageUrl);

            File.Delete(imageFilePath);

            appInfo = null;
        }

        bool InfoValid(bool imageNeeded = false, bool nameNeeded = false)
        {
            if (this.appInfo == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.appInfo.BundleId))
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.appInfo.Url) && string.IsNullOrEmpty(this.appInfo.MoreGamesUrl))
            {
                return false;
            }

            if (nameNeeded && string.IsNullOrEmpty(this.appInfo.Name))
            {
                return false;
            }

            if (imageNeeded && appInfo.Image == null)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Save and load image

        IEnumerator FetchImageAtUrl(string url, Action<Texture2D> OnGetTexture)
        {
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error) && OnGetTexture != null)
            {
                OnGetTexture(www.texture);
            }
            www.Dispose();
            www = null;
        }

        bool SaveImage(Texture2D texture)
        {
            try
            {
                var data = texture.EncodeToPNG();
                File.WriteAllBytes(imageFilePath, data);

                return true;
            }
            catch
            { }

            return false;
        }

        Texture2D LoadImage()
        {
            if (File.Exists(imageFilePath))
            {
                try
                {
                    Texture2D texture = new Texture2D(740, 330, TextureFormat.RGB24, false);
                    byte[] fileData = System.IO.File.ReadAllBytes(imageFilePath);
                    texture.LoadImage(fileData);
                    return texture;
                }
                catch
                {
                    File.Delete(imageFilePath);
                }
            }

            return null;
        }

        #endregion
    }

}
