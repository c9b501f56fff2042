// Stand-in for ArcObjects' Geodatabase library (ArcGIS Desktop can't be had here): only what the extension and the host call.
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public interface IGeoDataset
    {
        IEnvelope Extent { get; }
        ISpatialReference SpatialReference { get; }
    }

    public interface IWorkspaceFactory
    {
        object OpenFromFile(string fileName, int hWnd);
    }

    public interface IRasterDataset
    {
    }

    public interface IGeoDatasetSchemaEdit
    {
        bool CanAlterSpatialReference { get; }
        void AlterSpatialReference(ISpatialReference spatialReference);
    }

    public enum rstResamplingTypes
    {
        RSP_NearestNeighbor = 0
    }
}
