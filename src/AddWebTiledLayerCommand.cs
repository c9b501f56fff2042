using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;

using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace BraleMex.ArcGIS.WebTiledLayerExtension
{
    /// <summary>
    /// COM identity used to register the command with ArcMap. Changing the Guid or ProgId makes it
    /// a different command to the application, so saved toolbars that refer to it lose it.
    /// </summary>
    [ProgId("WebTiledLayerExtension.AddWebTiledLayerCommand")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("c67ccf49-c11a-4ec0-9b33-80e93eda006c")]
    public sealed class AddWebTiledLayerCommand : BaseCommand
    {
        #region Private Fields

        IApplication application;

        #endregion

        #region COM Registration Function(s)

        [ComRegisterFunction(), ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            // Required for ArcGIS Component Category Registrar support
            //
            ArcGISCategoryRegistration(registerType);
        }

        [ComUnregisterFunction(), ComVisible(false)]
        static void UnregisterFunction(Type registerType)
        {
            // Required for ArcGIS Component Category Registrar support
            //
            ArcGISCategoryUnregistration(registerType);
        }

        #region ArcGIS Component Category Registrar generated code
        /// <summary>
        /// Required method for ArcGIS Component Category registration -
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        private static void ArcGISCategoryRegistration(Type registerType)
        {
            // The doubled braces give literal braces around the GUID, so the key ends in
            // "{c67ccf49-...}" under CLSID.
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            MxCommands.Register(regKey);
            
        }
        /// <summary>
        /// Required method for ArcGIS Component Category unregistration -
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        private static void ArcGISCategoryUnregistration(Type registerType)
        {
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            MxCommands.Unregister(regKey);

        }
        #endregion
        #endregion

        public AddWebTiledLayerCommand()
        {
            // m_name must stay unique across all commands, since the application looks the command
            // up by it.
            base.m_category = "WebTiledLayerTools"; //localizable text
            base.m_caption = "AddWebTiledLayer";  //localizable text 
            base.m_message = "Adds a web tiled layer to the TOC!";  //localizable text
            base.m_toolTip = "Adds a web tiled layer to the TOC!";  //localizable text 
            base.m_name = "WebTiledLayerTools_AddWebTiledLayer";   //unique id, non-localizable (e.g. "MyCategory_MyCommand")
          
            try
            {
                // The bitmap is an embedded resource named after the class, here
                // "AddWebTiledLayerCommand.png". If it is missing, the command still loads without
                // an icon.
                string bitmapResourceName = GetType().Name + ".png";
                base.m_bitmap = new Bitmap(GetType(), bitmapResourceName);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message, "Invalid Bitmap");
            }
        }

        #region Overridden Class Methods

        /// <summary>
        /// Occurs when this command is created
        /// </summary>
        /// <param name="hook">Instance of the application</param>
        public override void OnCreate(object hook)
        {
            // With a null hook, application stays null and m_enabled keeps its base value.
            if (hook == null)
            {
                return;
            }
            // Set hook
            this.application = hook as IApplication;

            // Enable the command only inside ArcMap
            if (hook is IMxApplication)
                base.m_enabled = true;
            else
                base.m_enabled = false;
        }
        
        /// <summary>
        /// Occurs when this command is clicked
        /// </summary>
        public override void OnClick()
        {
            // Only OK with a real layer chosen leads further. The form's own checks are repeated
            // below so that a cancelled or incomplete dialog adds nothing.
            AddWebTiledLayerForm form = new AddWebTiledLayerForm();

            DialogResult dr = form.ShowDialog();
            // The chosen values stay readable in the form's fields after it is disposed.
            form.Dispose();

            if (dr != DialogResult.OK)
                return;

            // "<None>" is the placeholder first entry the form puts in the layer list, so it
            // counts as no choice.
            if (string.IsNullOrEmpty(form.CapabilitiesURL) || string.IsNullOrEmpty(form.LayerName)
                || form.LayerName == "<None>")
            {
                MessageBox.Show("Not chosen enough information to add the layer to the focus map!");
                return;
            }

            // Relies on OnCreate having stored an ArcMap application, which is the only case where
            // the command is enabled.
            IMxDocument mxDocument = (IMxDocument)application.Document;

            IMap focussedMap = mxDocument.FocusMap;

            // The URL, layer identifier and map must be set before Connect. The layer is added to
            // the map only after connecting.
            IWebTiledLayer addLayer = new WebTiledLayer();

            addLayer.WMTSUrl = form.CapabilitiesURL;
            // The service is addressed by the layer identifier; the human-readable title is used
            // only as the layer name in the table of contents.
            addLayer.WMTSLayerName =  form.LayerIdentifier;
            addLayer.FocusMapName = focussedMap.Name;
            addLayer.AddMap(focussedMap);

            ILayer iLayer = (ILayer)addLayer;
            iLayer.Name = form.LayerName;
            iLayer.Visible = true;
            
            // Zero for both scales means no scale limits, so the layer draws at every scale.
            iLayer.MinimumScale = 0.0;
            iLayer.MaximumScale = 0.0;

            addLayer.Connect();

            focussedMap.AddLayer(iLayer);
        }
        #endregion
    }
}
