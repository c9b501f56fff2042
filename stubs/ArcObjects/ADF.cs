// Stand-in for ArcObjects' ADF base classes and component categories (ArcGIS Desktop can't be had here).
using System.Drawing;
using Microsoft.Win32;

namespace ESRI.ArcGIS.ADF.BaseClasses
{
    public abstract class BaseCommand
    {
        protected string m_category;
        protected string m_caption;
        protected string m_message;
        protected string m_toolTip;
        protected string m_name;
        protected Bitmap m_bitmap;
        protected bool m_enabled = true;

        public string Caption { get { return m_caption; } }
        public bool Enabled { get { return m_enabled; } }

        public abstract void OnCreate(object hook);
        public abstract void OnClick();
    }
}

namespace ESRI.ArcGIS.ADF.CATIDs
{
    /// <summary>ArcMap's command category: a class belongs to it through its Implemented Categories key.</summary>
    public static class MxCommands
    {
        public const string CATID = "{3c2f0b9e-5d41-4a8e-9c07-6b1e2f4d8a53}";

        /// <summary>Adds "Implemented Categories\{CATID}" under regKey, a key name such as HKEY_CLASSES_ROOT\CLSID\{...}.</summary>
        public static void Register(string regKey)
        {
            Registry.ClassesRoot.CreateSubKey(CategoryKey(regKey)).Close();
        }

        public static void Unregister(string regKey)
        {
            Registry.ClassesRoot.DeleteSubKey(CategoryKey(regKey), false);
        }

        private static string CategoryKey(string regKey)
        {
            return regKey.Substring(regKey.IndexOf('\\') + 1) + @"\Implemented Categories\" + CATID;
        }
    }
}
