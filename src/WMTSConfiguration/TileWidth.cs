/*
 * Reads the first TileWidth child of a given element as a base-10 integer, storing int.MinValue
 * when the element is missing or its text is not a valid int.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class TileWidth
    {
        #region Public Properties
        private int evTileWidth;
        public int EVTileWidth
        {
            get
            {
                return evTileWidth;
            }
            set
            {
                evTileWidth = value;
            }
        }
        #endregion

        #region Constructors

        public TileWidth()
        {
            // int.MinValue stands for an unknown width. It is kept distinct from zero, which a
            // document can set.
            evTileWidth = int.MinValue;
        }
        public TileWidth(int evTileWidth)
        {
            this.evTileWidth = evTileWidth;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false only for a null parent. Missing or bad width text is reported through
        /// int.MinValue while the method still returns true.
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
                               where x.Name.LocalName == "TileWidth"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                evTileWidth = int.MinValue;
            }
            else
            {
                {
                    #region evTileWidth Element
                    try
                    {
                        #region Value
                        // "512" gives 512. Non-numeric text or a value beyond the int range
                        // throws, and the catch stores int.MinValue. No range check follows, so
                        // "0" is stored as 0.
                        evTileWidth = System.Convert.ToInt32(thisElement.Value, 10);
                        #endregion
                    }
                    catch
                    {
                        evTileWidth = int.MinValue;
                    }
                }
                #endregion
            }

            return true;
        }

        #endregion
    }
}
