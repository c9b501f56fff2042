/*
 * Reads the text of the first SupportedCRS child of a given element, keeping it as an unparsed
 * string and using an empty string when no such child exists.
 */
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class SupportedCRS
    {
        #region Public Properties
        private string evSupportedCRS;
        public string EVSupportedCRS
        {
            get
            {
                return evSupportedCRS;
            }
            set
            {
                evSupportedCRS = value;
            }
        }
        #endregion

        #region Constructors

        public SupportedCRS()
        {
            evSupportedCRS = "";
        }
        public SupportedCRS(string evSupportedCRS)
        {
            this.evSupportedCRS = evSupportedCRS;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false for a null parent only. The text itself is never checked, so any content,
        /// empty included, is accepted.
        /// </summary>
        public bool Load(XElement parentElement)
        {
            if (parentElement == null)
                return false;

            XElement thisElement = null;

            try
            {
                #region Get This Element
                // Local-name matching finds the element whatever namespace it carries. Only the
                // first match is read.
                thisElement = (from x in parentElement.Elements()
                               where x.Name.LocalName == "SupportedCRS"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                evSupportedCRS = "";
            }
            else
            {
                {
                    #region evSupportedCRS Element
                    try
                    {
                        #region Value
                        // Text from all descendants is joined, and any whitespace around the code
                        // is kept as written.
                        evSupportedCRS = thisElement.Value;
                        #endregion
                    }
                    catch
                    {
                        evSupportedCRS = "";
                    }
                }
                #endregion
            }

            return true;
        }

        #endregion
    }
}
