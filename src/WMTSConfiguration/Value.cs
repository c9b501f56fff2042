/*
 * Holds the text of an element handed directly to Load as EVValue.
 */
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class Value
    {
        #region Public Properties
        private string evValue;
        public string EVValue
        {
            get
            {
                return evValue;
            }
            set
            {
                evValue = value;
            }
        }
        #endregion

        #region Constructors

        public Value()
        {
            evValue = "";
        }
        public Value(string evValue)
        {
            this.evValue = evValue;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// There is no null check: a null element throws inside the try, the catch stores an empty
        /// string, and the result is still true. This method never returns false.
        /// </summary>
        public bool Load(XElement thisElement)
        {
            try
            {
                #region Value
                evValue = thisElement.Value;
                #endregion
            }
            catch
            {
                evValue = "";
            }

            return true;
        }

        #endregion
    }
}
