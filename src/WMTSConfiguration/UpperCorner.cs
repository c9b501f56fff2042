/*
 * Reads the first UpperCorner child of a given element as raw text, with an empty string when the
 * element is absent; the coordinates are not parsed.
 */
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class UpperCorner
    {
        #region Public Properties
        private string evUpperCorner;
        public string EVUpperCorner
        {
            get
            {
                return evUpperCorner;
            }
            set
            {
                evUpperCorner = value;
            }
        }
        #endregion

        #region Constructors

        public UpperCorner()
        {
            evUpperCorner = "";
        }
        public UpperCorner(string evUpperCorner)
        {
            this.evUpperCorner = evUpperCorner;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false only for a null parent. Every other case, including a missing element,
        /// returns true.
        /// </summary>
        public bool Load(XElement parentElement)
        {
            if (parentElement == null)
                return false;

            XElement thisElement = null;

            try
            {
                #region Get This Element
                // First throws when no child has this local name, and the catch turns that into
                // the empty-string branch.
                thisElement = (from x in parentElement.Elements()
                               where x.Name.LocalName == "UpperCorner"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                evUpperCorner = "";
            }
            else
            {
                {
                    #region evUpperCorner Element
                    try
                    {
                        #region Value
                        // Descendant text is joined and whitespace is kept, so the string matches
                        // the document content exactly.
                        evUpperCorner = thisElement.Value;
                        #endregion
                    }
                    catch
                    {
                        evUpperCorner = "";
                    }
                }
                #endregion
            }

            return true;
        }

        #endregion
    }
}
