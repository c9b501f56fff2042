/*
 * Reads the ServiceIdentification block of an XML document into six child objects: title,
 * abstract, service type, service type version, fees and access constraints. Load finds the first
 * child element whose local name is ServiceIdentification, whatever its namespace. It then passes
 * that element to each child's own Load in a fixed order, and each child searches inside it for
 * its own element. A missing block resets every child to a fresh default instance and still counts
 * as success. Only a null parent or a child Load returning false makes the result false.
 */
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    /// <summary>
    /// The properties return the live child objects, so changing an object obtained through a
    /// property changes this instance directly.
    /// </summary>
    public class ServiceIdentification
    {
        #region Public Properties

        private Title ceTitle;
        public Title CETitle
        {
            get
            {
                return ceTitle;
            }
            set
            {
                ceTitle = value;
            }
        }
        private Abstract ceAbstract;
        public Abstract CEAbstract
        {
            get
            {
                return ceAbstract;
            }
            set
            {
                ceAbstract = value;
            }
        }
        private ServiceType ceServiceType;
        public ServiceType CEServiceType
        {
            get
            {
                return ceServiceType;
            }
            set
            {
                ceServiceType = value;
            }
        }
        private ServiceTypeVersion ceServiceTypeVersion;
        public ServiceTypeVersion CEServiceTypeVersion
        {
            get
            {
                return ceServiceTypeVersion;
            }
            set
            {
                ceServiceTypeVersion = value;
            }
        }
        private Fees ceFees;
        public Fees CEFees
        {
            get
            {
                return ceFees;
            }
            set
            {
                ceFees = value;
            }
        }
        private AccessConstraints ceAccessConstraints;
        public AccessConstraints CEAccessConstraints
        {
            get
            {
                return ceAccessConstraints;
            }
            set
            {
                ceAccessConstraints = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Every section starts as a default instance, so no property is null after plain
        /// construction.
        /// </summary>
        public ServiceIdentification()
        {
            ceTitle = new Title();
            ceAbstract = new Abstract();
            ceServiceType = new ServiceType();
            ceServiceTypeVersion = new ServiceTypeVersion();
            ceFees = new Fees();
            ceAccessConstraints = new AccessConstraints();
        }
        /// <summary>
        /// The given references are stored as they are; a null argument stays null and no default
        /// replaces it.
        /// </summary>
        public ServiceIdentification(Title ceTitle, Abstract ceAbstract, ServiceType ceServiceType, ServiceTypeVersion ceServiceTypeVersion,
            Fees ceFees, AccessConstraints ceAccessConstraints)
        {
            this.ceTitle = ceTitle;
            this.ceAbstract = ceAbstract;
            this.ceServiceType = ceServiceType;
            this.ceServiceTypeVersion = ceServiceTypeVersion;
            this.ceFees = ceFees;
            this.ceAccessConstraints = ceAccessConstraints;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false for a null parent. A parent without a ServiceIdentification child is not
        /// an error.
        /// </summary>
        public bool Load(XElement parentElement)
        {
            if (parentElement == null)
                return false;

            XElement thisElement = null;

            try
            {
                #region Get This Element
                // First throws when nothing matches, and the catch below turns that into null so
                // the default branch runs. When several children match, only the first is read.
                thisElement = (from x in parentElement.Elements()
                               where x.Name.LocalName == "ServiceIdentification"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;

            }

            // Fields are replaced, not left alone, so a second Load on a document without the
            // block clears what an earlier Load filled in.
            if (thisElement == null)
            {
                ceTitle = new Title();
                ceAbstract = new Abstract();
                ceServiceType = new ServiceType();
                ceServiceTypeVersion = new ServiceTypeVersion();
                ceFees = new Fees();
                ceAccessConstraints = new AccessConstraints();
            }
            else
            {
                {
                    #region CETitle Element
                    // Each section gets a new instance before it loads. A false result returns at
                    // once: sections already handled keep their new values, and later sections
                    // keep what they held before this call. Title.Load fails only for a null
                    // parent, so this first step cannot stop the load.
                    ceTitle = new Title();
                    if (!ceTitle.Load(thisElement))
                        return false;
                    #endregion
                }

                {
                    #region CEAbstract Element
                    ceAbstract = new Abstract();
                    if (!ceAbstract.Load(thisElement))
                        return false;
                    #endregion
                }

                {
                    #region CEServiceType Element
                    ceServiceType = new ServiceType();
                    if (!ceServiceType.Load(thisElement))
                        return false;
                    #endregion
                }

                {
                    #region CEServiceTypeVersion Element
                    ceServiceTypeVersion = new ServiceTypeVersion();
                    if (!ceServiceTypeVersion.Load(thisElement))
                        return false;
                    #endregion
                }

                {
                    #region CEFees Element
                    ceFees = new Fees();
                    if (!ceFees.Load(thisElement))
                        return false;
                    #endregion
                }

                {
                    #region CEAccessConstraints Element
                    ceAccessConstraints = new AccessConstraints();
                    if (!ceAccessConstraints.Load(thisElement))
                        return false;
                    #endregion
                }
            }

            return true;
        }

        #endregion
    }
}
