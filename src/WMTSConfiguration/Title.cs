/*
 * Reads the text of the first Title child of a given element into EVTitle, with an empty string
 * when no such child exists.
 */
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class Title
    {
        #region Public Properties
        private string evTitle;
        public string EVTitle
        {
            get
            {
                return evTitle;
            }
            set
            {
                evTitle = value;
            }
        }
        #endregion

        #region Constructors

        public Title()
        {
            evTitle = "";
        }
        public Title(string evTitle)
        {
            this.evTitle = evTitle;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false only for a null parent, so any loader that passes a non-null element can
        /// rely on this step succeeding.
        /// </summary>
        public bool Load(XElement parentElement)
        {
            if (parentElement == null)
                return false;

            XElement thisElement = null;

            try
            {
                #region Get This Element
                // The name test ignores namespace, and only the first Title child is used even
                // when several are present.
                thisElement = (from x in parentElement.Elements()
                               where x.Name.LocalName == "Title"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                evTitle = "";
            }
            else
            {
                {
                    #region evTitle Element
                    try
                    {
                        #region Value
                        // The text of all descendant nodes is concatenated as is, without
                        // trimming.
                        evTitle = thisElement.Value;
                        #endregion
                    }
                    catch
                    {
                        evTitle = "";
                    }
                }
                #endregion
            }

            return true;
        }

        #endregion
    }
}
