/*
 * Checks the web tiled layer against the local tile server. Connect reads the layer, its extent
 * and its spatial reference from the capabilities. Draw picks the tile matrix nearest the map
 * scale, caches the covering tiles with world files and draws each tile at its corner, and draws
 * nothing when the layer is hidden, off the focus map, out of its scale range or not connected.
 * Save and Load round-trip the settings and reconnect the layer. Layer builds each layer on its
 * own map the way the command does, and Draw records on a DisplayClass what gets drawn.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Xunit;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.Tests
{
    public class LayerTests
    {
        /// <summary>
        /// The tests look for cached tiles in this per-user folder, named tile_ followed by the
        /// layer, matrix, column and row.
        /// </summary>
        private static readonly string Cache = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\AppData\Local\ESRI\Local Caches\MapCacheV1\";

        /// <summary>A layer set up as the command sets it up, on a focus map with the given view.</summary>
        private static WebTiledLayer Layer(string url, string identifier, double scale, double halfWidth)
        {
            IEnvelope extent = new EnvelopeClass();
            // The view is a square centred on 0,0 with sides of 2 × halfWidth map units.
            extent.PutCoords(-halfWidth, -halfWidth, halfWidth, halfWidth);
            var map = new MapClass { Name = "Layers", MapScale = scale, Extent = extent };
            // The name is always "Streets", whatever the identifier, so Save and Load are checked
            // with a name that differs from the layer they load.
            var layer = new WebTiledLayer { WMTSUrl = url, WMTSLayerName = identifier, FocusMapName = map.Name, Name = "Streets", Visible = true };
            layer.AddMap(map);
            return layer;
        }

        private static DisplayClass Draw(ILayer layer)
        {
            var display = new DisplayClass();
            layer.Draw(esriDrawPhase.esriDPGeography, display, null);
            return display;
        }

        [Fact]
        public void Connect_takes_the_layer_its_extent_and_its_spatial_reference_from_the_capabilities()
        {
            WebTiledLayer layer = Layer(Wmts.CapabilitiesUrl, "streets", 5000, 500);
            // The expected corners are the bounding box corners that the server writes.
            Assert.True(layer.Connect());
            Assert.True(layer.Valid);
            Assert.Equal(-20037508.3427892, layer.Extent.XMin);
            Assert.Equal(20037508.3427892, layer.Extent.YMax);
            // The code 3857 lies outside 4000-4999, so the spatial reference stub builds a
            // projected system from it.
            Assert.Equal(3857, Assert.IsType<ProjectedCoordinateSystemClass>(((IGeoDataset)layer).SpatialReference).FactoryCode);

            string file = Path.GetTempFileName();
            File.WriteAllText(file, Wmts.Capabilities().Replace("urn:ogc:def:crs:EPSG::3857", "urn:ogc:def:crs:EPSG::4326"));
            layer = Layer(new Uri(file).AbsoluteUri, "streets", 5000, 500);
            Assert.True(layer.Connect());
            // The code 4326 lies inside 4000-4999 and so yields a geographic system.
            Assert.Equal(4326, Assert.IsType<GeographicCoordinateSystemClass>(((IGeoDataset)layer).SpatialReference).FactoryCode);

            // A CRS without a numeric code leaves the spatial reference unknown and the extent unset.
            File.WriteAllText(file, Wmts.Capabilities().Replace("urn:ogc:def:crs:EPSG::3857", "urn:ogc:def:crs:OGC:1.3:CRS84"));
            layer = Layer(new Uri(file).AbsoluteUri, "streets", 5000, 500);
            Assert.True(layer.Connect());
            Assert.True(layer.Valid);
            Assert.IsType<UnknownCoordinateSystemClass>(((IGeoDataset)layer).SpatialReference);
            Assert.Null(layer.Extent);
            File.Delete(file);

            // A layer that the capabilities do not list still connects, but it gets no extent.
            layer = Layer(Wmts.CapabilitiesUrl, "rivers", 5000, 500);
            Assert.True(layer.Connect());
            Assert.Null(layer.Extent);

            layer = Layer("http://127.0.0.1:" + Wmts.FreePort() + "/wmts/WMTSCapabilities.xml", "streets", 5000, 500);
            // With no server on the port, Connect fails and the layer is marked invalid.
            Assert.False(layer.Connect());
            Assert.False(layer.Valid);
        }

        [Fact]
        public void Draw_caches_the_tiles_that_cover_the_view_with_world_files_and_draws_each_at_its_corner()
        {
            // Matrix 17 (1:4265.46) is nearest to 1:5000 at 0.28 mm pixels; its tiles are 305.748 m wide.
            double size = 256 * 0.00028 * WmtsServer.Server.Scale0 / (1 << 17);
            // Columns start at x = -20037508.34, and each is 305.748 m wide, so column 65536
            // starts at x = 0. The view from -400 to 400 therefore touches columns 65534 (-611.5
            // to -305.7) through 65537. Rows count down from the top edge, so y from 400 to -400
            // gives rows 65534 to 65537: 16 tiles in all.
            int[] tiles = { 65534, 65535, 65536, 65537 };
            var names = tiles.SelectMany(row => tiles.Select(col => new { row, col, name = Cache + "tile_streets_17_" + col + "_" + row })).ToArray();
            foreach (var tile in names)
            {
                File.Delete(tile.name + ".png");
                File.Delete(tile.name + ".pgw");
            }
            WebTiledLayer layer = Layer(Wmts.CapabilitiesUrl, "streets", 5000, 400);
            layer.Connect();

            // World files are written with a point for decimals whatever the culture.
            CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // German culture writes decimals with a comma, so a world file written in the current
            // culture would fail the invariant-culture parse below.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            DisplayClass display;
            try
            {
                display = Draw(layer);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Equal(16, display.Drawn.Count);
            foreach (var tile in names)
            {
                IPoint corner = display.Drawn.Single(d => d.Key == tile.name + ".png").Value;
                // For column 65534, left = -20037508.3427892 + 65534 × 305.748 ≈ -611.5 m.
                double left = -20037508.3427892 + tile.col * size, top = 20037508.3427892 - tile.row * size;
                Assert.Equal(left, corner.X, 6);
                Assert.Equal(top, corner.Y, 6);
                double[] world = File.ReadAllLines(tile.name + ".pgw").Select(l => double.Parse(l, CultureInfo.InvariantCulture)).ToArray();
                // The six lines hold the pixel width, two zero rotation terms, the negative pixel
                // height (rows run downward), then the left and top of the tile.
                Assert.Equal(new[] { size / 256, 0, 0, -size / 256, left, top }, world, new Close());
            }

            // While they are fresh, the same view is drawn again from the cache files, which stay as they were.
            var written = names.SelectMany(t => new[] { t.name + ".png", t.name + ".pgw" }).ToDictionary(f => f, File.GetLastWriteTimeUtc);
            display = Draw(layer);
            Assert.Equal(names.Select(t => t.name + ".png").OrderBy(n => n), display.Drawn.Select(d => d.Key).OrderBy(n => n));
            Assert.All(written, f => Assert.Equal(f.Value, File.GetLastWriteTimeUtc(f.Key)));
        }

        /// <summary>
        /// Equality within an absolute 1e-6. GetHashCode returns 0 for every value, so close values
        /// are never split by their hashes and Equals alone decides.
        /// </summary>
        private class Close : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double a, double b) { return Math.Abs(a - b) < 1e-6; }
            public int GetHashCode(double a) { return 0; }
        }

        /// <summary>
        /// Matrix 16 is at 1:8530.93, matrix 17 at 1:4265.46, matrix 0 at 1:559082264 and matrix 18
        /// at 1:2132.73. 8466 is 65 away from 16 but 4200 away from 17; 1e10 lies above matrix 0
        /// and 1 lies below matrix 18.
        /// </summary>
        [Theory]
        [InlineData(5000, "17")]   // between two matrices, nearer the smaller one
        [InlineData(8466, "16")]   // between two matrices, nearer the larger one
        [InlineData(1e10, "0")]    // above every matrix
        [InlineData(1, "18")]      // below every matrix
        public void Draw_uses_the_matrix_nearest_the_map_scale(double scale, string matrix)
        {
            // The view is only 2 m across, so few tiles are drawn; only their matrix is checked,
            // through the file-name prefix.
            WebTiledLayer layer = Layer(Wmts.CapabilitiesUrl, "streets", scale, 1);
            layer.Connect();

            DisplayClass display = Draw(layer);

            Assert.NotEmpty(display.Drawn);
            Assert.All(display.Drawn, d => Assert.StartsWith(Cache + "tile_streets_" + matrix + "_", d.Key));
        }

        [Fact]
        public void Draw_draws_nothing_hidden_off_the_focus_map_or_out_of_its_scale_range()
        {
            WebTiledLayer layer = Layer(Wmts.CapabilitiesUrl, "streets", 5000, 1);
            layer.Connect();
            layer.Visible = false;
            Assert.Empty(Draw(layer).Drawn);

            layer.Visible = true;
            layer.FocusMapName = "Other";
            Assert.Empty(Draw(layer).Drawn);

            // The minimum scale is the largest denominator drawn, the maximum the smallest.
            layer.FocusMapName = "Layers";
            // At 1:5000 the map is smaller in scale than the 1:1000 limit on the minimum side, so
            // nothing is drawn; swapping the limits puts 5000 inside the range.
            layer.MinimumScale = 1000;
            layer.MaximumScale = 10000;
            Assert.Empty(Draw(layer).Drawn);
            layer.MinimumScale = 10000;
            layer.MaximumScale = 1000;
            Assert.NotEmpty(Draw(layer).Drawn);

            layer = Layer("http://127.0.0.1:" + Wmts.FreePort() + "/wmts/WMTSCapabilities.xml", "streets", 5000, 1);
            Assert.False(layer.Connect());
            // A layer whose Connect failed must draw nothing, even though it is visible and on the
            // focus map.
            Assert.Empty(Draw(layer).Drawn);
        }

        [Fact]
        public void Save_and_Load_restore_the_layer_and_reconnect_it()
        {
            WebTiledLayer layer = Layer(Wmts.CapabilitiesUrl, "terrain", 5000, 1);
            // A fractional maximum checks that the value survives as a double. The minimum is
            // never set and must come back as NaN.
            layer.MaximumScale = 2500.5;
            layer.Connect();
            IVariantStream stream = new VariantStreamClass();
            layer.Save(stream);

            var reopened = new WebTiledLayer();
            // The stub stream reads values back in the order Save wrote them, starting from the
            // first.
            reopened.Load(stream);

            Assert.Equal(Wmts.CapabilitiesUrl, reopened.WMTSUrl);
            Assert.Equal("terrain", reopened.WMTSLayerName);
            Assert.Equal("Layers", reopened.FocusMapName);
            Assert.Equal("Streets", reopened.Name);
            Assert.True(double.IsNaN(reopened.MinimumScale));
            Assert.Equal(2500.5, reopened.MaximumScale);
            Assert.True(reopened.Visible);
            // The reopened layer must be attached to the very same map object, not a copy, and
            // must be valid again without an explicit Connect.
            Assert.Same(layer.Maps.Single(), reopened.Maps.Single());
            Assert.True(reopened.Valid);
            Assert.Equal(layer.Extent.XMax, reopened.Extent.XMax);
            // The persisted ID is the layer class's fixed UID.
            Assert.Equal("{370db524-cb09-4e07-997e-1a66bfebbf63}", reopened.ID.Value);
        }
    }
}
