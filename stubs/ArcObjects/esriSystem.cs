// Stand-in for ArcObjects' esriSystem library (ArcGIS Desktop can't be had here): only what the extension calls.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.esriSystem
{
    public interface IVariantStream
    {
        object Read();
        void Write(object value);
    }

    /// <summary>Keeps the written values in order and reads them back in that order.</summary>
    public class VariantStreamClass : IVariantStream
    {
        private readonly List<object> values = new List<object>();
        private int next;

        public object Read()
        {
            if (next >= values.Count)
                throw new InvalidOperationException("Read past the end of the variant stream.");
            return values[next++];
        }

        public void Write(object value)
        {
            values.Add(value);
        }
    }

    public interface IPersistVariant
    {
        UID ID { get; }
        void Load(IVariantStream stream);
        void Save(IVariantStream stream);
    }

    public interface UID
    {
        string Value { get; set; }
    }

    public class UIDClass : UID
    {
        public string Value { get; set; }
    }

    public interface ITrackCancel
    {
    }

    public enum esriDrawPhase
    {
        esriDPGeography = 1
    }
}
