/*
 * Reads the first TopLeftCorner child of a given element as a single unparsed string, with an
 * empty string when the element is absent; coordinates are not split or converted.
 */
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class TopLeftCorner
    {
        #region Public Properties
        private string evTopLeftCorner;
        public string EVTopLeftCorner
        {
            get
            {
                return evTopLeftCorner;
            }
            set
            {
                evTopLeftCorner = value;
            }
        }
        #endregion

        #region Constructors

        public TopLeftCorner()
        {
            evTopLeftCorner = "";
        }
        public TopLeftCorner(string evTopLeftCorner)
        {
            this.evTopLeftCorner = evTopLeftCorner;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only a null parent returns false. Missing or empty corner text still succeeds with an
        /// empty string.
        /// </summary>
        public bool Load(XElement parentElement)
        {
            if (parentElement == null)
                return false;

            XElement thisElement = null;

            try
            {
                #region Get This Element
                // Matched by local name, so a namespace prefix does not matter. Only the first
                // match is read.
                thisElement = (from x in parentElement.Elements()
                               where x.Name.LocalName == "TopLeftCorner"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                evTopLeftCorner = "";
            }
            else
            {
                {
                    #region evTopLeftCorner Element
                    try
                    {
                        #region Value
                        // The whole text is kept as one string, so "a b" stays "a b" and any
                        // splitting into coordinates is left to the reader.
                        evTopLeftCorner = thisElement.Value;
                        #endregion
                    }
                    catch
                    {
                        evTopLeftCorner = "";
                    }
                }
                #endregion
            }

            return true;
        }

        #endregion
    }
}
