using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    /// <summary>
    /// The DCP child of an operation, holding its HTTP request addresses.
    /// </summary>
    public class DCP
    {
        #region Public Properties
        private HTTP ceHTTP;
        public HTTP CEHTTP
        {
            get
            {
                return ceHTTP;
            }
            set
            {
                ceHTTP = value;
            }
        }
        #endregion

        #region Constructors

        public DCP()
        {
            ceHTTP = new HTTP();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false only for a null parent or a failing HTTP; a missing DCP child gives an
        /// empty HTTP.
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
                               where x.Name.LocalName == "DCP"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            ceHTTP = new HTTP();
            if (thisElement != null)
            {
                #region CEHTTP Element
                if (!ceHTTP.Load(thisElement))
                    return false;
                #endregion
            }

            return true;
        }

        #endregion
    }
}
