/*
 * Reads the ServiceProvider block of an XML document into provider name, provider site and service
 * contact objects. Load picks the first child whose local name is ServiceProvider and passes that
 * element to the three child loaders in turn. Each loader looks inside it for its own element. A
 * missing block resets all three to defaults and returns true; a null parent or a failing child
 * loader returns false.
 */
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class ServiceProvider
    {
        #region Public Properties

        private ProviderName ceProviderName;
        public ProviderName CEProviderName
        {
            get
            {
                return ceProviderName;
            }
            set
            {
                ceProviderName = value;
            }
        }
        private ProviderSite ceProviderSite;
        public ProviderSite CEProviderSite
        {
            get
            {
                return ceProviderSite;
            }
            set
            {
                ceProviderSite = value;
            }
        }
        private ServiceContact ceServiceContact;
        public ServiceContact CEServiceContact
        {
            get
            {
                return ceServiceContact;
            }
            set
            {
                ceServiceContact = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Each property gets a default instance, so callers can read it without a null check after
        /// plain construction.
        /// </summary>
        public ServiceProvider()
        {
            ceProviderName = new ProviderName();
            ceProviderSite = new ProviderSite();
            ceServiceContact = new ServiceContact();
        }
        /// <summary>
        /// The passed references are kept unchanged, including null ones.
        /// </summary>
        public ServiceProvider(ProviderName ceProviderName, ProviderSite ceProviderSite, ServiceContact ceServiceContact)
        {
            this.ceProviderName = ceProviderName;
            this.ceProviderSite = ceProviderSite;
            this.ceServiceContact = ceServiceContact;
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
                // Matching on local name accepts any namespace prefix. First throws on no match,
                // and the catch turns that into the missing-block path.
                thisElement = (from x in parentElement.Elements()
                               where x.Name.LocalName == "ServiceProvider"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                ceProviderName = new ProviderName();
                ceProviderSite = new ProviderSite();
                ceServiceContact = new ServiceContact();
            }
            else
            {
                {
                    #region CEProviderName Element
                    // If a section's loader returns false, the method stops. Sections already
                    // loaded keep their new instances, and later sections keep their values from
                    // before this call.
                    ceProviderName = new ProviderName();
                    if (!ceProviderName.Load(thisElement))
                        return false;
                    #endregion
                }

                {
                    #region CEProviderSite Element
                    ceProviderSite = new ProviderSite();
                    if (!ceProviderSite.Load(thisElement))
                        return false;
                    #endregion
                }

                {
                    #region CEServiceContact Element
                    ceServiceContact = new ServiceContact();
                    if (!ceServiceContact.Load(thisElement))
                        return false;
                    #endregion
                }
            }

            return true;
        }

        #endregion
    }
}
