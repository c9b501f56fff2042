// Stand-in for ArcObjects' DataSourcesRaster library (ArcGIS Desktop can't be had here): a raster workspace is a folder, a dataset an image file in it.
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.DataSourcesRaster
{
    public interface IRasterWorkspace2
    {
        IRasterDataset OpenRasterDataset(string name);
    }

    public interface IRawBlocks
    {
        IRasterInfo RasterInfo { get; }
    }

    public interface IRasterInfo
    {
        IPoint Origin { get; set; }
    }

    public class RasterWorkspaceFactoryClass : IWorkspaceFactory
    {
        public object OpenFromFile(string fileName, int hWnd)
        {
            return new RasterWorkspace(fileName);
        }
    }

    internal class RasterWorkspace : IRasterWorkspace2
    {
        private readonly string folder;

        public RasterWorkspace(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// The folder string is followed directly by the name, as Windows joins a folder path that
        /// ends in a backslash.
        /// </summary>
        public IRasterDataset OpenRasterDataset(string name)
        {
            string path = folder + name;
            if (!File.Exists(path))
                throw new FileNotFoundException("No raster dataset " + name, path);
            return new RasterDataset(path);
        }
    }

    internal class RasterDataset : IRasterDataset, IRawBlocks, IRasterInfo, IGeoDatasetSchemaEdit
    {
        public readonly string Path;
        public ISpatialReference SpatialReference;

        public RasterDataset(string path)
        {
            Path = path;
        }

        public IRasterInfo RasterInfo
        {
            get { return this; }
        }

        public IPoint Origin { get; set; }

        public bool CanAlterSpatialReference
        {
            get { return true; }
        }

        public void AlterSpatialReference(ISpatialReference spatialReference)
        {
            SpatialReference = spatialReference;
        }
    }
}
