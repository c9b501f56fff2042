using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.esriSystem;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.LoadSaveManager
{
    /// <summary>
    /// This class represents the Load/Save-Stream-Management for the WebTiledLayerExtension for lists of objects of class 'T'!
    /// </summary>
    public class ListLoadSaveManager<T> : ObjectLoadSaveManager
    {
        /// <summary>
        /// The number of list elements!
        /// </summary>
        private IntLoadSaveManager countLSM;

        /// <summary>
        /// The list to manage the loading and saving of the list elements!
        /// </summary>
        private List<ObjectLoadSaveManager> actValueLSMList;

        #region public properties
        /// <summary>
        /// The actual loaded or to saved list of elements.
        /// </summary>
        public new List<T> Value
        {
            // Returns null until the list has been set or loaded. The count bounds the loop, so it
            // must not exceed the entries held.
            get
            {
                if (this.countLSM == null || this.actValueLSMList == null)
                    return null;

                List<T> actValue = new List<T>();

                for (int i = 0; i < this.countLSM.Value; i++)
                {
                    ObjectLoadSaveManager lsMan = this.actValueLSMList[i];
                    actValue.Add((T)lsMan.Value);
                }

                return actValue;
            }
            set
            {
                if (value != null)
                {
                    // Assigning again replaces both the count and the entries.
                    this.countLSM = new IntLoadSaveManager(stream, value.Count);
                    this.actValueLSMList = new List<ObjectLoadSaveManager>();

                    foreach (T actMember in value)
                    {
                        ObjectLoadSaveManager actMemberLsMan = new ObjectLoadSaveManager(this.stream, actMember);

                        this.actValueLSMList.Add(actMemberLsMan);
                    }
                }
            }
        }

        /// <summary>
        /// The number of list elements!
        /// </summary>
        public IntLoadSaveManager CountLSM
        {
            get { return this.countLSM; }
            set { this.countLSM = value; }
        }

        /// <summary>
        /// The list to manage the loading and saving of the list elements!
        /// </summary>
        public List<ObjectLoadSaveManager> ActValueLSMList
        {
            get { return this.actValueLSMList; }
            set { this.actValueLSMList = value; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Initializes nothing!
        /// </summary>
        protected ListLoadSaveManager()
        {
        }
        
        /// <summary>
        /// Initializes the variant stream to read or write the list of elements.
        /// </summary>
        /// <param name="stream">the variant stream to read or write the list of elements.</param>
        public ListLoadSaveManager(IVariantStream stream)
            : base(stream)
        {
        }

        /// <summary>
        /// Initializes the variant stream to read or write the list of elements and the the list of elements itself.
        /// </summary>
        /// <param name="stream">the variant stream to read or write the list of elements.</param>
        /// <param name="value">the the list of elements itself.</param>
        public ListLoadSaveManager(IVariantStream stream, List<T> value)
        {
            // An empty list saves a count of 0 and an empty entry list, so Save writes the count
            // alone for it.
            this.stream = stream;
          
            if (value != null)
            {
                this.countLSM = new IntLoadSaveManager(this.stream, value.Count);
                this.actValueLSMList = new List<ObjectLoadSaveManager>();

                foreach (T actMember in value)
                {
                    ObjectLoadSaveManager actMemberLsMan = new ObjectLoadSaveManager(this.stream, actMember);

                    this.actValueLSMList.Add(actMemberLsMan);
                }
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Loads the list of elements from the variant stream!
        /// </summary>
        public override void Load()
        {
            // Loading replaces any existing entries and reads the count from the stream before
            // reading the items.
            if (this.countLSM == null)
                this.countLSM = new IntLoadSaveManager(this.stream);

            this.actValueLSMList = new List<ObjectLoadSaveManager>();

            if (this.countLSM != null && this.actValueLSMList != null)
            {
                countLSM.Load();

                int countValue = countLSM.Value;

                for (int i = 0; i < countValue; i++)
                {
                    ObjectLoadSaveManager lsMan = new ObjectLoadSaveManager(this.stream);
                    lsMan.Load();
                    this.actValueLSMList.Add(lsMan);
                }
            }
        }

        /// <summary>
        /// Saves the list of elemented to the variant stream!
        /// </summary>
        public override void Save()
        {
            // Nothing is written unless both the count and the entries exist, so a list never set
            // or loaded leaves the stream untouched.
            if (this.countLSM != null && this.actValueLSMList != null)
            {
                countLSM.Save();

                foreach (ObjectLoadSaveManager lsMan in this.actValueLSMList)
                    lsMan.Save();
            }
        }
        #endregion
    }
}
