/*
 * Reads the first TileHeight child of a given element as a base-10 integer, using int.MinValue to
 * mark a height that is missing or could not be parsed.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class TileHeight
    {
        #region Public Properties
        private int evTileHeight;
        public int EVTileHeight
        {
            get
            {
                return evTileHeight;
            }
            set
            {
                evTileHeight = value;
            }
        }
        #endregion

        #region Constructors

        public TileHeight()
        {
            // int.MinValue means no height. Callers must test for it rather than for zero to tell
            // an unset height from one that was read.
            evTileHeight = int.MinValue;
        }
        public TileHeight(int evTileHeight)
        {
            this.evTileHeight = evTileHeight;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true except for a null parent. A parse failure shows up only as int.MinValue in
        /// the value.
        /// </summary>
        public bool Load(XElement parentElement)
        {
            if (parentElement == null)
                return false;

            XElement thisElement = null;

            try
            {
                #region Get This Element
                thisElement = (from x in parentElement.Elements()
                               where x.Name.LocalName == "TileHeight"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                evTileHeight = int.MinValue;
            }
            else
            {
                {
                    #region evTileHeight Element
                    try
                    {
                        #region Value
                        // With base 10, "256" becomes 256. Text such as "abc" throws
                        // FormatException, and a number past the int range throws
                        // OverflowException; both are caught below and give int.MinValue.
                        evTileHeight = System.Convert.ToInt32(thisElement.Value, 10);
                        #endregion
                    }
                    catch
                    {
                        evTileHeight = int.MinValue;
                    }
                }
                #endregion
            }

            return true;
        }

        #endregion
    }
}
