using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using System.Net;
using System.IO;
using BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration;
using ESRI.ArcGIS.DataSourcesRaster;

namespace BraleMex.ArcGIS.WebTiledLayerExtension
{
    /// <summary>
    /// <para> Layer drawing the tiles of a WMTS layer </para>
    /// </summary> 
    [Guid("370db524-cb09-4e07-997e-1a66bfebbf63")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("WebTiledLayerExtension.WebTiledLayer")]
    public class WebTiledLayer : IWebTiledLayer, ILayer, IGeoDataset, IPersistVariant, ILegendInfo
    {
        /// <summary>
        /// Variable for property WMTSUrl
        /// </summary>
        private string wmtsURL;
        /// <summary>
        /// Variable for property WMTSLayerName
        /// </summary>
        private string wmtsLayerName;        
        /// <summary>
        /// Variable for property WMTSMap
        /// </summary>
        private List<IMap> maps;
        /// <summary>
        /// Variable for property FocusMapName
        /// </summary>
        private string focusMapName;

        /// <summary>
        /// Variable for property WMTS
        /// </summary>
        private string wmts;

        /// <summary>
        /// Variable for property WMTSLoaded
        /// </summary>
        private bool wmtsLoaded;

        /// <summary>
        /// Variable for property Cached
        /// </summary>
        private bool cached;

        /// <summary>
        /// Variable for property MaximumScale
        /// </summary>
        private double maximumScale;

        /// <summary>
        /// Variable for property MinimumScale
        /// </summary>
        private double minimumScale;

        /// <summary>
        /// Variable for property Name
        /// </summary>
        private string name;

        /// <summary>
        /// Variable for property ShowTips
        /// </summary>
        private bool showTips;

        /// <summary>
        /// Variable for property SpatialReference
        /// </summary>
        private ISpatialReference spatialReference;

        /// <summary>
        /// Variable for property SupportedDrawPhases
        /// </summary>
        private int supportedDrawPhases;

        /// <summary>
        /// Variable for property Valid
        /// </summary>
        private bool valid;

        /// <summary>
        /// Variable for property Visible
        /// </summary>
        private bool visible;

        /// <summary>
        /// Variable for property Extent
        /// </summary>
        private IEnvelope extent;

        /// <summary>
        /// Variable for property ID
        /// </summary>
        private UID uid;

        /// <summary>
        /// Variable for ILegendInfo property LegendGroupCount
        /// </summary>
        private int legendGroupCount;
        /// <summary>
        /// Variable for ILegendInfo property LegendItem
        /// </summary>
        private ILegendItem legendItem;
        /// <summary>
        /// Variable for ILegendInfo property SymbolsAreGraduated
        /// </summary>
        private bool symbolsAreGraduated;

        /// <summary>
        /// Variable for properties WMTSConfiguration and Configuration of ILegendInfo
        /// </summary>
        private Capabilities wmtsConfig;
        /// <summary>
        /// Variable for Used WMTS Layer
        /// </summary>
        private Layer usedLayer;
        /// <summary>
        /// Variable for Used WMTS Tile Matrix Set Name
        /// </summary>
        private string usedTileMatrixSetName;
        /// <summary>
        /// Variable for Used WMTS Tile Matrix Set
        /// </summary>
        private TileMatrixSet usedTileMatrixSet;
        
        public WebTiledLayer()
        {
            // Default values for properties of class
            wmtsURL = "";
            wmtsLayerName = "";
            wmts = "";
            wmtsLoaded = false;
            cached = false;
            maximumScale = double.NaN;
            minimumScale = double.NaN;
            name = "";
            showTips = false;
            // This default lets IGeoDataset.SpatialReference return a value before Connect has
            // found an EPSG code.
            spatialReference = new UnknownCoordinateSystemClass(); // This is used as the default for unknown or non-existant spatial references
            supportedDrawPhases = 0;
            valid = false;
            visible = false;
            extent = null; // Beware with the empty envelope to not use an empty envelope. In some controls the layer then is not drawn (f.e. in the locator)
            uid = new UIDClass();
            legendGroupCount = 0;
            legendItem = null;
            symbolsAreGraduated = false;
            wmtsConfig = new Capabilities();
        }

        /// <summary>
        /// RasterWorkspace from a file specified by path
        /// (in our case the cached tiles path).
        /// </summary>
        /// <param name="sPath">path of the file</param>
        /// <returns>IRasterWorkspace2</returns>
        private IRasterWorkspace2 OpenRasterWorkspace(string sPath)
        {
            IWorkspaceFactory workspacefactory = new RasterWorkspaceFactoryClass();
            try
            {
                // Any failure to open the cache folder as a raster workspace is reported as null.
                return workspacefactory.OpenFromFile(sPath, 0) as IRasterWorkspace2;
            }
            catch
            {
                return null;
            }
        }
        #region IWebTiledLayer

