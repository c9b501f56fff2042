// Stand-in for ArcMap's Framework and ArcMapUI libraries (ArcGIS Desktop can't be had here): an ArcMap application and its document.
using ESRI.ArcGIS.Carto;

namespace ESRI.ArcGIS.Framework
{
    public interface IApplication
    {
        object Document { get; }
    }
}

namespace ESRI.ArcGIS.ArcMapUI
{
    public interface IMxApplication
    {
    }

    public interface IMxDocument
    {
        IMap FocusMap { get; }
    }

    public class MxApplicationClass : Framework.IApplication, IMxApplication
    {
        public object Document { get; set; }
    }

    public class MxDocumentClass : IMxDocument
    {
        public IMap FocusMap { get; set; }
    }
}
