using System;
using System.Collections.Generic;
using CrossMarket;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Metrics and remote-config client: makes the device id, exchanges keys with the metrics server,
/// asks the client config (kept in PlayerPrefs for starts without the server), serves its coupons
/// and hands its banners to the cross-market containers of the scene and of each level loaded later.
/// </summary>
public class MetricsManagerScript : MonoBehaviour
{
    /// <summary>
    /// The setting METRICS_SERVER_URL (an environment variable) replaces the default address.
    /// </summary>
    private static string ServerUrl
    {
        get { return Environment.GetEnvironmentVariable("METRICS_SERVER_URL") ?? "http://dev.studio.example/metrics/"; }
    }

    private const string ConfigCacheKey = "MetricsClientConfig";

    /// <summary>
    /// A cross-market banner of the client config; its size is in pixels.
    /// </summary>
    public class Banner
    {
        public string id;
        public string image;
        public int width;
        public int height;
    }

    private static MetricsManagerScript instance;
    private static Dictionary<string, int> coupons = new Dictionary<string, int>();

    private MetricsGUID guid;
    private DataExchange dataEx;
    private List<object> banners;

    public static Dictionary<string, int> GetCoupons()
    {
        return coupons;
    }

    /// <summary>
    /// Sent as it is when the keys are not exchanged yet.
    /// </summary>
    public static void ReportBannerView(Banner banner)
    {
        if (instance == null) return;
        Dictionary<string, string> query = new Dictionary<string, string>
        {
            {"action", "banner_view"},
            {"guid", instance.guid.ToString()},
            {"banner", banner.id}
        };
        instance.dataEx.SendData<object>(query, null, error => Debug.LogWarning("Banner view not sent: " + error));
    }

    void Start()
    {
        instance = this;
        guid = new MetricsGUID();
        dataEx = new DataExchange(this, ServerUrl);
        MetricsCrypto crypto = new MetricsCrypto(dataEx);
        crypto.ExchangeKeys(RequestClientConfig, OnServerError);
    }

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }

    private void RequestClientConfig()
    {
        Dictionary<string, string> query = new Dictionary<string, string>
        {
            {"action", "client_config"},
            {"guid", guid.ToString()}
        };
        dataEx.SendData<Dictionary<string, object>>(query, config =>
        {
            PlayerPrefs.SetString(ConfigCacheKey, Json.Serialize(config));
            PlayerPrefs.Save();
            OnClientConfig(config, false);
        }, OnServerError);
    }

    /// <summary>
    /// Without the server, the config of the last answer is used.
    /// </summary>
    private void OnServerError(string error)
    {
        Debug.LogWarning("Metrics server: " + error);
        if (PlayerPrefs.HasKey(ConfigCacheKey))
        {
            Dictionary<string, object> config = Json.Deserialize(PlayerPrefs.GetString(ConfigCacheKey)) as Dictionary<string, object>;
            if (config != null) OnClientConfig(config, true);
        }
    }

    private void OnClientConfig(Dictionary<string, object> config, bool cached)
    {
        object value;
        coupons = new Dictionary<string, int>();
        if (config.TryGetValue("coupons", out value) && value is Dictionary<string, object>)
        {
            foreach (KeyValuePair<string, object> coupon in (Dictionary<string, object>) value)
            {
                coupons[coupon.Key] = Convert.ToInt32(coupon.Value);
            }
        }
        Coupons.OnClientConfigReceived(cached);

        banners = config.TryGetValue("banners", out value) ? value as List<object> : null;
        HandBanners();
    }

    /// <summary>
    /// A level loaded after the config gets the banners of the last config too.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        HandBanners();
    }

    private void HandBanners()
    {
        if (banners == null) return;
        foreach (CrossMarketContainer container in FindObjectsOfType(typeof(CrossMarketContainer)))
        {
            CrossMarketBannerScalerInterface scaler = container.GetComponent<CrossMarketBannerScalerInterface>();
            float scale = scaler != null ? scaler.Scale : 1f;
            foreach (Dictionary<string, object> desc in banners)
            {
                container.AddBanner(new Banner
                {
                    id = (string) desc["id"],
                    image = (string) desc["image"],
                    width = Convert.ToInt32(desc["width"]),
                    height = Convert.ToInt32(desc["height"])
                }, scale);
            }
        }
    }
}
