/*
 * Checks the ArcMap command end to end: COM registration adds and removes it from the command
 * category, OnCreate enables it only for an ArcMap application, and a click shows the add dialog
 * and then either adds the chosen layer to the focus map or, on cancel, adds nothing. Click drives
 * the dialog with a Windows Forms timer that must fire while OnClick is still running, inside the
 * dialog's own message loop. The timer finds the open dialog and hands it to an answer callback,
 * which fills it through DialogTests.EnterUrl.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using Microsoft.Win32;
using Xunit;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.Tests
{
    public class CommandTests
    {
        private class OtherApplication : IApplication
        {
            public object Document { get { return null; } }
        }

        /// <summary>
        /// Calls the one static non-public method of the command that carries the given attribute,
        /// passing the command's type as COM registration does; Single fails the test if there is
        /// none or more than one.
        /// </summary>
        private static void Invoke(Type attribute)
        {
            Type type = typeof(AddWebTiledLayerCommand);
            type.GetMethods(BindingFlags.Static | BindingFlags.NonPublic).Single(m => m.IsDefined(attribute)).Invoke(null, new object[] { type });
        }

        [Fact]
        public void Registering_puts_the_command_in_the_command_category_and_unregistering_takes_it_out()
        {
            // Registration must create this key under HKEY_CLASSES_ROOT, named by the command's
            // class GUID and the ArcMap command category; unregistration must delete it again.
            string key = "CLSID\\{c67ccf49-c11a-4ec0-9b33-80e93eda006c}\\Implemented Categories\\" + MxCommands.CATID;

            Invoke(typeof(ComRegisterFunctionAttribute));
            Assert.NotNull(Registry.ClassesRoot.OpenSubKey(key));

            Invoke(typeof(ComUnregisterFunctionAttribute));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(key));
        }

        [Fact]
        public void OnCreate_enables_the_command_only_in_ArcMap_and_ignores_a_null_hook()
        {
            var command = new AddWebTiledLayerCommand();
            // An application that is not an ArcMap application, or no hook at all, must leave the
            // command disabled without throwing.
            command.OnCreate(new OtherApplication());
            Assert.False(command.Enabled);
            command.OnCreate(null);
            Assert.False(command.Enabled);
            command.OnCreate(new MxApplicationClass());
            Assert.True(command.Enabled);
        }

        /// <summary>Clicks the command in an ArcMap application and answers its dialog.</summary>
        private static MapClass Click(Action<Form> answer)
        {
            var map = new MapClass { Name = "Layers" };
            var command = new AddWebTiledLayerCommand();
            // The focus map reaches the command only through the application's document, so the
            // map named "Layers" is the one the layer must join.
            command.OnCreate(new MxApplicationClass { Document = new MxDocumentClass { FocusMap = map } });
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form form = Application.OpenForms.OfType<AddWebTiledLayerForm>().FirstOrDefault();
                    if (form == null)
                        return;
                    // The timer is stopped before the answer runs, because EnterUrl calls
                    // DoEvents, which could otherwise deliver another tick and answer the dialog
                    // twice.
                    timer.Stop();
                    answer(form);
                };
                timer.Start();
                // Blocks until the answer closes the dialog, so the answer must press OK or Cancel
                // or the test never returns.
                command.OnClick();
            }
            return map;
        }

        [Fact]
        public void OnClick_adds_the_chosen_layer_connected_to_the_focus_map()
        {
            MapClass map = Click(form =>
            {
                // The list holds "<None>", "Streets" and "Terrain", as DialogTests shows, so index
                // 2 picks Terrain.
                DialogTests.EnterUrl(form, Wmts.Root);
                ((ComboBox)form.Controls["cmbWMTSLayer"]).SelectedIndex = 2;
                ((Button)form.Controls["btnOK"]).PerformClick();
            });

            // Single also checks that exactly one layer was added; a valid layer with an extent
            // shows it was connected before it was added.
            var layer = (WebTiledLayer)map.Layers.Single();
            Assert.Equal("Terrain", layer.Name);
            Assert.Equal("terrain", layer.WMTSLayerName);
            Assert.Equal(Wmts.CapabilitiesUrl, layer.WMTSUrl);
            Assert.Equal("Layers", layer.FocusMapName);
            Assert.Same(map, layer.Maps.Single());
            Assert.True(layer.Visible);
            Assert.True(layer.Valid);
            Assert.NotNull(layer.Extent);
        }

        [Fact]
        public void OnClick_cancelled_adds_nothing()
        {
            MapClass map = Click(form =>
            {
                DialogTests.EnterUrl(form, Wmts.Root);
                ((ComboBox)form.Controls["cmbWMTSLayer"]).SelectedIndex = 1;
                ((Button)form.Controls["btnCancel"]).PerformClick();
            });

            // Cancel adds nothing even after a real layer (Streets, index 1) has been chosen.
            Assert.Empty(map.Layers);
        }
    }
}
