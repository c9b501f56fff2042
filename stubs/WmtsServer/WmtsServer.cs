// Replacement for a WMTS service (none is reachable here): on http://127.0.0.1:PORT/ it serves a
// WMTS 1.0.0 capabilities document with two layers and one Web Mercator tile matrix set, and PNG
// tiles drawn for the layer, matrix, row and column asked for.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace WmtsServer
{
    public static class Server
    {
        public const string TileMatrixSet = "WebMercator";
        public const double Scale0 = 559082264.0287178;
        public const string Corner = "20037508.3427892";
        /// <summary>Identifier and title of each layer.</summary>
        public static readonly string[][] Layers = { new[] { "streets", "Streets" }, new[] { "terrain", "Terrain" } };
        /// <summary>Held while a tile is drawn: libgdiplus draws text on one thread at a time.</summary>
        private static readonly object Drawing = new object();

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("WMTS server on http://127.0.0.1:" + args[0] + "/wmts");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    // A client that closes its connection early costs only its own answer.
                    ThreadPool.QueueUserWorkItem(_ => { try { Answer(context); } catch (IOException) { } catch (HttpListenerException) { } });
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            string path = context.Request.Url.AbsolutePath;
            string address = context.Request.Url.GetLeftPart(UriPartial.Authority);
            byte[] body = null;
            // Only the path is read and any query string is ignored, so the key-value form of
            // GetCapabilities that WMTS also defines gets a 404 here; the document offers only the
            // RESTful encoding.
            if (path.EndsWith("/WMTSCapabilities.xml"))
            {
                response.ContentType = "application/xml";
                body = Encoding.UTF8.GetBytes(Capabilities(address));
            }
            else if (path.StartsWith("/wmts/tile/"))
            {
                lock (Drawing)
                    body = Tile(path.Substring("/wmts/tile/".Length).Split('/'));
                response.ContentType = "image/png";
                response.AddHeader("Expires", DateTime.UtcNow.AddHours(1).ToString("r"));
            }
            if (body == null)
                response.StatusCode = 404;
            else
                response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        /// <summary>Parts: layer, style, tile matrix set, tile matrix, row, column.png. Null when they fit no tile.</summary>
        private static byte[] Tile(string[] parts)
        {
            int z, row, col;
            // Matrix identifiers must be plain digits from 0 to 18, so "017" is refused, and the
            // style must be "default".
            if (parts.Length != 6 || !Layers.Any(l => l[0] == parts[0]) || parts[1] != "default" || parts[2] != TileMatrixSet
                || !int.TryParse(parts[3], out z) || z < 0 || z > 18 || parts[3] != z.ToString()
                || !int.TryParse(parts[4], out row) || !parts[5].EndsWith(".png")
                || !int.TryParse(parts[5].Substring(0, parts[5].Length - 4), out col))
                return null;
            if (row < 0 || col < 0 || row >= 1 << z || col >= 1 << z)
                return null;
            using (var bitmap = new Bitmap(256, 256, PixelFormat.Format32bppArgb))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 12))
            using (var png = new MemoryStream())
            {
                graphics.Clear(parts[0] == "streets" ? Color.FromArgb(160, 250, 230, 190) : Color.FromArgb(160, 190, 230, 170));
                graphics.DrawRectangle(Pens.Gray, 0, 0, 255, 255);
                graphics.DrawString(parts[0] + "\nmatrix " + z + "\nrow " + row + "\ncolumn " + col, font, Brushes.Black, 8, 8);
                bitmap.Save(png, ImageFormat.Png);
                return png.ToArray();
            }
        }

        private static string Capabilities(string address)
        {
            var xml = new StringBuilder();
            xml.Append(@"<?xml version=""1.0"" encoding=""UTF-8""?>
<Capabilities xmlns=""http://www.opengis.net/wmts/1.0"" xmlns:ows=""http://www.opengis.net/ows/1.1"" xmlns:xlink=""http://www.w3.org/1999/xlink"" version=""1.0.0"">
  <ows:ServiceIdentification>
    <ows:Title>Local WMTS</ows:Title>
    <ows:Abstract>Replacement tile service on this machine</ows:Abstract>
    <ows:ServiceType>OGC WMTS</ows:ServiceType>
    <ows:ServiceTypeVersion>1.0.0</ows:ServiceTypeVersion>
    <ows:Fees>none</ows:Fees>
    <ows:AccessConstraints>none</ows:AccessConstraints>
  </ows:ServiceIdentification>
  <ows:ServiceProvider>
    <ows:ProviderName>WmtsServer</ows:ProviderName>
    <ows:ProviderSite xlink:href=""" + address + @"/""/>
    <ows:ServiceContact>
      <ows:ContactInfo><ows:Address><ows:ElectronicMailAddress>wmts@localhost</ows:ElectronicMailAddress></ows:Address></ows:ContactInfo>
    </ows:ServiceContact>
  </ows:ServiceProvider>
  <ows:OperationsMetadata>");
            foreach (string operation in new[] { "GetCapabilities", "GetTile" })
                xml.Append(@"
    <ows:Operation name=""" + operation + @""">
      <ows:DCP><ows:HTTP><ows:Get xlink:href=""" + address + @"/wmts/"">
        <ows:Constraint name=""GetEncoding""><ows:AllowedValues><ows:Value>RESTful</ows:Value></ows:AllowedValues></ows:Constraint>
      </ows:Get></ows:HTTP></ows:DCP>
    </ows:Operation>");
            xml.Append(@"
  </ows:OperationsMetadata>
  <Contents>");
            foreach (string[] layer in Layers)
                xml.Append(@"
    <Layer>
      <ows:Title>" + layer[1] + @"</ows:Title>
      <ows:BoundingBox crs=""urn:ogc:def:crs:EPSG::3857"">
        <ows:LowerCorner>-" + Corner + " -" + Corner + @"</ows:LowerCorner>
        <ows:UpperCorner>" + Corner + " " + Corner + @"</ows:UpperCorner>
      </ows:BoundingBox>
      <ows:Identifier>" + layer[0] + @"</ows:Identifier>
      <Style isDefault=""true""><ows:Identifier>default</ows:Identifier></Style>
      <Format>image/png</Format>
      <TileMatrixSetLink><TileMatrixSet>" + TileMatrixSet + @"</TileMatrixSet></TileMatrixSetLink>
      <ResourceURL format=""image/png"" resourceType=""tile"" template=""" + address + "/wmts/tile/" + layer[0] + @"/{Style}/{TileMatrixSet}/{TileMatrix}/{TileRow}/{TileCol}.png""/>
    </Layer>");
            xml.Append(@"
    <TileMatrixSet>
      <ows:Identifier>" + TileMatrixSet + @"</ows:Identifier>
      <ows:SupportedCRS>urn:ogc:def:crs:EPSG::3857</ows:SupportedCRS>");
            for (int z = 0; z <= 18; z++)
                xml.Append(@"
      <TileMatrix>
        <ows:Identifier>" + z + @"</ows:Identifier>
        <ScaleDenominator>" + (Scale0 / (1 << z)).ToString("R", CultureInfo.InvariantCulture) + @"</ScaleDenominator>
        <TopLeftCorner>-" + Corner + " " + Corner + @"</TopLeftCorner>
        <TileWidth>256</TileWidth>
        <TileHeight>256</TileHeight>
        <MatrixWidth>" + (1 << z) + @"</MatrixWidth>
        <MatrixHeight>" + (1 << z) + @"</MatrixHeight>
      </TileMatrix>");
            xml.Append(@"
    </TileMatrixSet>
  </Contents>
  <ServiceMetadataURL xlink:href=""" + address + @"/wmts/1.0.0/WMTSCapabilities.xml""/>
</Capabilities>
");
            return xml.ToString();
        }
    }
}
