// Stand-in for ArcObjects' Carto library (ArcGIS Desktop can't be had here): only what the extension and the host call.
using System.Collections.Generic;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    public interface IMap
    {
        string Name { get; }
        double MapScale { get; }
        void AddLayer(ILayer layer);
    }

    public interface IActiveView
    {
        IEnvelope Extent { get; }
    }

    public class MapClass : IMap, IActiveView
    {
        public string Name { get; set; }
        public double MapScale { get; set; }
        public IEnvelope Extent { get; set; }
        public readonly List<ILayer> Layers = new List<ILayer>();

        public void AddLayer(ILayer layer)
        {
            Layers.Add(layer);
        }
    }

    public interface ILayer
    {
        string Name { get; set; }
        bool Visible { get; set; }
        bool Valid { get; }
        double MinimumScale { get; set; }
        double MaximumScale { get; set; }
        ISpatialReference SpatialReference { set; }
        void Draw(esriDrawPhase drawPhase, IDisplay display, ITrackCancel trackCancel);
    }

    public interface ILegendInfo
    {
    }

    public interface ILegendItem
    {
    }

    public interface ILegendGroup
    {
    }

    public interface IRasterLayer : ILayer
    {
        IRasterRenderer Renderer { get; }
        void CreateFromDataset(IRasterDataset dataset);
    }

    /// <summary>Drawing records the dataset's file and origin on the display stand-in.</summary>
    public class RasterLayerClass : IRasterLayer
    {
        private IRasterDataset dataset;

        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public bool Valid { get { return dataset != null; } }
        public double MinimumScale { get; set; }
        public double MaximumScale { get; set; }
        public ISpatialReference SpatialReference { private get; set; }
        public IRasterRenderer Renderer { get; } = new RasterRendererClass();

        public void CreateFromDataset(IRasterDataset dataset)
        {
            this.dataset = dataset;
        }

        /// <summary>
        /// ArcObjects' RasterLayer draws the raster on the display. This stub only records the
        /// dataset's file path and origin in the display's Drawn list, and it ignores the draw
        /// phase and cancel tracker.
        /// </summary>
        public void Draw(esriDrawPhase drawPhase, IDisplay display, ITrackCancel trackCancel)
        {
            var raster = (DataSourcesRaster.RasterDataset)dataset;
            ((DisplayClass)display).Drawn.Add(new KeyValuePair<string, IPoint>(raster.Path, raster.Origin));
        }
    }

    public interface IRasterRenderer
    {
        rstResamplingTypes ResamplingType { get; set; }
        void Update();
    }

    public interface IRasterStretch
    {
        esriRasterStretchTypesEnum StretchType { get; set; }
    }

    public interface IRasterStretch3
    {
        bool UseGamma { get; set; }
    }

    public enum esriRasterStretchTypesEnum
    {
        esriRasterStretch_None = 0
    }

    public interface IRasterRGBRenderer2
    {
        int AlphaBandIndex { get; set; }
        bool UseAlphaBand { get; set; }
    }

    public class RasterRendererClass : IRasterRenderer, IRasterStretch, IRasterStretch3, IRasterRGBRenderer2
    {
        public rstResamplingTypes ResamplingType { get; set; }
        public esriRasterStretchTypesEnum StretchType { get; set; }
        public bool UseGamma { get; set; }
        public int AlphaBandIndex { get; set; }
        public bool UseAlphaBand { get; set; }

        /// <summary>
        /// In ArcObjects, Update applies renderer property changes; here it does nothing.
        /// </summary>
        public void Update()
        {
        }
    }
}
