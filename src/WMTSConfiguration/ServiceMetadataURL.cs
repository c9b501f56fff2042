using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class ServiceMetadataURL
    {
        #region Public Properties

        private string aHref;
        public string AHref
        {
            get
            {
                return aHref;
            }
            set
            {
                aHref = value;
            }
        }

        #endregion

        #region Constructors

        public ServiceMetadataURL()
        {
            aHref = "";
        }

        public ServiceMetadataURL(string aHref)
        {
            this.aHref = aHref;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false only for a null parent. Every other path returns true, including a missing
        /// element or a missing attribute.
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
                               where x.Name.LocalName == "ServiceMetadataURL"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                aHref = "";
            }
            else
            {
                {
                    #region aHref Attribute
                    try
                    {
                        // The attribute is matched by local name only, so an href with a namespace
                        // prefix is found as well as a plain one. When none exists, First throws
                        // and the catch stores an empty string.
                        XAttribute x = (from y in thisElement.Attributes()
                                        where y.Name.LocalName == "href"
                                        select y).First();
                        aHref = x.Value;
                    }
                    catch
                    {
                        aHref = "";
                    }
                    #endregion
                }
            }

            return true;
        }

        #endregion
    }
}
