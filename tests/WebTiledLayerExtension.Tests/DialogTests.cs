/*
 * Drives the add-layer dialog as a user would: a URL is typed and focus then moves to the layer
 * list. The tests check that the list is filled from that URL, that the URL is completed to the
 * capabilities address, that OK stays disabled until a real layer is chosen, and that an
 * unreachable address shows a message and leaves the list empty.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.Tests
{
    public class DialogTests
    {
        /// <summary>Types the URL and leaves the box for the layer list, as a user does with Tab.</summary>
        internal static void EnterUrl(Form form, string url)
        {
            // Each focus change is followed by DoEvents, so the dialog handles the pending focus
            // messages before the caller reads the list; the text is set between the two changes.
            form.Controls["tbWMTSURL"].Focus();
            Application.DoEvents();
            form.Controls["tbWMTSURL"].Text = url;
            form.Controls["cmbWMTSLayer"].Focus();
            Application.DoEvents();
        }

        [Fact]
        public void The_layer_list_comes_from_the_url_and_ok_needs_a_real_layer()
        {
            using (var form = new AddWebTiledLayerForm())
            {
                form.Show();
                var list = (ComboBox)form.Controls["cmbWMTSLayer"];
                var ok = (Button)form.Controls["btnOK"];

                // A root URL without a trailing slash must be completed to the full capabilities
                // address.
                EnterUrl(form, Wmts.Root.TrimEnd('/'));
                Assert.Equal(Wmts.CapabilitiesUrl, form.Controls["tbWMTSURL"].Text);
                // "<None>" comes first, so OK stays disabled at index 0 and is enabled only from
                // index 1.
                Assert.Equal(new[] { "<None>", "Streets", "Terrain" }, list.Items.Cast<object>().Select(i => i.ToString()));
                Assert.False(ok.Enabled);
                list.SelectedIndex = 0;
                Assert.False(ok.Enabled);
                list.SelectedIndex = 2;
                Assert.True(ok.Enabled);

                // An empty URL must clear the list and disable OK again.
                EnterUrl(form, "");
                Assert.Empty(list.Items);
                Assert.False(ok.Enabled);

                EnterUrl(form, Wmts.CapabilitiesUrl);
                Assert.Equal(Wmts.CapabilitiesUrl, form.Controls["tbWMTSURL"].Text);
                list.SelectedIndex = 1;
                // Pressing OK exposes the layer's title ("Streets") and its identifier ("streets")
                // separately.
                ok.PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(Wmts.CapabilitiesUrl, form.CapabilitiesURL);
                Assert.Equal("Streets", form.LayerName);
                Assert.Equal("streets", form.LayerIdentifier);
            }
        }

        [Fact]
        public void An_unreachable_url_shows_its_message_and_leaves_ok_disabled()
        {
            using (var form = new AddWebTiledLayerForm())
            using (var timer = new Timer { Interval = 100 })
            {
                bool messageShown = false;
                timer.Tick += (s, e) =>
                {
                    // Any open form other than the dialog is taken to be the message; closing it
                    // lets the blocked EnterUrl carry on.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                    if (box == null)
                        return;
                    messageShown = true;
                    box.Close();
                };
                form.Show();
                timer.Start();
                // The URL uses a port taken from Wmts.FreePort on the loopback address, which this
                // test treats as unreachable.
                EnterUrl(form, "http://127.0.0.1:" + Wmts.FreePort() + "/wmts");
                timer.Stop();
                Assert.True(messageShown);
                Assert.Empty(((ComboBox)form.Controls["cmbWMTSLayer"]).Items);
                Assert.False(form.Controls["btnOK"].Enabled);
            }
        }
    }
}
