/*
 * A modal dialog that collects a WMTS capabilities URL and one layer from it. When the URL box
 * loses focus, the text is completed to point at a WMTSCapabilities.xml file, downloaded through
 * the system proxy and parsed, and the combo box is refilled with a "<None>" placeholder at index
 * 0 followed by one entry per layer. OK is enabled only while an entry after the placeholder is
 * selected. Confirming copies the URL, title and identifier into fields read through the
 * properties, which stay empty strings if the dialog is cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.IO;

namespace BraleMex.ArcGIS.WebTiledLayerExtension
{
    /// <summary>
    /// This form is used to add a web tiled layer to a map!
    /// </summary>
    public class AddWebTiledLayerForm : Form
    {
        #region private fields
        // private components

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbWMTSURL;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Holds LayerListElement items; the combo box shows each one's title through its ToString.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbWMTSLayer;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        // private variables
        /// <summary>
        /// The URL to a web Tiled Layer capabilities XML-File!
        /// </summary>
        private string capabilitiesURL;

        /// <summary>
        /// The name of the layer, which is selected.
        /// </summary>
        private string layerName;

        /// <summary>
        /// The identifier of the layer, which is selected.
        /// </summary>
        private string layerIdentifier;

        #endregion

        #region public properties

        /// <summary>
        /// The URL to a web Tiled Layer capabilities XML-File!
        /// </summary>
        public string CapabilitiesURL
        {
            get { return capabilitiesURL; }
        }

        /// <summary>
        /// The name of the layer, which is selected.
        /// </summary>
        public string LayerName
        {
            get { return layerName; }
        }

        /// <summary>
        /// The identifier of the layer, which is selected.
        /// </summary>
        public string LayerIdentifier
        {
            get { return layerIdentifier; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Initializes the form and the private variables.
        /// </summary>
        public AddWebTiledLayerForm()
        {
            // Empty strings rather than null, so a caller reading the properties after Cancel gets
            // empty values.
            this.capabilitiesURL = "";
            this.layerName = "";
            this.layerIdentifier = "";

            InitializeComponent();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Puts the caret in the URL box first, so leaving it triggers the capabilities download.
        /// </summary>
        private void AddWebTiledLayerForm_Load(object sender, EventArgs e)
        {
            this.tbWMTSURL.Focus();
        }
        /// <summary>
        /// Runs each time focus leaves the URL box, so editing the URL and tabbing away reloads the
        /// layer list.
        /// </summary>
        private void tbWMTSURL_Leave(object sender, EventArgs e)
        {
            // append WMTSCapabilities.xml if needed.
            if (!string.IsNullOrEmpty(this.tbWMTSURL.Text))
            {
                if (this.tbWMTSURL.Text.Length <= 4 || this.tbWMTSURL.Text.Substring(this.tbWMTSURL.Text.Length - 4).ToUpper() != ".XML")
                {
                    if (this.tbWMTSURL.Text[this.tbWMTSURL.Text.Length - 1] != '/')
                        this.tbWMTSURL.Text += "/";
                    this.tbWMTSURL.Text += "WMTSCapabilities.xml";
                }

                // read XML
                WMTSConfiguration.Capabilities capabilities = null;

                // Any exception from the request, the read or the parse is caught, and all of them
                // lead to the same "not accessible" message below.
                try
                {
                    WebRequest req = WebRequest.Create(this.tbWMTSURL.Text);
                    req.Proxy = WebRequest.GetSystemWebProxy();

                    string sourceOfPage;
                    using (WebResponse webResponse = req.GetResponse())
                    {
                        System.IO.Stream responseStream = webResponse.GetResponseStream();
                        // The response body is read as UTF-8 whatever encoding the server
                        // declares.
                        Encoding encCodePage = Encoding.GetEncoding("utf-8");
                        StreamReader streamReader = new StreamReader(responseStream, encCodePage);
                        sourceOfPage = streamReader.ReadToEnd();
                        // Close and Clean up the StreamReader
                        streamReader.Close();
                    }

                    capabilities = new WMTSConfiguration.Capabilities();
                    capabilities.Load(sourceOfPage);
                }
                catch
                {
                    capabilities = null;
                }

                // A successful load replaces the old list entirely, so layers from a previous URL
                // never linger.
                if (capabilities != null)
                {
                    this.cmbWMTSLayer.SelectedIndex = -1;
                    this.cmbWMTSLayer.Items.Clear();

                    // Index 0 is always this placeholder; the selection checks below treat index 0
                    // and -1 as "no layer chosen".
                    LayerListElement lle = new LayerListElement("<None>", "<None>");

                    this.cmbWMTSLayer.Items.Add(lle);

                    foreach (WMTSConfiguration.Layer l in capabilities.CEContents.CELLayer)
                    {
                        // The title is what the user sees; the identifier is what the command
                        // later passes to the layer as its WMTS layer name.
                        string layerName = l.CETitle.EVTitle;
                        string layerIdentifier = l.CEIdentifier.EVIdentifier;
                        LayerListElement lElement = new LayerListElement(layerName, layerIdentifier);

                        this.cmbWMTSLayer.Items.Add(lElement);
                    }

                    // The fresh list has nothing selected, so OK waits for the user to pick a real
                    // layer.
                    this.btnOK.Enabled = false;
                }
                else
                {
                    this.cmbWMTSLayer.SelectedIndex = -1;
                    this.cmbWMTSLayer.Items.Clear();
                    this.btnOK.Enabled = false;

                    MessageBox.Show("The URL does not exist or is not accessable!");

                    // Focus goes back to the URL box so the user can correct it; leaving it again
                    // retries the download.
                    this.tbWMTSURL.Focus();
                }
            }
            else
            {
                this.cmbWMTSLayer.SelectedIndex = -1;
                this.cmbWMTSLayer.Items.Clear();
                this.btnOK.Enabled = false;
            }
        }
        

        private void cmbWMTSLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the "<None>" placeholder and -1 means no selection, so only indexes 1 and
            // up enable OK.
            if (this.cmbWMTSLayer.SelectedIndex > 0)
                this.btnOK.Enabled = true;
            else
                this.btnOK.Enabled = false;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.tbWMTSURL.Text))
            {
                MessageBox.Show("No URL to the WMTS capabilities file is entered!");
                this.tbWMTSURL.Focus();
                return;
            }

            // Rejects the placeholder and an empty selection.
            if (this.cmbWMTSLayer.SelectedIndex <= 0)
            {
                MessageBox.Show("No layer is selected!");
                this.cmbWMTSLayer.Focus();
                return;
            }

            // The fields are set only here, after both checks pass, so the properties hold a
            // complete choice or nothing.
            this.capabilitiesURL = this.tbWMTSURL.Text;
            this.layerName = ((LayerListElement)this.cmbWMTSLayer.SelectedItem).LayerName;
            this.layerIdentifier = ((LayerListElement)this.cmbWMTSLayer.SelectedItem).LayerIdentifier;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// Builds the layout and wires the Leave, SelectedIndexChanged, Click and Load handlers;
        /// AcceptButton and CancelButton map Enter and Esc to the two buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tbWMTSURL = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbWMTSLayer = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "WMTS URL:";
            // 
            // tbWMTSURL
            // 
            this.tbWMTSURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbWMTSURL.Location = new System.Drawing.Point(88, 12);
            this.tbWMTSURL.Name = "tbWMTSURL";
            this.tbWMTSURL.Size = new System.Drawing.Size(737, 20);
            this.tbWMTSURL.TabIndex = 1;
            this.tbWMTSURL.Leave += new System.EventHandler(this.tbWMTSURL_Leave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "WMTS Layer:";
            // 
            // cmbWMTSLayer
            // 
            this.cmbWMTSLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbWMTSLayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWMTSLayer.FormattingEnabled = true;
            this.cmbWMTSLayer.Location = new System.Drawing.Point(88, 38);
            this.cmbWMTSLayer.Name = "cmbWMTSLayer";
            this.cmbWMTSLayer.Size = new System.Drawing.Size(737, 21);
            this.cmbWMTSLayer.TabIndex = 3;
            this.cmbWMTSLayer.SelectedIndexChanged += new System.EventHandler(this.cmbWMTSLayer_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(669, 69);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(750, 69);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // AddWebTiledLayerForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(837, 95);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cmbWMTSLayer);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbWMTSURL);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddWebTiledLayerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add Web Tiled Layer";
            this.Load += new System.EventHandler(this.AddWebTiledLayerForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
