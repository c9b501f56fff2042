/*
 * Reads the text of the first child element of a parent whose local name is WellKnownScaleSet into
 * a string. A missing element sets an empty string. Load returns false only when the parent is
 * null, and true otherwise.
 */
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class WellKnownScaleSet
    {
        private string evWellKnownScaleSet;
        public string EVWellKnownScaleSet { get => evWellKnownScaleSet; set => evWellKnownScaleSet = value; }

        public WellKnownScaleSet()
        {
            evWellKnownScaleSet = "";
        }

        public WellKnownScaleSet(string evWellKnownScaleSet)
        {
            this.evWellKnownScaleSet = evWellKnownScaleSet;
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
                // First throws when nothing matches, and the catch maps that to null, so a missing
                // element is not an error.
                eQueryResult = (from x in parentElement.Elements()
                                where x.Name.LocalName == "WellKnownScaleSet"
                                select x).First();
            }
            catch
            {
                eQueryResult = null;
            }

            if (eQueryResult == null)
            {
                evWellKnownScaleSet = "";
            }
            else
            {
                try
                {
                    // XElement.Value joins the text of all descendants, so nested child elements
                    // would be merged into one string.
                    evWellKnownScaleSet = eQueryResult.Value;
                }
                catch
                {
                    evWellKnownScaleSet = "";
                }
            }

            return true;
        }
    }
}
