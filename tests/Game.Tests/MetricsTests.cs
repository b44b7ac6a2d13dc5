/*
 * Tests the metrics client against a local MetricsServer: key exchange and encrypted queries, the
 * device id, coupons, store prices and the store link. LocalMetrics starts the server the first
 * time the class is used and points METRICS_SERVER_URL at it. Each test clears the server's tables
 * and PlayerPrefs, then starts a client with StartClient. It then reads the queries the server
 * recorded, using Sent to pick those of one action.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The metrics server replacement, on 127.0.0.1, that the metrics client of these tests talks to.</summary>
    static class LocalMetrics
    {
        /// <summary>
        /// A static initialiser runs Start once per test run, so all tests share one server and
        /// clear it with Clear.
        /// </summary>
        public static readonly MetricsServer Server = Start();

        static MetricsServer Start()
        {
            // keeps the device id's third copy (under ApplicationData) out of the home folder
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "g6-metrics-config"));
            MetricsServer server = new MetricsServer(0);
            // The variable is set from server.Url, so the client reaches whatever address the
            // server ended up on.
            Environment.SetEnvironmentVariable("METRICS_SERVER_URL", server.Url);
            return server;
        }

        /// <summary>No config data, coupon or query on the server; empty PlayerPrefs.</summary>
        public static void Clear()
        {
            Server.ClientConfig.Clear();
            Server.Coupons.Clear();
            Server.Queries.Clear();
            StandIn.ClearPlayerPrefs();
        }

        /// <summary>Starts the metrics client and runs the frames of its key exchange and config.</summary>
        public static void StartClient()
        {
            new GameObject("MetricsManager").AddComponent<MetricsManagerScript>();
            StandIn.Step(5);
        }

        public static List<Dictionary<string, string>> Sent(string action)
        {
            // Field dictionaries come back in the order the queries were recorded, so index 0 is
            // the first client start and index 1 the second.
            return Server.Queries.FindAll(q => q.Fields["action"] == action).ConvertAll(q => q.Fields);
        }
    }

    public class MetricsTests
    {
        [Fact]
        public void KeyExchange_ThenQueryGoesEncryptedAndAnswerComesBackDecrypted()
        {
            StandIn.Reset();
            LocalMetrics.Clear();
            LocalMetrics.Server.Coupons["TEST_COUPON"] = 7;

            LocalMetrics.StartClient();

            // A single query shows the first start sends only client_config.
            MetricsServer.Query query = Assert.Single(LocalMetrics.Server.Queries);
            Assert.True(query.Encrypted);
            Assert.Equal("client_config", query.Fields["action"]);
            // The coupon set on the server comes back through the decrypted answer.
            Assert.Equal(7, MetricsManagerScript.GetCoupons()["TEST_COUPON"]);
            // The server records the size of the key the client sent; it must be at least 2048
            // bits.
            Assert.True(LocalMetrics.Server.ClientKeyBits >= 2048);
        }

        [Fact]
        public void DeviceId_MadeOnceKeptInThreePlaces_ReadBackOnNextStart()
        {
            StandIn.Reset();
            LocalMetrics.Clear();
            string persistent = Application.persistentDataPath + "/GUID.txt";
            string external = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/FenteRa/GUID.txt";
            // Both files are deleted first, so the client must make a new id rather than read an
            // old one.
            File.Delete(persistent);
            File.Delete(external);

            LocalMetrics.StartClient();
            string id = LocalMetrics.Sent("client_config")[0]["guid"];
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, id);
            Assert.Equal(id, PlayerPrefs.GetString("GUID"));
            Assert.Equal(id, File.ReadAllText(persistent));
            Assert.Equal(id, File.ReadAllText(external));

            StandIn.Reset();
            // With PlayerPrefs reloaded from storage, the second start sends the same id, so the
            // id was read back rather than made again.
            StandIn.ReloadPlayerPrefs();
            LocalMetrics.StartClient();
            Assert.Equal(id, LocalMetrics.Sent("client_config")[1]["guid"]);
        }

        [Fact]
        public void Coupons_FullGameUnlocksAndSaves_UnknownOnlyReported_NoneUnlocksNothing()
        {
            StandIn.Reset();
            LocalMetrics.Clear();
            SaveGameGlobals.Instance.DLCPurchased[0] = 0;
            // Saving 0 first means the later reload shows only what the coupon changed.
            SaveGameGlobals.Instance.Save();
            List<string> log = new List<string>();
            LogManager.LogHandler onLog = (text, stack, type) => log.Add(type + " " + text);
            // Log lines are stored as type then text, so the warning is matched in full. The
            // finally block removes the handler even when an assert fails.
            LogManager.Instance.Log += onLog;
            try
            {
                LocalMetrics.StartClient();
                // With no coupons on the server, the full game stays locked.
                Assert.Equal(0, SaveGameGlobals.Instance.DLCPurchased[0]);

                StandIn.Reset();
                LocalMetrics.Server.Coupons["OTHER_GAME"] = 1;
                LocalMetrics.StartClient();
                // An unknown coupon is only logged as a warning and unlocks nothing.
                Assert.Contains("Warning Don't know what to do with OTHER_GAME = 1", log);
                Assert.Equal(0, SaveGameGlobals.Instance.DLCPurchased[0]);

                StandIn.Reset();
                LocalMetrics.Server.Coupons["CAVEMAN_FULLGAME"] = 1;
                LocalMetrics.StartClient();
                // A fresh SaveGameGlobals loaded from storage shows the unlock was saved, not just
                // set in memory.
                SaveGameGlobals reloaded = new SaveGameGlobals();
                reloaded.Load();
                Assert.Equal(1, reloaded.DLCPurchased[0]);
            }
            finally
            {
                LogManager.Instance.Log -= onLog;
            }
        }

        [Fact]
        public void StorePrice_WithoutNetworkNothingIsAsked()
        {
            StandIn.Reset();
            string id = ConfigSwitcher.BuildConfig.FreemiumProductIdentifier;
            // The product is added to StoreKitBinding's list so that a request can be answered;
            // the finally block clears the list.
            StoreKitBinding.products.Add(new StoreKitProduct { productIdentifier = id, price = "4.99", currencySymbol = "$" });
            try
            {
                new GameObject("Store").AddComponent<ProductLoader>();
                StandIn.Step();
                Assert.Null(ProductLoader.GetProduct(id));

                // the same store answers a request made here
                StoreKitBinding.requestProductData(id);
                Assert.Equal("4.99", ProductLoader.GetProduct(id).price);
            }
            finally
            {
                StoreKitBinding.products.Clear();
            }
        }

        [Fact]
        public void StoreLink_DownloadedAndOpenedWhenAWebLink()
        {
            StandIn.Reset();
            string file = Path.GetTempFileName();
            // The file has a leading space and a trailing newline, and the opened URL shows both
            // trimmed.
            File.WriteAllText(file, " http://store.example/caveman\n");
            Environment.SetEnvironmentVariable("APPSTORE_LINK_URL", new Uri(file).AbsoluteUri);
            try
            {
                GameObject go = new GameObject("Linker");
                go.AddComponent<AppStoreLinker>().LinkToAppStore();
                StandIn.Step(2);

                Assert.Equal(new[] { "http://store.example/caveman" }, StandIn.OpenedUrls);
                // The linker removes its own component after opening the link.
                Assert.Null(go.GetComponent<AppStoreLinker>());
            }
            finally
            {
                Environment.SetEnvironmentVariable("APPSTORE_LINK_URL", null);
                File.Delete(file);
            }
        }
    }
}
