/*
 * Reads the first Constraint child of the given element. Its name attribute goes into AName, and
 * every Value element under each of its AllowedValues children becomes a Value object, in document
 * order. Load clears both before looking, so a missing Constraint gives an empty name and no
 * values, and repeat loads do not build up.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    /// <summary>
    /// The name of the first Constraint child and the values allowed under its AllowedValues, in
    /// document order.
    /// </summary>
    public class Constraint
    {
        #region Public Properties
        private string aName;
        public string AName
        {
            get
            {
                return aName;
            }
            set
            {
                aName = value;
            }
        }
        /// <summary>
        /// The getter hands out a new array copy, so changing that array leaves the list alone. The
        /// setter appends rather than replaces: setting [a] and then [b] holds a and b. Only null
        /// clears the list.
        /// </summary>
        private List<Value> celValue;
        public Value[] CELValue
        {
            get
            {
                if (celValue != null)
                    return celValue.ToArray();
                return null;
            }
            set
            {
                if (value != null)
                {
                    if (celValue == null)
                        celValue = new List<Value>();
                    foreach (var v in value)
                        celValue.Add(v);
                }
                else
                    celValue = new List<Value>();
            }
        }
        #endregion

        #region Constructors

        public Constraint()
        {
            aName = "";
            celValue = new List<Value>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false only for a null parent or a value that fails; a missing Constraint child
        /// gives an empty name and no values.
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
                               where x.Name.LocalName == "Constraint"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            aName = "";
            celValue = new List<Value>();
            if (thisElement != null)
            {
                {
                    #region aName Attribute
                    try
                    {
                        // A missing name attribute makes First throw, and the name stays empty.
                        aName = (from x in thisElement.Attributes("name")
                                 select x).First().Value;
                    }
                    catch
                    {
                        aName = "";
                    }
                    #endregion
                }
                {
                    #region CELValue Element
                    // The query walks all AllowedValues children, not only the first. One holding
                    // values 1 and 2 and another holding 3 yield 1, 2, 3.
                    var xa = from a in thisElement.Elements()
                             where a.Name.LocalName == "AllowedValues"
                             from x in a.Elements()
                             where x.Name.LocalName == "Value"
                             select x;
                    foreach (var x in xa)
                    {
                        Value ceValue = new Value();
                        // A Value that fails ends the load with false, keeping the values added
                        // before it.
                        if (!ceValue.Load(x))
                            return false;
                        celValue.Add(ceValue);
                    }
                    #endregion
                }
            }

            return true;
        }

        #endregion
    }
}