        /// <summary>
        /// <para>URL to the web tiled layer archive WMTS</para>
        /// </summary>
        public string WMTSUrl
        {
            get { return wmtsURL; }
            set { wmtsURL = value; }
        }

        /// <summary>
        /// <para>WMTS Layer name</para>
        /// </summary>
        public string WMTSLayerName
        {
            get { return wmtsLayerName; }
            set { wmtsLayerName = value; }
        }
        

        /// <summary>
        /// <para>Maps to handle tiled layer</para>
        /// </summary>
        public IMap[] Maps
        {
            get { 
                // Returns null until Maps has been set, AddMap has been called, or Load has run.
                // Otherwise it returns a new array each time.
                if (maps != null)
                {
                    return maps.ToArray();
                }
                return null;
            }
            set {
                // The setter replaces the list with a new one, and a null value leaves an empty
                // list.
                maps = new List<IMap>();
                if (value != null)
                {
                    foreach (IMap map in value)
                    {
                        maps.Add(map);
                    }
                }
            }
        }
        /// <summary>
        /// <para>Maps with focus from all Maps</para>
        /// </summary>
        public string FocusMapName {
            get { return focusMapName; }
            set { focusMapName = value; }
        }

      

        /// <summary>
        /// <para>Gets a String representation of the web service archive.</para>
        /// </summary>  
        public string WMTS
        {
            get { return wmts; }
        }

        /// <summary>
        /// <para>Indicates whether the configuration under WMTSUrl was loaded.</para>
        /// </summary>  
        public bool WMTSLoaded
        {
            get { return wmtsLoaded; }
        }

