/*
 * Finds the first child named Abstract under the given element and keeps its text in EVAbstract;
 * the match is on local name, so any namespace fits. Load returns false only when the parent is
 * null. A missing Abstract child resets the text to empty and still succeeds.
 */
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    /// <summary>
    /// Text of the first Abstract child; empty when missing.
    /// </summary>
    public class Abstract
    {
        #region Public Properties
        private string evAbstract;
        public string EVAbstract
        {
            get
            {
                return evAbstract;
            }
            set
            {
                evAbstract = value;
            }
        }
        #endregion

        #region Constructors

        public Abstract()
        {
            evAbstract = "";
        }

        #endregion

        #region Public Methods

        public bool Load(XElement parentElement)
        {
            if (parentElement == null)
                return false;

            XElement thisElement = null;

            try
            {
                #region Get This Element
                // First throws when no child matches, and the catch turns that into null, so the
                // missing case takes the empty branch below.
                thisElement = (from x in parentElement.Elements()
                               where x.Name.LocalName == "Abstract"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                evAbstract = "";
            }
            else
            {
                {
                    #region evAbstract Element
                    try
                    {
                        #region Value
                        // Value joins the text of all descendants, so an Abstract holding text a
                        // and a child with text c gives "ac".
                        evAbstract = thisElement.Value;
                        #endregion
                    }
                    catch
                    {
                        evAbstract = "";
                    }
                }
                #endregion
            }

            return true;
        }

        #endregion
    }
}
