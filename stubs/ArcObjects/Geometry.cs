// Stand-in for ArcObjects' Geometry library (ArcGIS Desktop can't be had here): only what the extension and the host call.
using System;

namespace ESRI.ArcGIS.Geometry
{
    public interface ISpatialReference
    {
        /// <summary>The EPSG code the system was made from; 0 for an unknown system.</summary>
        int FactoryCode { get; }
        void GetFalseOriginAndUnits(out double falseX, out double falseY, out double xyUnits);
    }

    public class UnknownCoordinateSystemClass : ISpatialReference
    {
        public int FactoryCode { get; protected set; }

        /// <summary>
        /// Gives zeros for every system in this stub, whereas ArcObjects reports the reference's
        /// own false origin and XY units.
        /// </summary>
        public void GetFalseOriginAndUnits(out double falseX, out double falseY, out double xyUnits)
        {
            falseX = 0;
            falseY = 0;
            xyUnits = 0;
        }
    }

    public class GeographicCoordinateSystemClass : UnknownCoordinateSystemClass
    {
        public GeographicCoordinateSystemClass(int code) { FactoryCode = code; }
    }

    public class ProjectedCoordinateSystemClass : UnknownCoordinateSystemClass
    {
        public ProjectedCoordinateSystemClass(int code) { FactoryCode = code; }
    }

    public interface ISpatialReferenceFactory
    {
        ISpatialReference CreateGeographicCoordinateSystem(int code);
        ISpatialReference CreateProjectedCoordinateSystem(int code);
    }

    /// <summary>Codes 4000-4999 make a geographic system, other positive codes a projected one.</summary>
    public class SpatialReferenceEnvironmentClass : ISpatialReferenceFactory
    {
        /// <summary>
        /// Any code in the range gives a system here with no definition behind it, whereas
        /// ArcObjects builds only systems it has a definition for and fails on other codes.
        /// </summary>
        public ISpatialReference CreateGeographicCoordinateSystem(int code)
        {
            if (code < 4000 || code > 4999)
                throw new ArgumentException("Not a geographic coordinate system code: " + code);
            return new GeographicCoordinateSystemClass(code);
        }

        public ISpatialReference CreateProjectedCoordinateSystem(int code)
        {
            if (code <= 0 || (code >= 4000 && code <= 4999))
                throw new ArgumentException("Not a projected coordinate system code: " + code);
            return new ProjectedCoordinateSystemClass(code);
        }
    }

    public interface IEnvelope
    {
        double XMin { get; }
        double YMin { get; }
        double XMax { get; }
        double YMax { get; }
        void PutCoords(double xMin, double yMin, double xMax, double yMax);
    }

    public class EnvelopeClass : IEnvelope
    {
        public double XMin { get; private set; }
        public double YMin { get; private set; }
        public double XMax { get; private set; }
        public double YMax { get; private set; }

        public void PutCoords(double xMin, double yMin, double xMax, double yMax)
        {
            XMin = xMin;
            YMin = yMin;
            XMax = xMax;
            YMax = yMax;
        }
    }

    public interface IPoint
    {
        double X { get; }
        double Y { get; }
        void PutCoords(double x, double y);
    }

    public class PointClass : IPoint
    {
        public double X { get; private set; }
        public double Y { get; private set; }

        public void PutCoords(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
