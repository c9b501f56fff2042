/*
 * Holds one tile matrix level: identifier, scale denominator, top-left corner, tile width and
 * height, and matrix width and height. Unlike its sibling loaders, Load takes the TileMatrix
 * element itself, so the caller does the selecting. TileMatrixSet.Load calls it once for every
 * TileMatrix child. Each part is replaced by a new instance and loaded from inside that element in
 * a fixed order. A missing tile size comes back as int.MinValue and a missing corner as an empty
 * string, and both still count as success.
 */
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    /// <summary>
    /// The properties return the live child objects, so edits made through them change this matrix
    /// directly.
    /// </summary>
    public class TileMatrix
    {
        #region Public Properties
        private Identifier ceIdentifier;
        public Identifier CEIdentifier
        {
            get
            {
                return ceIdentifier;
            }
            set
            {
                ceIdentifier = value;
            }
        }
        private ScaleDenominator ceScaleDenominator;
        public ScaleDenominator CEScaleDenominator
        {
            get
            {
                return ceScaleDenominator;
            }
            set
            {
                ceScaleDenominator = value;
            }
        }
        private TopLeftCorner ceTopLeftCorner;
        public TopLeftCorner CETopLeftCorner
        {
            get
            {
                return ceTopLeftCorner;
            }
            set
            {
                ceTopLeftCorner = value;
            }
        }
        private TileWidth ceTileWidth;
        public TileWidth CETileWidth
        {
            get
            {
                return ceTileWidth;
            }
            set
            {
                ceTileWidth = value;
            }
        }
        private TileHeight ceTileHeight;
        public TileHeight CETileHeight
        {
            get
            {
                return ceTileHeight;
            }
            set
            {
                ceTileHeight = value;
            }
        }
        private MatrixWidth ceMatrixWidth;
        public MatrixWidth CEMatrixWidth
        {
            get
            {
                return ceMatrixWidth;
            }
            set
            {
                ceMatrixWidth = value;
            }
        }
        private MatrixHeight ceMatrixHeight;
        public MatrixHeight CEMatrixHeight
        {
            get
            {
                return ceMatrixHeight;
            }
            set
            {
                ceMatrixHeight = value;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Every part gets a default, so no property is null after plain construction. Tile width
        /// and height start at int.MinValue through their own constructors.
        /// </summary>
        public TileMatrix()
        {
            ceIdentifier = new Identifier();
            ceScaleDenominator = new ScaleDenominator();
            ceTopLeftCorner = new TopLeftCorner();
            ceTileWidth = new TileWidth();
            ceTileHeight = new TileHeight();
            ceMatrixWidth = new MatrixWidth();
            ceMatrixHeight = new MatrixHeight();
        }
        /// <summary>
        /// The given references are stored as they are, without copying or null checks.
        /// </summary>
        public TileMatrix(Identifier ceIdentifier, ScaleDenominator ceScaleDenominator, TopLeftCorner ceTopLeftCorner, TileWidth ceTileWidth,
            TileHeight ceTileHeight, MatrixWidth ceMatrixWidth, MatrixHeight ceMatrixHeight)
        {
            this.ceIdentifier = ceIdentifier;
            this.ceScaleDenominator = ceScaleDenominator;
            this.ceTopLeftCorner = ceTopLeftCorner;
            this.ceTileWidth = ceTileWidth;
            this.ceTileHeight = ceTileHeight;
            this.ceMatrixWidth = ceMatrixWidth;
            this.ceMatrixHeight = ceMatrixHeight;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The parameter is the TileMatrix element, not its parent. A null element returns false
        /// before any field changes.
        /// </summary>
        public bool Load(XElement thisElement)
        {
            if (thisElement == null)
                return false;

            {
                #region CEIdentifier Element
                // A false result returns at once. Parts already loaded keep their new values, and
                // later parts keep what they held before the call.
                ceIdentifier = new Identifier();
                if (!ceIdentifier.Load(thisElement))
                    return false;
                #endregion
            }

            {
                #region CEScaleDenominator Element
                ceScaleDenominator = new ScaleDenominator();
                if (!ceScaleDenominator.Load(thisElement))
                    return false;
                #endregion
            }

            {
                #region CETopLeftCorner Element
                // TopLeftCorner, TileWidth and TileHeight return false only for a null parent.
                // With a non-null element, these three steps never stop the load.
                ceTopLeftCorner = new TopLeftCorner();
                if (!ceTopLeftCorner.Load(thisElement))
                    return false;
                #endregion
            }

            {
                #region CETileWidth Element
                ceTileWidth = new TileWidth();
                if (!ceTileWidth.Load(thisElement))
                    return false;
                #endregion
            }

            {
                #region CETileHeight Element
                ceTileHeight = new TileHeight();
                if (!ceTileHeight.Load(thisElement))
                    return false;
                #endregion
            }

            {
                #region CEMatrixWidth Element
                ceMatrixWidth = new MatrixWidth();
                if (!ceMatrixWidth.Load(thisElement))
                    return false;
                #endregion
            }

            {
                #region CEMatrixHeight Element
                ceMatrixHeight = new MatrixHeight();
                if (!ceMatrixHeight.Load(thisElement))
                    return false;
                #endregion
            }

            return true;
        }

        #endregion
    }
}
