/*
 * Holds the text of a ServiceType element, read from the first child of a given parent with that
 * local name, with an empty string when no such child exists.
 */
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class ServiceType
    {
        #region Public Properties
        private string evServiceType;
        public string EVServiceType
        {
            get
            {
                return evServiceType;
            }
            set
            {
                evServiceType = value;
            }
        }
        #endregion

        #region Constructors

        public ServiceType()
        {
            evServiceType = "";
        }
        public ServiceType(string evServiceType)
        {
            this.evServiceType = evServiceType;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Fails only on a null parent. A missing element or a read error gives an empty string and
        /// still returns true.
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
                               where x.Name.LocalName == "ServiceType"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                evServiceType = "";
            }
            else
            {
                {
                    #region evServiceType Element
                    try
                    {
                        #region Value
                        // Value joins the text of all descendant text nodes, so nested markup is
                        // dropped and surrounding whitespace is kept. For example, <ServiceType>
                        // abc </ServiceType> gives " abc ".
                        evServiceType = thisElement.Value;
                        #endregion
                    }
                    catch
                    {
                        evServiceType = "";
                    }
                }
                #endregion
            }

            return true;
        }

        #endregion
    }
}