        /// <summary>
        /// <para> Loads the WMTS specified with WMTSUrl</para>
        /// </summary> 
        public bool Connect()
        {
            // load configuration
            try
            {
                WebRequest req = WebRequest.Create(wmtsURL);
                req.Proxy = WebRequest.GetSystemWebProxy();
                string retString;
                using (WebResponse response = req.GetResponse())
                {
                    Stream stream = response.GetResponseStream();
                    Encoding encoding = System.Text.Encoding.GetEncoding("utf-8");
                    StreamReader reader = new StreamReader(stream, encoding);
                    retString = reader.ReadToEnd();
                    reader.Close();
                }

                wmts = retString;
                wmtsLoaded = true;

                if (wmtsConfig == null)
                {
                    wmtsConfig = new Capabilities();
                }
                // wmtsLoaded is already true at this point, so if parsing throws, the catch below
                // resets it.
                wmtsConfig.Load(wmts);
            }
            catch
            {
                // On failure the previously loaded wmtsConfig is kept and is still searched below.
                wmts = "";
                wmtsLoaded = false;
            }
            #region Sets additional properties
            // Valid mirrors whether the capabilities were fetched. The draw phase and the ID are
            // set even when loading failed.
            valid = wmtsLoaded;
            supportedDrawPhases = (int)esriDrawPhase.esriDPGeography;
            legendGroupCount = 0;
            symbolsAreGraduated = false;
            legendItem = null;            
            uid = new UIDClass();
            uid.Value = "{370db524-cb09-4e07-997e-1a66bfebbf63}";
            #endregion
            // get used layer
            usedLayer = null;
            foreach (Layer layer in wmtsConfig.CEContents.CELLayer)
            {
                if (layer.CEIdentifier.EVIdentifier == wmtsLayerName)
                {
                    usedLayer = layer;
                    break;
                }
            }
            #region Init extent and spatialReference
            if (usedLayer != null)
            {
                // find used Tile Matrix Set
                usedTileMatrixSetName = "";
                usedTileMatrixSet = null;
                // Only the first TileMatrixSetLink of the layer is considered.
                foreach (TileMatrixSetElement tileMatrixSet in usedLayer.CETileMatrixSetLink.CELTileMatrixSet) // gets all sets
                {
                    usedTileMatrixSetName = tileMatrixSet.EVTileMatrixSet;
                    break;
                }
                // The linked set is used only when its name matches the single TileMatrixSet held
                // in the contents. Otherwise extent and spatialReference keep their previous
                // values.
                if (!string.IsNullOrEmpty(usedTileMatrixSetName) && usedTileMatrixSetName == wmtsConfig.CEContents.CETileMatrixSet.CEIdentifier.EVIdentifier)
                {
                    usedTileMatrixSet = wmtsConfig.CEContents.CETileMatrixSet;
                }
                if (usedTileMatrixSet != null)
                {
                    #region Initializes spatialReference
                    // find spatialReference with EPSG-number
                    BoundingBox bb = null;
                    // The layer's own bounding box takes precedence over the tile matrix set's box
                    // for the CRS.
                    if ((usedLayer.CEBoundingBox != null) && (!string.IsNullOrEmpty(usedLayer.CEBoundingBox.ACrs)))
                    {
                        bb = usedLayer.CEBoundingBox;
                    } else if ((usedTileMatrixSet.CEBoundingBox != null) && (!string.IsNullOrEmpty(usedTileMatrixSet.CEBoundingBox.ACrs))) {
                        bb = usedTileMatrixSet.CEBoundingBox;
                    }
                    if (bb != null)
                    {
                        // get epsg-number from bounding box
                        string crs = bb.ACrs;
                        // This takes the text after the last colon. For example,
                        // "urn:ogc:def:crs:EPSG::3857" gives "3857", and a bare "3857" is used as
                        // it stands.
                        int lastColonIndex = crs.LastIndexOf(':');
                        string epsg = "";
                        if (lastColonIndex >= 0)
                        {
                            epsg = crs.Substring(lastColonIndex + 1);
                        }
                        else
                        {
                            epsg = crs;
                        }
                        // A code that is not numeric, such as CRS84, leaves 0, which neither
                        // factory below accepts.
                        int iEpsg;
                        int.TryParse(epsg, out iEpsg);
                        // Initializing spatial reference from epsg
                        ISpatialReferenceFactory srf = new SpatialReferenceEnvironmentClass();
                        ISpatialReference sr = null;
                        try
                        {
                            // The geographic factory is tried first. If the code is not a
                            // geographic one, the projected factory is tried next.
                            sr = srf.CreateGeographicCoordinateSystem(iEpsg);
                        }
                        catch
                        {
                            sr = null;
                        }
                        #region Try projected coordinate system in case no spatial reference has been created through geographic epsg
                        if (sr == null)
                        {
                            try
                            {
                                sr = srf.CreateProjectedCoordinateSystem(iEpsg);
                            }
                            catch
                            {
                                sr = null;
                            }
                        }
                        #endregion
                        // When neither factory accepts the code, spatialReference and extent are
                        // left as they were.
                        if (sr != null)
                        {
                            spatialReference = sr;
                            // find min/max-coordinates for bounding box (first for Layer, second for TileMatrixSet)
                            BoundingBox ebb = null;
                            // This uses the same precedence as for the CRS: the layer's box first,
                            // then the tile matrix set's box. Here the corner strings must be
                            // non-empty.
                            if ((usedLayer.CEBoundingBox != null) &&
                                 (usedLayer.CEBoundingBox.CELowerCorner != null) &&
                                (!string.IsNullOrEmpty(usedLayer.CEBoundingBox.CELowerCorner.EVLowerCorner)) && (!string.IsNullOrEmpty(usedLayer.CEBoundingBox.CEUpperCorner.EVUpperCorner)))
                            {
                                ebb = usedLayer.CEBoundingBox;
                            }
                            else if ((usedTileMatrixSet.CEBoundingBox != null) &&
                                      (usedTileMatrixSet.CEBoundingBox.CELowerCorner != null) &&
                                     (!string.IsNullOrEmpty(usedTileMatrixSet.CEBoundingBox.CELowerCorner.EVLowerCorner)) && (!string.IsNullOrEmpty(usedTileMatrixSet.CEBoundingBox.CEUpperCorner.EVUpperCorner)))
                            {
                                ebb = usedTileMatrixSet.CEBoundingBox;
                            }
                            if (ebb != null)
                            {
                                // get coordinates from bounding box strings
                                string lcStr = ebb.CELowerCorner.EVLowerCorner;
                                string ucStr = ebb.CEUpperCorner.EVUpperCorner;
                                string[] coordSplit = lcStr.Split(' ');
                                string sLowerXMin = coordSplit[0];
                                // The first value is x and the last is y.
                                string sLowerYMin = coordSplit[coordSplit.Length - 1];
                                coordSplit = ucStr.Split(' ');
                                string sUpperXMax = coordSplit[0];
                                string sUpperYMax = coordSplit[coordSplit.Length - 1];
                                // get decimal character, number group character
                                char decChar = ',';
                                char groupChar = '.';
                                // Under a culture that uses a comma as the decimal separator,
                                // "12,5" parses as 12.5. Otherwise the comma is read as a group
                                // separator and the result is 125. The chosen pair maps the other
                                // separator onto the culture's decimal character before parsing.
                                if (Convert.ToDouble("12,5") != 12.5)
                                {
                                    decChar = '.';
                                    groupChar = ',';
                                }
                                double lowerXMin = Convert.ToDouble(sLowerXMin.Replace(groupChar, decChar));
                                double lowerYMin = Convert.ToDouble(sLowerYMin.Replace(groupChar, decChar));
                                double upperXMax = Convert.ToDouble(sUpperXMax.Replace(groupChar, decChar));
                                double upperYMax = Convert.ToDouble(sUpperYMax.Replace(groupChar, decChar));
                                // Initializing extent of the web tiled layer with bounding box for layer or tile matrix set
                                IEnvelope en = new EnvelopeClass();
                                en.PutCoords(lowerXMin, lowerYMin, upperXMax, upperYMax);
                                extent = en;
                            }
                        }
                    }
                    #endregion
                }
            }
            #endregion
            return wmtsLoaded;
        }

