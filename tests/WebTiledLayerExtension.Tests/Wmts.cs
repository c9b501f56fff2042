/*
 * Gives the tests one shared local WMTS endpoint. Root picks a free loopback port when the type is
 * initialized, the static constructor starts the server on that port, and Capabilities downloads
 * the capabilities document from it. Assembly-wide parallelization is disabled, so tests run one
 * at a time.
 */
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BraleMex.ArcGIS.WebTiledLayerExtension.Tests
{
    /// <summary>The replacement WMTS server, started once on a free port of this machine.</summary>
    public static class Wmts
    {
        /// <summary>
        /// Static field initializers run before the static constructor body, so the port is already
        /// chosen when Start uses it.
        /// </summary>
        public static readonly string Root = "http://127.0.0.1:" + FreePort() + "/wmts/";
        public static readonly string CapabilitiesUrl = Root + "WMTSCapabilities.xml";

        static Wmts()
        {
            WmtsServer.Server.Start(new System.Uri(Root).Port);
        }

        /// <summary>A port with nothing listening on it.</summary>
        public static int FreePort()
        {
            // Port 0 makes the OS pick an unused port; the listener is stopped at once so the
            // server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string Capabilities()
        {
            using (var client = new WebClient())
                return client.DownloadString(CapabilitiesUrl);
        }
    }
}
