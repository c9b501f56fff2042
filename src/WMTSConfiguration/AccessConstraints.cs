/*
 * Reads the text of the first AccessConstraints child of the given element into
 * EVAccessConstraints, matching by local name only. The constructor and a missing child both leave
 * an empty string, so the property is null only if a caller sets it so. Load fails only on a null
 * parent.
 */
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    /// <summary>
    /// Text of the first AccessConstraints child; empty when missing.
    /// </summary>
    public class AccessConstraints
    {
        #region Public Properties
        private string evAccessConstraints;
        public string EVAccessConstraints
        {
            get
            {
                return evAccessConstraints;
            }
            set
            {
                evAccessConstraints = value;
            }
        }
        #endregion

        #region Constructors

        public AccessConstraints()
        {
            evAccessConstraints = "";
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
                // With no match, First throws and the catch maps that to null. With several
                // matches, only the first is used.
                thisElement = (from x in parentElement.Elements()
                               where x.Name.LocalName == "AccessConstraints"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                evAccessConstraints = "";
            }
            else
            {
                {
                    #region evAccessConstraints Element
                    try
                    {
                        #region Value
                        // Text inside nested elements is included, joined without separators.
                        evAccessConstraints = thisElement.Value;
                        #endregion
                    }
                    catch
                    {
                        evAccessConstraints = "";
                    }
                }
                #endregion
            }

            // True covers both a found and a missing element.
            return true;
        }

        #endregion
    }
}
