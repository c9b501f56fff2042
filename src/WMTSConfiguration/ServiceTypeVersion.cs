/*
 * Reads the first ServiceTypeVersion child of a given element as raw text, with an empty string
 * when it is absent; the version is never parsed.
 */
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class ServiceTypeVersion
    {
        #region Public Properties
        private string evServiceTypeVersion;
        public string EVServiceTypeVersion
        {
            get
            {
                return evServiceTypeVersion;
            }
            set
            {
                evServiceTypeVersion = value;
            }
        }
        #endregion

        #region Constructors

        public ServiceTypeVersion()
        {
            evServiceTypeVersion = "";
        }
        public ServiceTypeVersion(string evServiceTypeVersion)
        {
            this.evServiceTypeVersion = evServiceTypeVersion;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A null parent is the only input that returns false. An absent element counts as success
        /// with an empty version.
        /// </summary>
        public bool Load(XElement parentElement)
        {
            if (parentElement == null)
                return false;

            XElement thisElement = null;

            try
            {
                #region Get This Element
                // The name test ignores namespace. Only the first match is used, and First
                // throwing on no match is handled by the catch.
                thisElement = (from x in parentElement.Elements()
                               where x.Name.LocalName == "ServiceTypeVersion"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                evServiceTypeVersion = "";
            }
            else
            {
                {
                    #region evServiceTypeVersion Element
                    try
                    {
                        #region Value
                        // The version stays a string, so "1.0" and "1.0.0" are different values to
                        // anything that compares them.
                        evServiceTypeVersion = thisElement.Value;
                        #endregion
                    }
                    catch
                    {
                        evServiceTypeVersion = "";
                    }
                }
                #endregion
            }

            return true;
        }

        #endregion
    }
}
