/*
 * Checks that Capabilities.Load turns a WMTS capabilities XML document into its object model:
 * layers, the tile matrix set, service identification and provider, and operations metadata. The
 * first two tests fetch the document from the local server through Wmts.Capabilities(). The third
 * test passes inline XML to show that missing elements become empty strings or empty arrays, while
 * malformed XML throws.
 */
using System.Linq;
using System.Xml;
using BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration;
using Xunit;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.Tests
{
    public class ModelTests
    {
        [Fact]
        public void Load_reads_the_layers_and_the_tile_matrix_set()
        {
            var capabilities = new Capabilities();
            // Fetching the document triggers Wmts' static constructor, which starts the local
            // server before the first request.
            Assert.True(capabilities.Load(Wmts.Capabilities()));

            Layer[] layers = capabilities.CEContents.CELLayer;
            // Layers come back in document order, so index 0 is Streets.
            Assert.Equal(new[] { "Streets", "Terrain" }, layers.Select(l => l.CETitle.EVTitle));
            Assert.Equal(new[] { "streets", "terrain" }, layers.Select(l => l.CEIdentifier.EVIdentifier));
            Layer streets = layers[0];
            Assert.Equal("default", streets.CEStyle.CEIdentifier.EVIdentifier);
            Assert.Equal("WebMercator", streets.CETileMatrixSetLink.CELTileMatrixSet.Single().EVTileMatrixSet);
            // The resource URL template keeps its placeholders literally; Load does not substitute
            // them.
            Assert.Equal(Wmts.Root + "tile/streets/{Style}/{TileMatrixSet}/{TileMatrix}/{TileRow}/{TileCol}.png",
                streets.CELResourceURL.Single().ATemplate);
            Assert.Equal("urn:ogc:def:crs:EPSG::3857", streets.CEBoundingBox.ACrs);
            // The corners stay as the raw space-separated "x y" text and are not parsed into
            // numbers.
            Assert.Equal("-20037508.3427892 -20037508.3427892", streets.CEBoundingBox.CELowerCorner.EVLowerCorner);
            Assert.Equal("20037508.3427892 20037508.3427892", streets.CEBoundingBox.CEUpperCorner.EVUpperCorner);

            TileMatrixSet set = capabilities.CEContents.CETileMatrixSet;
            Assert.Equal("WebMercator", set.CEIdentifier.EVIdentifier);
            // There are 19 matrices, identified "0" through "18".
            Assert.Equal(Enumerable.Range(0, 19).Select(z => z.ToString()), set.CELTileMatrix.Select(m => m.CEIdentifier.EVIdentifier));
            // The level-2 denominator is the level-0 value divided by 4, about 139770566.007,
            // because each level halves it; the comparison uses 6 decimal places.
            Assert.Equal(559082264.0287178 / 4, set.CELTileMatrix[2].CEScaleDenominator.EVScaleDenominator, 6);
        }

        [Fact]
        public void Load_reads_the_service_its_provider_and_its_operations()
        {
            var capabilities = new Capabilities();
            capabilities.Load(Wmts.Capabilities());

            ServiceIdentification service = capabilities.CEServiceIdentification;
            Assert.Equal("Local WMTS", service.CETitle.EVTitle);
            Assert.Equal("Replacement tile service on this machine", service.CEAbstract.EVAbstract);
            Assert.Equal("none", service.CEAccessConstraints.EVAccessConstraints);
            Assert.Equal("wmts@localhost", capabilities.CEServiceProvider.CEServiceContact.CEContactInfo.EVContactInfo);

            Operation[] operations = capabilities.CEOperationsMetadata.CELOperation;
            Assert.Equal(new[] { "GetCapabilities", "GetTile" }, operations.Select(o => o.AName));
            // operations[1] is GetTile, and Single also asserts that it has exactly one Get
            // endpoint.
            Get get = operations[1].CEDCP.CEHTTP.CELGet.Single();
            Assert.Equal(Wmts.Root, get.AHref);
            Assert.Equal("GetEncoding", get.CEConstraint.AName);
            Assert.Equal("RESTful", get.CEConstraint.CELValue.Single().EVValue);
            // The service metadata URL sits under "1.0.0/", unlike CapabilitiesUrl, so the two are
            // not interchangeable.
            Assert.Equal(Wmts.Root + "1.0.0/WMTSCapabilities.xml", capabilities.CEServiceMetadataURL.AHref);
        }

        [Fact]
        public void Missing_parts_give_empty_values_and_malformed_text_throws()
        {
            var capabilities = new Capabilities();
            // A namespace-free document holding only a layer identifier still loads and returns
            // true.
            Assert.True(capabilities.Load("<Capabilities><Contents><Layer><Identifier>a</Identifier></Layer></Contents></Capabilities>"));

            Assert.Equal("", capabilities.CEServiceIdentification.CEAbstract.EVAbstract);
            Assert.Equal("", capabilities.CEServiceProvider.CEServiceContact.CEContactInfo.EVContactInfo);
            // A missing section gives an empty array rather than null, so callers can enumerate it
            // without a null check.
            Assert.Empty(capabilities.CEOperationsMetadata.CELOperation);
            Layer layer = capabilities.CEContents.CELLayer.Single();
            Assert.Equal("a", layer.CEIdentifier.EVIdentifier);
            Assert.Equal("", layer.CEBoundingBox.ACrs);
            Assert.Equal("", layer.CEBoundingBox.CELowerCorner.EVLowerCorner);
            Assert.Empty(capabilities.CEContents.CETileMatrixSet.CELTileMatrix);

            // The layer array is non-null even before Load is called.
            Assert.NotNull(new Capabilities().CEContents.CELLayer);
            // An unclosed root element makes Load throw instead of returning false.
            Assert.ThrowsAny<XmlException>(() => new Capabilities().Load("<Capabilities>"));
        }
    }
}
