/*
 * Reads one Style element: its isDefault attribute as a bool, and its identifier through an
 * Identifier object. Load takes the first Style child of the given parent and reads the attribute.
 * It then passes the Style element to Identifier.Load, which searches inside it. A missing Style
 * element resets both to defaults and still succeeds.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class Style
    {
        #region Public Properties

        private Identifier ceIdentifier;
        public Identifier CEIdentifier
        {
            get
            {
                return ceIdentifier;
            }
            set
            {
                ceIdentifier = value;
            }
        }
        private bool aIsDefault;
        public bool AIsDefault
        {
            get
            {
                return aIsDefault;
            }
            set
            {
                aIsDefault = value;
            }
        }

        #endregion

        #region Constructors

        public Style()
        {
            ceIdentifier = new Identifier();
            aIsDefault = false;
        }
        public Style(Identifier ceIdentifier, bool aIsDefault)
        {
            this.ceIdentifier = ceIdentifier;
            this.aIsDefault = aIsDefault;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false on a null parent or when Identifier.Load reports failure; by that point
        /// the flag has already been set.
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
                               where x.Name.LocalName == "Style"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                aIsDefault = false;
                ceIdentifier = new Identifier();
            }
            else
            {
                {
                    #region aIsDefault Attribute
                    try
                    {
                        // Unlike the element lookups, the attribute is found by exact name with no
                        // namespace, so a prefixed isDefault is not seen. When the attribute is
                        // absent, First throws and the flag becomes false.
                        var xa = from y in thisElement.Attributes("isDefault")
                                 select y;
                        XAttribute x = xa.First();
                        // Upper-casing makes the test case-insensitive: "true" and "True" give
                        // true, while "1", "yes" or any other text give false.
                        aIsDefault = x.Value.ToUpper() == "TRUE";
                    }
                    catch
                    {
                        aIsDefault = false;
                    }
                    #endregion
                }

                {
                    #region CEIdentifier Element
                    ceIdentifier = new Identifier();
                    if (!ceIdentifier.Load(thisElement))
                        return false;
                    #endregion
                }
            }

            return true;
        }

        #endregion
    }
}
