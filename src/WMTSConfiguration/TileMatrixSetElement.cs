/*
 * Keeps the text of one TileMatrixSet reference element as a string. Load receives that element
 * itself, as chosen by TileMatrixSetLink.Load.
 */
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class TileMatrixSetElement
    {
        #region Public Properties
        private string evTileMatrixSet;
        public string EVTileMatrixSet
        {
            get
            {
                return evTileMatrixSet;
            }
            set
            {
                evTileMatrixSet = value;
            }
        }
        #endregion

        #region Constructors

        public TileMatrixSetElement()
        {
            evTileMatrixSet = "";
        }
        public TileMatrixSetElement(string evTileMatrixSet)
        {
            this.evTileMatrixSet = evTileMatrixSet;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false only for null. Any non-null element succeeds, and its text, including the
        /// text of its descendants, becomes the value.
        /// </summary>
        public bool Load(XElement thisElement)
        {
            if (thisElement == null)
                return false;

            {
                #region evTileMatrixSet
                try
                {
                    #region Value
                    evTileMatrixSet = thisElement.Value;
                    #endregion
                }
                catch
                {
                    evTileMatrixSet = "";
                }
                #endregion
            }

            return true;
        }

        #endregion
    }
}
