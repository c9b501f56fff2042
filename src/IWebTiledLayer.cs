/*
 * Declares a COM interface, bound through IUnknown under a fixed GUID, for a layer that holds a
 * WMTS URL, a layer name, a set of maps and a focus map name, and exposes a read-only WMTS string
 * and loaded flag.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;

namespace BraleMex.ArcGIS.WebTiledLayerExtension
{
    /// <summary>
    /// COM clients find this interface by its GUID, so changing the GUID breaks existing
    /// registrations.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation)]
    [Guid("8575F587-3320-446D-97E2-4E3A4DCCED43")]
    public interface IWebTiledLayer
    {
        [DispId(91)]
        string WMTSUrl { get; set; }

        [DispId(92)]
        string WMTSLayerName { get; set; }

        [DispId(93)]
        ESRI.ArcGIS.Carto.IMap[] Maps { get; set; }

        [DispId(94)]
        string FocusMapName { get; set; }

        /// <summary>
        /// WMTS and WMTSLoaded have only getters, so callers can read them but not assign them
        /// here.
        /// </summary>
        [DispId(95)]
        string WMTS { get; }

        [DispId(96)]
        bool WMTSLoaded { get; }

        bool Connect();

        void AddMap(ESRI.ArcGIS.Carto.IMap map);
    }
}
