/*
 * Reads a TileMatrixSet block: identifier, bounding box, supported CRS, well-known scale set, and
 * the tile matrices it contains. Load locates the first TileMatrixSet child of the given parent by
 * local name and loads the four single parts from inside it. It then builds a new TileMatrix for
 * every TileMatrix child, in document order. The matrices are held in a List and exposed as a
 * copied array. A missing block resets everything to defaults, including an empty list, and
 * returns true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class TileMatrixSet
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
        private BoundingBox ceBoundingBox;
        public BoundingBox CEBoundingBox
        {
            get
            {
                return ceBoundingBox;
            }
            set
            {
                ceBoundingBox = value;
            }
        }
        private SupportedCRS ceSupportedCRS;
        public SupportedCRS CESupportedCRS
        {
            get
            {
                return ceSupportedCRS;
            }
            set
            {
                ceSupportedCRS = value;
            }
        }
        private WellKnownScaleSet ceWellKnownScaleSet;
        public WellKnownScaleSet CEWellKnownScaleSet
        {
            get
            {
                return ceWellKnownScaleSet;
            }
            set
            {
                ceWellKnownScaleSet = value;
            }
        }
        /// <summary>
        /// Every constructor, the setter and Load assign a list here, so it is never null through
        /// those paths.
        /// </summary>
        private List<TileMatrix> celTileMatrix;
        public TileMatrix[] CELTileMatrix
        {
            get
            {
                // ToArray hands out a new array, so adding to or reordering it leaves the stored
                // list unchanged. The TileMatrix objects inside are the same instances, though.
                if (celTileMatrix != null)
                    return celTileMatrix.ToArray();
                return null;
            }
            set
            {
                // A non-null value is appended, not substituted: with [a] stored, setting [b, c]
                // leaves [a, b, c]. Setting null empties the list.
                if (value != null)
                {
                    if (celTileMatrix == null)
                        celTileMatrix = new List<TileMatrix>();
                    foreach (var v in value)
                        celTileMatrix.Add(v);
                }
                else
                    celTileMatrix = new List<TileMatrix>();
            }
        }
        #endregion

        #region Constructors

        public TileMatrixSet()
        {
            ceIdentifier = new Identifier();
            ceBoundingBox = new BoundingBox();
            ceSupportedCRS = new SupportedCRS();
            ceWellKnownScaleSet = new WellKnownScaleSet();
            celTileMatrix = new List<TileMatrix>();
        }
        public TileMatrixSet(Identifier ceIdentifier, BoundingBox ceBoundingBox, SupportedCRS ceSupportedCRS,
            WellKnownScaleSet ceWellKnownScaleSet, TileMatrix[] celTileMatrix)
        {
            this.ceIdentifier = ceIdentifier;
            this.ceBoundingBox = ceBoundingBox;
            this.ceSupportedCRS = ceSupportedCRS;
            this.ceWellKnownScaleSet = ceWellKnownScaleSet;
            // this.celTileMatrix is still null here, so a fresh list is made and the given
            // matrices are copied into it in order. A null argument gives an empty list.
            if (celTileMatrix != null)
            {
                if (this.celTileMatrix == null)
                    this.celTileMatrix = new List<TileMatrix>();
                foreach (var v in celTileMatrix)
                    this.celTileMatrix.Add(v);
            }
            else
                this.celTileMatrix = new List<TileMatrix>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Fails on a null parent, or when any single part or any one tile matrix fails to load.
        /// </summary>
        public bool Load(XElement parentElement)
        {
            if (parentElement == null)
                return false;

            XElement thisElement = null;

            try
            {
                #region Get This Element
                // First throws when no child matches, and the catch maps that to null so the
                // default branch runs.
                thisElement = (from x in parentElement.Elements()
                               where x.Name.LocalName == "TileMatrixSet"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                ceIdentifier = new Identifier();
                ceBoundingBox = new BoundingBox();
                ceSupportedCRS = new SupportedCRS();
                ceWellKnownScaleSet = new WellKnownScaleSet();
                celTileMatrix = new List<TileMatrix>();
            }
            else
            {
                {
                    #region CEIdentifier Element
                    ceIdentifier = new Identifier();
                    if (!ceIdentifier.Load(thisElement))
                        return false;
                    #endregion
                }

                {
                    #region CEBoundingBox Element
                    ceBoundingBox = new BoundingBox();
                    if (!ceBoundingBox.Load(thisElement))
                        return false;
                    #endregion
                }

                {
                    #region CESupportedCRS Element
                    ceSupportedCRS = new SupportedCRS();
                    if (!ceSupportedCRS.Load(thisElement))
                        return false;
                    #endregion
                }

                {
                    #region CEWellKnownScaleSet Element
                    ceWellKnownScaleSet = new WellKnownScaleSet();
                    if (!ceWellKnownScaleSet.Load(thisElement))
                        return false;
                    #endregion
                }

                {
                    #region CELTileMatrix Element
                    // The list is replaced before the loop, so a second Load never keeps matrices
                    // from an earlier one. Every TileMatrix child is read, not only the first.
                    celTileMatrix = new List<TileMatrix>();
                    var xa = from x in thisElement.Elements()
                             where x.Name.LocalName == "TileMatrix"
                             select x;

                    foreach (var x in xa)
                    {
                        #region ceTileMatrix
                        TileMatrix ceTileMatrix = new TileMatrix();
                        // A failing matrix ends the load with the list holding only the matrices
                        // that came before it in the document.
                        if (!ceTileMatrix.Load(x))
                            return false;
                        celTileMatrix.Add(ceTileMatrix);
                        #endregion
                    }
                    #endregion
                }
            }

            return true;
        }

        #endregion
    }
}
