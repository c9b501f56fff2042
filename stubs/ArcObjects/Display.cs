// Stand-in for ArcObjects' Display library (ArcGIS Desktop can't be had here): a display that records what is drawn on it.
using System.Collections.Generic;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Display
{
    public interface IDisplay
    {
    }

    public class DisplayClass : IDisplay
    {
        /// <summary>The raster files drawn, each with the origin it was drawn at, in drawing order.</summary>
        public readonly List<KeyValuePair<string, IPoint>> Drawn = new List<KeyValuePair<string, IPoint>>();
    }
}
