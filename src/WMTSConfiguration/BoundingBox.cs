/*
 * Loads the first BoundingBox child of the given element: its crs attribute goes into ACrs, then
 * both corners load from the BoundingBox element itself. A missing BoundingBox resets all three to
 * defaults and counts as success. False comes only from a null parent or a corner that fails.
 */
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    /// <summary>
    /// Holds the crs attribute and both corners of the first child named BoundingBox, matched
    /// by local name only.
    /// </summary>
    public class BoundingBox
    {
        private LowerCorner ceLowerCorner;
        private UpperCorner ceUpperCorner;
        private string aCrs;

        public LowerCorner CELowerCorner { get => ceLowerCorner; set => ceLowerCorner = value; }
        public UpperCorner CEUpperCorner { get => ceUpperCorner; set => ceUpperCorner = value; }
        public string ACrs { get => aCrs; set => aCrs = value; }

        public BoundingBox()
        {
            ceLowerCorner = new LowerCorner();
            ceUpperCorner = new UpperCorner();
            aCrs = "";
        }

        public bool Load(XElement parentElement)
        {
            if (parentElement == null)
            {
                return false;
            }

            XElement eQueryResult = null;

            try
            {
                eQueryResult = (from x in parentElement.Elements()
                                where x.Name.LocalName == "BoundingBox"
                                select x).First();
            }
            catch
            {
                eQueryResult = null;
            }

            if (eQueryResult == null)
            {
                aCrs = "";
                ceLowerCorner = new LowerCorner();
                ceUpperCorner = new UpperCorner();
            }
            else
            {
                try
                {
                    // Attributes("crs") matches only a crs attribute with no namespace. When there
                    // is none, First throws and the catch leaves the crs empty.
                    XAttribute aQueryResult = (from x in eQueryResult.Attributes("crs")
                                               select x).First();
                    aCrs = aQueryResult.Value;
                }
                catch
                {
                    aCrs = "";
                }

                // Each corner is new before it loads, so nothing from an earlier call carries into
                // it.
                ceLowerCorner = new LowerCorner();

                if (!ceLowerCorner.Load(eQueryResult))
                {
                    // Returning here leaves CEUpperCorner holding whatever it held before this
                    // call.
                    return false;
                }

                ceUpperCorner = new UpperCorner();

                if (!ceUpperCorner.Load(eQueryResult))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