        /// <summary>
        /// <para>Adds a map to the maps</para>
        /// </summary>  
        public void AddMap(IMap map)
        {
            if (map != null)
            {
                // The list is created lazily so that AddMap works before Maps has ever been set.
                if (maps == null)
                {
                    maps = new List<IMap>();
                }
                maps.Add(map);
            }
        }

        /// <summary>
        /// <para>Returns the area of interest</para>
        /// </summary>  
        public IEnvelope AreaOfInterest
        {
            get { return extent; }
        }

        /// <summary>
        /// <para>Indicates whether the layer is cached</para>
        /// </summary>  
        public bool Cached
        {
            get { return cached; }
            set { cached = value; }
        }

        /// <summary>
        /// <para>Draws the layer</para>
        /// </summary> 
        /// <param name="drawPhase">
        /// <para>An esriDrawPhase</para>
        /// </param> 
        /// <param name="display">
        /// <para>An IDisplay</para>
        /// </param> 
        /// <param name="trackCancel">
        /// <para>An ITrackCancel</para>
        /// </param> 
        public void Draw(esriDrawPhase drawPhase, IDisplay display, ITrackCancel trackCancel)
        {
            if (drawPhase == esriDrawPhase.esriDPGeography && this.Visible)
            {
                IMap map = null;
                if (maps != null)
                {
                    foreach (IMap mapI in maps)
                    {
                        // The first map whose name equals focusMapName is drawn against. If none
                        // matches, nothing is drawn.
                        if (mapI.Name == focusMapName)
                        {
                            map = mapI;
                            break;
                        }
                    }
                }
                #region Draw Data From Web Service
                if (map != null && usedLayer != null && usedTileMatrixSet != null)
                {                    
                    // if scale of map is in valid scale range find best matching tiles
                    if (double.IsNaN(minimumScale) || minimumScale == 0 || map.MapScale <= minimumScale)
                    {
                        if (double.IsNaN(maximumScale) || maximumScale == 0 || map.MapScale >= maximumScale)
                        {
                            // init measurements for image size and DPI
                            // when chosing a tile layer make sure it was made with consistent screen DPI values, for instance, measurements for 
                            // OpenStreetmap tile server: .28 mm pixels (which is 90.714285 DPI)
                            double pixSizeMM = .28;
                            double inInMM = 25.4;
                            // 25.4 mm per inch over 0.28 mm per pixel gives about 90.714 pixels
                            // per inch. This is the pixel size that WMTS scale denominators
                            // assume.
                            double inInPix = inInMM / pixSizeMM;
                            double displayDPI = 96;
                            // 96 / 90.714 ≈ 1.0583. This is the ratio between the display's DPI
                            // and the DPI the tile scales were computed for.
                            double reverseMapScaleFactor = displayDPI / inInPix;
                            // get best matching scale
                            double desiredScale = map.MapScale / reverseMapScaleFactor;
                            TileMatrix compareTileMatrix = null;
                            TileMatrix bestMatchingTileMatrix = null;
                            // The tile matrices are expected in order from largest to smallest
                            // scale denominator. The loop stops at the first matrix at or below
                            // the desired scale. It then compares that matrix with the previous,
                            // larger one and keeps whichever is closer. On a tie it keeps the
                            // smaller denominator.
                            foreach (TileMatrix tileMatrix in usedTileMatrixSet.CELTileMatrix)
                            {
                                // Matrices with a denominator above the desired scale are only
                                // remembered as the comparison candidate for the next iteration.
                                if (tileMatrix.CEScaleDenominator.EVScaleDenominator <= desiredScale)
                                {
                                    // compare difference of scales of current and comparison matrix
                                    double biggerFrac = desiredScale - tileMatrix.CEScaleDenominator.EVScaleDenominator;
                                    double smallerFrac = double.NaN;
                                    if (compareTileMatrix != null)
                                    {
                                        smallerFrac = compareTileMatrix.CEScaleDenominator.EVScaleDenominator - desiredScale;
                                        if (biggerFrac <= smallerFrac)
                                        {
                                            bestMatchingTileMatrix = tileMatrix;
                                            break;
                                        }
                                        else
                                        {
                                            bestMatchingTileMatrix = compareTileMatrix;
                                            break;
                                        }

                                    }
                                    // When no earlier matrix exists, the first matrix is already
                                    // at or below the desired scale, so it is the closest match
                                    // available.
                                    bestMatchingTileMatrix = tileMatrix;
                                    break;
                                }
                                compareTileMatrix = tileMatrix;
                            }
                            // if no best matching tile could be found take first or last
                            if (bestMatchingTileMatrix == null && usedTileMatrixSet.CELTileMatrix.Length > 0 && compareTileMatrix != null)
                            {
                                bestMatchingTileMatrix = compareTileMatrix;
                            }
                            else if (bestMatchingTileMatrix == null && usedTileMatrixSet.CELTileMatrix.Length>0)
                            {
                                bestMatchingTileMatrix = usedTileMatrixSet.CELTileMatrix[0];
                            }
                            #region Draws best matching tile and fills empty space with normal tiles (no blurring)
                            if (bestMatchingTileMatrix != null)
                            {
                                // This is the on-screen width of one tile in metres at 96 DPI. For
                                // example, 256 px / 96 × 0.0254 ≈ 0.0677 m.
                                double widthMeterInPix = (bestMatchingTileMatrix.CETileWidth.EVTileWidth / displayDPI) * inInMM / 1000;
                                double tileDistanceK = bestMatchingTileMatrix.CEScaleDenominator.EVScaleDenominator * reverseMapScaleFactor;
                                // This is the ground width of one tile in map units. For example,
                                // 0.0677 m × 5000 × 1.0583 ≈ 358.4, which equals 256 × 0.00028 ×
                                // 5000.
                                double tileDistance = widthMeterInPix * tileDistanceK;
                                // get top-left corner
                                string topleft = bestMatchingTileMatrix.CETopLeftCorner.EVTopLeftCorner;
                                string[] topleftArr = topleft.Split(' ');
                                // get decimal character, number group character
                                char decChar = ',';
                                char groupChar = '.';
                                // This uses the same culture test as in Connect, so the top-left
                                // corner strings are parsed the same way as the bounding box
                                // strings.
                                if (Convert.ToDouble("12,5") != 12.5)
                                {
                                    decChar = '.';
                                    groupChar = ',';
                                }
                                // get false origin and units
                                double origFalseEasting = 0;
                                double origFalseNorthing = 0;
                                double origUnits = 0;
                                try
                                {
                                    spatialReference.GetFalseOriginAndUnits(out origFalseEasting, out origFalseNorthing, out origUnits);
                                }
                                catch
                                {
                                    origFalseEasting = 0;
                                    origFalseNorthing = 0;
                                    origUnits = 0;
                                }
                                double topleftx = Convert.ToDouble(topleftArr[0].Replace(groupChar, decChar));
                                // The first value is taken as x and the last as y, so any values
                                // between them are ignored.
                                double toplefty = Convert.ToDouble(topleftArr[topleftArr.Length-1].Replace(groupChar, decChar));
                                // get extents of active view in spatial reference
                                double axMin = ((IActiveView)map).Extent.XMin;
                                double ayMax = ((IActiveView)map).Extent.YMax;
                                double axMax = ((IActiveView)map).Extent.XMax;
                                double ayMin = ((IActiveView)map).Extent.YMin;
                                // calculate extent to left-top corner
                                //      left
                                double leftDifX = axMin - topleftx;
                                //      top
                                double topDifY = toplefty - ayMax;
                                // distances in tile image space
                                double leftTileImg = leftDifX / tileDistance;
                                double topTileImg = topDifY / tileDistance;
                                // calculate extent to bottom-right corner
                                //      right
                                double rightDifX = axMax - topleftx;
                                //      bottom
                                double bottomDifY = toplefty - ayMin;
                                // distances in tile image space
                                double rightTileImg = rightDifX / tileDistance;
                                double bottomTileImg = bottomDifY / tileDistance;
                                // calculate for how many number of tiles each must be
                                // in each direction from the right+bottom corner of the active view
                                //      left
                                int leftMin = Convert.ToInt32(Math.Floor(leftTileImg));
                                //      top
                                int topMin = Convert.ToInt32(Math.Floor(topTileImg));
                                //      right
                                int rightMax = Convert.ToInt32(Math.Floor(rightTileImg));
                                //      bottom
                                int bottomMax = Convert.ToInt32(Math.Floor(bottomTileImg));
                                // try out all resource urls
                                foreach (ResourceURL resUrl in usedLayer.CELResourceURL)
                                {
                                    // flag to check successfull drawing of tile
                                    bool success = false;
                                    // get url to all tiles
                                    string url = resUrl.ATemplate; // base url to all tiles
                                    url = url.Replace("{Style}", usedLayer.CEStyle.CEIdentifier.EVIdentifier); // replace style
                                    url = url.Replace("{TileMatrixSet}", usedTileMatrixSet.CEIdentifier.EVIdentifier); // replace tile matrix set
                                    url = url.Replace("{TileMatrix}", bestMatchingTileMatrix.CEIdentifier.EVIdentifier); // replace tile matrix
                                    string urlBase = url;
                                    // start drawing tiles (of which format must be in RGBA, PNG was tested positivly, JPG/JPEG should work)
                                    for (int tileRow = topMin; tileRow <= bottomMax; tileRow++)
                                    {
                                        for (int tileCol = leftMin; tileCol <= rightMax; tileCol++)
                                        {
                                            // The row and column placeholders are replaced on a
                                            // fresh copy of urlBase each time, so the values from
                                            // the previous tile are never carried over.
                                            url = urlBase.Replace("{TileRow}", tileRow.ToString()); // replace tile matrix row
                                            url = url.Replace("{TileCol}", tileCol.ToString()); // replace tile matrix column
                                            #region request url. if successfull draw tile, saved cache x- and y- coordinates
                                            HttpWebRequest urlReq = (HttpWebRequest)WebRequest.Create(url);
                                            urlReq.Proxy = WebRequest.GetSystemWebProxy();
                                            try
                                            {
                                                using (HttpWebResponse urlResp = (HttpWebResponse)urlReq.GetResponse())
                                                {
                                                    #region download tile and cache if necessary
                                                    bool draw = false;
                                                    string expRespAttr = urlResp.GetResponseHeader("Expires");
                                                    bool cachedOutdatedFound = false;
                                                    DateTime cachedOutdatedDT;
                                                    try
                                                    {
                                                        cachedOutdatedDT = Convert.ToDateTime(expRespAttr);
                                                    }
                                                    catch
                                                    {
                                                        cachedOutdatedDT = DateTime.MinValue;
                                                        cachedOutdatedFound = true;
                                                    }
                                                    // This is the remaining lifetime given by the
                                                    // Expires header. A missing or unparseable header
                                                    // sets cachedOutdatedFound, which forces a new
                                                    // download.
                                                    TimeSpan invalidDT = cachedOutdatedDT - DateTime.Now;
                                                    // download to user profile directory
                                                    string tileExFormat = resUrl.AFormat;
                                                    string imgFormat = ".png";
                                                    string wldFormat = ".pgw";
                                                    // Any format other than JPEG is stored under the PNG
                                                    // and PGW extensions.
                                                    if (tileExFormat.ToLower() == "image/jpeg" || tileExFormat.ToLower() == "image/jpg")
                                                    {
                                                        imgFormat = ".jpg";
                                                        wldFormat = ".jgw";
                                                    }
                                                    string userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                                                    // Tiles are stored directly in this folder under
                                                    // names built from the layer, the matrix, the column
                                                    // and the row, so different matrices do not
                                                    // overwrite each other.
                                                    string cachedPath = userProfile + @"\AppData\Local\ESRI\Local Caches\MapCacheV1\";
                                                    string cachedBaseFile = "tile_" + usedLayer.CEIdentifier.EVIdentifier + "_" + bestMatchingTileMatrix.CEIdentifier.EVIdentifier + "_" + tileCol + "_" + tileRow;
                                                    // tile files are kept directly inside the cache folder
                                                    if (cachedBaseFile.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                                                    {
                                                        continue;
                                                    }
                                                    string cachedFile = cachedBaseFile + imgFormat;
                                                    string cachedAttrInfo = cachedBaseFile + wldFormat;
                                                    if (!System.IO.Directory.Exists(cachedPath))
                                                    {
                                                        draw = true;
                                                    }
                                                    else if (!System.IO.File.Exists(cachedPath + cachedFile) || cachedOutdatedFound)
                                                    {
                                                        draw = true;
                                                    }
                                                    else
                                                    {
                                                        // check if cache out of date
                                                        DateTime cachedLastSaveDT = System.IO.File.GetCreationTime(cachedPath + cachedFile);
                                                        // The cached file is downloaded again once its age
                                                        // since creation exceeds the lifetime that the
                                                        // server's Expires header granted.
                                                        if (DateTime.Now - cachedLastSaveDT > invalidDT)
                                                        {
                                                            draw = true;
                                                        }
                                                    }
                                                    // tile coordinates
                                                    System.Drawing.Image imgCachedImg = null;
                                                    // Columns grow to the right and rows grow downward
                                                    // from the matrix's top-left corner. Each step is
                                                    // one tile width in map units.
                                                    double tileLeft = topleftx + tileCol * tileDistance;
                                                    double tileTop = toplefty - tileRow * tileDistance;
                                                    // if draw, then cache tile
                                                    if (draw)
                                                    {
                                                        if (!System.IO.Directory.Exists(cachedPath))
                                                        {
                                                            System.IO.Directory.CreateDirectory(cachedPath);
                                                        }
                                                        Stream outstream = urlResp.GetResponseStream();
                                                        FileStream outstreamFile = System.IO.File.Create(cachedPath + cachedFile);
                                                        try
                                                        {
                                                            outstream.CopyTo(outstreamFile);
                                                        }
                                                        catch
                                                        {
                                                            // a partial tile must not stay in the cache
                                                            outstreamFile.Close();
                                                            System.IO.File.Delete(cachedPath + cachedFile);
                                                            throw;
                                                        }
                                                        outstreamFile.Close();
                                                        // File.Create keeps the creation time of a file it overwrites
                                                        System.IO.File.SetCreationTime(cachedPath + cachedFile, DateTime.Now);
                                                        // get extent of current tile and save calculations to cached attr-info-file (is identical to .wld or .pgw)
                                                        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                                                        req.Proxy = WebRequest.GetSystemWebProxy();
                                                        int tileW;
                                                        int tileH;
                                                        using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                                                        {
                                                            imgCachedImg = System.Drawing.Image.FromStream(resp.GetResponseStream());
                                                            tileW = imgCachedImg.Width;
                                                            tileH = imgCachedImg.Height;
                                                            imgCachedImg.Dispose();
                                                        }
                                                        // The per-pixel size is the tile's ground width
                                                        // divided by its pixel count. For example, 358.4 /
                                                        // 256 = 1.4.
                                                        double pixW = tileDistance / tileW;
                                                        double pixH = tileDistance / tileH;
                                                        // These are the six world-file lines: the x pixel
                                                        // size, two zero rotation terms, the negative y
                                                        // pixel size because rows run downward, and then the
                                                        // upper-left x and y.
                                                        StreamWriter writer = new StreamWriter(cachedPath + cachedAttrInfo, false);
                                                        writer.WriteLine(pixW.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                        writer.WriteLine("0.0");
                                                        writer.WriteLine("0.0");
                                                        writer.WriteLine((pixH * -1).ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                        writer.WriteLine(tileLeft.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                        writer.WriteLine(tileTop.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                        writer.Flush();
                                                        writer.Close();
                                                    }
                                                    // open workspace of tile cache
                                                    IRasterWorkspace2 tileWS = OpenRasterWorkspace(cachedPath);
                                                    // get point of tile left-top corner
                                                    IPoint leftTop = new PointClass();
                                                    leftTop.PutCoords(tileLeft, tileTop);
                                                    // open IRasterDataset
                                                    IRasterDataset rstFile = tileWS.OpenRasterDataset(cachedFile);
                                                    IRawBlocks rawBl = (IRawBlocks)rstFile;
                                                    // The origin is set from the computed tile corner as
                                                    // well as through the world file.
                                                    rawBl.RasterInfo.Origin = leftTop;  // sets geoinformation for raster
                                                    if (((IGeoDatasetSchemaEdit)rstFile).CanAlterSpatialReference)
                                                    {
                                                        ((IGeoDatasetSchemaEdit)rstFile).AlterSpatialReference(spatialReference); // sets spatial reference for raster
                                                    }
                                                    // create raster layer from raster dataset
                                                    IRasterLayer resLayer = new RasterLayerClass();
                                                    resLayer.CreateFromDataset(rstFile);
                                                    IRasterStretch rstch = resLayer.Renderer as IRasterStretch;
                                                    if (rstch != null)
                                                    {                                                    
                                                        rstch.StretchType = esriRasterStretchTypesEnum.esriRasterStretch_None;
                                                        ((IRasterStretch3)rstch).UseGamma = false;
                                                    }
                                                    IRasterRGBRenderer2 rgbRend = resLayer.Renderer as IRasterRGBRenderer2;
                                                    if (rgbRend != null)
                                                    {
                                                        // Index 3 is the fourth band, which is the alpha
                                                        // channel of an RGBA tile.
                                                        rgbRend.AlphaBandIndex = 3;
                                                        rgbRend.UseAlphaBand = true;
                                                        // Denote that layer has alpha band for transparent portions of the symbol being drawn
                                                    }
                                                    resLayer.Renderer.ResamplingType = rstResamplingTypes.RSP_NearestNeighbor; // Avoid blurring of picture when zoomed in
                                                    resLayer.Renderer.Update();
                                                    // sets spatial reference for resLayer
                                                    resLayer.SpatialReference = spatialReference;
                                                    // draw resulting layer
                                                    resLayer.Draw(drawPhase, display, trackCancel);
                                                    // clean up things
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(resLayer);                                    
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(rstFile);
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(tileWS);
                                                    #endregion
                                                    // A single tile drawn through this resource URL is
                                                    // enough to count the URL as successful.
                                                    success = true; // indicate success
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            #endregion
                                        }
                                    }
                                    // if draw was successfull, then no other resource url needed
                                    if (success)
                                    {
                                        break;
                                    }
                                }
                            }
                            #endregion
                        }
                    }                    
                }
                #endregion
            }
        }

        /// <summary>
        /// <para>Maximum scale beyond which the layer is not be drawn</para>
        /// </summary>
        public double MaximumScale
        {
            get { return maximumScale; }
            set { maximumScale = value; }
        }

        /// <summary>
        /// <para>Minimum scale beyond which the layer is not drawn</para>
        /// </summary>
        public double MinimumScale
        {
            get { return minimumScale; }
            set { minimumScale = value; }
        }

        /// <summary>
        /// <para>Name</para>
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// <para>Indicates whether cursor tips are shown</para>
        /// </summary>
        public bool ShowTips
        {
            get { return showTips; }
            set { showTips = value; }
        }

        /// <summary>
        /// <para>Coordinate system for the layer data</para>
        /// </summary>
        public ISpatialReference SpatialReference
        {
            set { spatialReference = value; }
        }

        /// <summary>
        /// <para>Indicates the phases in which the layer can be drawn</para>
        /// </summary>
        public int SupportedDrawPhases
        {
            get { return supportedDrawPhases; }
        }

        /// <summary>
        /// <para>Error condition of the layer</para>
        /// </summary>
        public bool Valid
        {
            get { return valid; }
        }

        /// <summary>
        /// <para>Sets or gets the layers visibility status</para>
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
        /// <summary>
        /// <para>Returns the string to display for a cursor tip</para>
        /// </summary>
        /// <param name="x"> The X location </param>
        /// <param name="y"> The Y location </param>
        /// <param name="tolerance"> The selection tolerance </param>
        public string get_TipText(double x, double y, double tolerance)
        {
            return String.Empty;
        }
        #endregion
        #region IGeoDataset

        /// <summary>
        /// <para>Geographic extent of the geodataset</para>
        /// </summary>
        public IEnvelope Extent
        {
            get { return extent; }
        }

        /// <summary>
        /// <para>Coordinate system for the dataset</para>
        /// </summary>
        ISpatialReference IGeoDataset.SpatialReference
        {
            get { return spatialReference; }
        }

        #endregion
        #region ILayer

        /// <summary>
        /// <para>Unique identifier for the layer</para>
        /// </summary>
        public UID ID
        {
            get { return uid; }
        }

        #endregion
        #region IPersistVariant

        /// <summary>
        /// <para> Loads this object from the given stream</para>
        /// </summary>
        /// <param name="stream"> The stream </param>
        public void Load(IVariantStream stream)
        {
            // The read order must match the write order in Save exactly: four strings, then two
            // doubles, one bool and the map list.
            LoadSaveManager.StringLoadSaveManager stringLoad = new LoadSaveManager.StringLoadSaveManager(stream);
            stringLoad.Load();
            this.wmtsURL = stringLoad.Value;
            stringLoad.Load();
            this.wmtsLayerName = stringLoad.Value;
            stringLoad.Load();
            this.focusMapName = stringLoad.Value;
            stringLoad.Load();
            this.name = stringLoad.Value;
            LoadSaveManager.DoubleLoadSaveManager doubleLoad = new LoadSaveManager.DoubleLoadSaveManager(stream);
            doubleLoad.Load();
            this.minimumScale = doubleLoad.Value;
            doubleLoad.Load();
            this.maximumScale = doubleLoad.Value;
            LoadSaveManager.BoolLoadSaveManager boolLoad = new LoadSaveManager.BoolLoadSaveManager(stream);
            boolLoad.Load();
            this.visible = boolLoad.Value;
            LoadSaveManager.ListLoadSaveManager<IMap> listLoad = new LoadSaveManager.ListLoadSaveManager<IMap>(stream);
            listLoad.Load();
            this.maps = listLoad.Value;
            
            // rest of properties will be loaded/initialized through Connect()
            wmtsLoaded = false;
            wmts = string.Empty;
            Connect();
        }

        /// <summary>
        /// <para>Saves this object to the specified stream</para>
        /// </summary>
        /// <param name="stream"> The stream </param>
        public void Save(IVariantStream stream)
        {
            // Changing this order or adding fields requires the same change in Load, or previously
            // saved documents will read into the wrong fields.
            LoadSaveManager.StringLoadSaveManager stringLSM = new LoadSaveManager.StringLoadSaveManager(stream, this.wmtsURL);
            stringLSM.Save();
            stringLSM = new LoadSaveManager.StringLoadSaveManager(stream, this.wmtsLayerName);
            stringLSM.Save();
            stringLSM = new LoadSaveManager.StringLoadSaveManager(stream, this.focusMapName);
            stringLSM.Save();
            stringLSM = new LoadSaveManager.StringLoadSaveManager(stream, this.name);
            stringLSM.Save();
            LoadSaveManager.DoubleLoadSaveManager doubleLSM = new LoadSaveManager.DoubleLoadSaveManager(stream, this.minimumScale);
            doubleLSM.Save();
            doubleLSM = new LoadSaveManager.DoubleLoadSaveManager(stream, this.maximumScale);
            doubleLSM.Save();
            LoadSaveManager.BoolLoadSaveManager boolLSM = new LoadSaveManager.BoolLoadSaveManager(stream, this.visible);
            boolLSM.Save();
            LoadSaveManager.ListLoadSaveManager<IMap> listLSM = new LoadSaveManager.ListLoadSaveManager<IMap>(stream, this.maps);
            listLSM.Save();
        }

        #endregion

        #region ILegendInfo
        public int LegendGroupCount
        {
            get { return legendGroupCount; }
        }

        public ILegendItem LegendItem
        {
            get { return legendItem; }
        }

        public bool SymbolsAreGraduated
        {
            get { return symbolsAreGraduated; }
            set { symbolsAreGraduated = value; }
        }

        public ILegendGroup get_LegendGroup(int index)
        {
            // not to be used
            return null;
        }
        #endregion
    }
}
