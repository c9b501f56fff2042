/*
 * Keeps the text of the first ContactInfo child of whatever element is passed in EVContactInfo,
 * matched by local name. Load returns false only for a null parent. When there is no such child,
 * the text becomes empty and the load still succeeds.
 */
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    /// <summary>
    /// Text of the ContactInfo child of a ServiceContact element; empty when missing.
    /// </summary>
    public class ContactInfo
    {
        #region Public Properties
        private string evContactInfo;
        public string EVContactInfo
        {
            get
            {
                return evContactInfo;
            }
            set
            {
                evContactInfo = value;
            }
        }
        #endregion

        #region Constructors

        public ContactInfo()
        {
            evContactInfo = "";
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
                // First throws when no child matches; catching it yields null and so leads to the
                // empty-text branch.
                thisElement = (from x in parentElement.Elements()
                               where x.Name.LocalName == "ContactInfo"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                evContactInfo = "";
            }
            else
            {
                {
                    #region evContactInfo Element
                    try
                    {
                        #region Value
                        // Value joins the text of every nested element with no separator, so a
                        // ContactInfo holding a phone element and an address element gives their
                        // texts run together.
                        evContactInfo = thisElement.Value;
                        #endregion
                    }
                    catch
                    {
                        evContactInfo = "";
                    }
                }
                #endregion
            }

            return true;
        }

        #endregion
    }
}
