// The start: plays regasm's part (register, unregister) and ArcMap's part (an application whose
// focus map has the given extent and scale) for the extension, with the ArcObjects stand-in.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Microsoft.Win32;

namespace ArcMapHost
{
    public static class Program
    {
        /// <summary>
        /// The extension's assembly, reached through one of its interface types. Registration,
        /// command discovery and reloading saved layers all search its types.
        /// </summary>
        private static readonly Assembly Extension = typeof(BraleMex.ArcGIS.WebTiledLayerExtension.IWebTiledLayer).Assembly;

        /// <summary>
        /// ArcObjects are COM components that expect a single-threaded apartment, like ArcMap's own
        /// thread.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // Only exactly one argument that is register or unregister takes the regasm path. Any
            // other single argument falls through to the usage message.
            if (args.Length == 1 && (args[0] == "register" || args[0] == "unregister"))
            {
                Register(args[0] == "register" ? typeof(ComRegisterFunctionAttribute) : typeof(ComUnregisterFunctionAttribute), args[0]);
                return 0;
            }
            if (args.Length != 5)
            {
                Console.WriteLine("usage: ArcMapHost.exe register | unregister | XMIN YMIN XMAX YMAX SCALE");
                return 2;
            }
            // All five arguments parse with the invariant culture, so the decimal mark is '.' and
            // a bad number throws. For example, -10 -5 10 5 50000 gives an extent from (-10, -5)
            // to (10, 5) at map scale 50000.
            double[] numbers = args.Select(a => double.Parse(a, CultureInfo.InvariantCulture)).ToArray();
            IEnvelope extent = new EnvelopeClass();
            extent.PutCoords(numbers[0], numbers[1], numbers[2], numbers[3]);
            var map = new MapClass { Name = "Layers", MapScale = numbers[4], Extent = extent };
            // Commands reach the map through this application, which they get as the hook, by way
            // of its document's focus map.
            var application = new MxApplicationClass { Document = new MxDocumentClass { FocusMap = map } };

            // Commands are found through the registry, so a register run must come first. Without
            // it this list is empty and the run ends with 1.
            Type[] commands = RegisteredCommands();
            if (commands.Length == 0)
            {
                Console.WriteLine("No command is registered in ArcMap's command category (MxCommands).");
                return 1;
            }
            foreach (Type type in commands)
            {
                // Each command class needs a public parameterless constructor and must derive from
                // BaseCommand. OnCreate comes first so the command holds the hook before Enabled
                // is read and OnClick runs.
                var command = (BaseCommand)Activator.CreateInstance(type);
                command.OnCreate(application);
                Console.WriteLine("Command " + command.Caption + (command.Enabled ? " (enabled)" : " (disabled)"));
                if (command.Enabled)
                    command.OnClick();
            }
            // Having no layer is not treated as a failure: the exit code stays 0.
            if (map.Layers.Count == 0)
            {
                Console.WriteLine("No layer was added to the focus map.");
                return 0;
            }
            foreach (ILayer layer in map.Layers)
            {
                Print("Layer", layer);
                Draw(layer);

                // Saved as ArcMap saves a document: the layer's class ID, then its own data.
                var persist = (IPersistVariant)layer;
                // The ID is the layer's class ID as a string. The round trip below picks the
                // extension type whose GUID equals it, builds a new instance and loads it from the
                // same stream the old layer saved to, so Save and Load must write and read the
                // same values in the same order. If no extension type has that GUID, First throws.
                string id = persist.ID.Value;
                IVariantStream stream = new VariantStreamClass();
                persist.Save(stream);
                var reopened = (IPersistVariant)Activator.CreateInstance(Extension.GetTypes().First(t => t.GUID == new Guid(id)));
                reopened.Load(stream);
                Print("Reopened layer", (ILayer)reopened);
                Draw((ILayer)reopened);
            }
            return 0;
        }

        /// <summary>Invokes the extension's COM (un)registration functions, as regasm does.</summary>
        private static void Register(Type attribute, string verb)
        {
            // Every static method of every extension type, public or not, that carries the
            // attribute is called with its own type, the one argument regasm passes. The verb plus
            // "ed" prints as registered or unregistered, and the printed key always names the
            // command category.
            foreach (Type type in Extension.GetTypes())
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (method.IsDefined(attribute))
                    {
                        method.Invoke(null, new object[] { type });
                        Console.WriteLine(verb + "ed HKEY_CLASSES_ROOT\\CLSID\\{" + type.GUID + "}\\Implemented Categories\\" + MxCommands.CATID);
                    }
        }

        /// <summary>The extension's classes whose CLSID is in the command category, found as ArcMap finds them.</summary>
        private static Type[] RegisteredCommands()
        {
            // HKEY_CLASSES_ROOT\CLSID is read the way ArcMap reads it: each subkey name is a CLSID
            // in braces, and it counts only when Implemented Categories\{MxCommands.CATID} exists
            // beneath it. Registered classes outside the extension are dropped by the GUID match.
            using (RegistryKey clsids = Registry.ClassesRoot.OpenSubKey("CLSID"))
            {
                if (clsids == null)
                    return new Type[0];
                Guid[] registered = clsids.GetSubKeyNames()
                    .Where(n => clsids.OpenSubKey(n + "\\Implemented Categories\\" + MxCommands.CATID) != null)
                    .Select(n => new Guid(n)).ToArray();
                return Extension.GetTypes().Where(t => registered.Contains(t.GUID)).ToArray();
            }
        }

        /// <summary>
        /// The layer must also be an IGeoDataset with a spatial reference; a null extent prints as
        /// none.
        /// </summary>
        private static void Print(string what, ILayer layer)
        {
            IEnvelope extent = ((IGeoDataset)layer).Extent;
            Console.WriteLine(what + " \"" + layer.Name + "\": valid " + layer.Valid
                + ", extent " + (extent == null ? "none" : extent.XMin + " " + extent.YMin + " " + extent.XMax + " " + extent.YMax)
                + ", spatial reference " + ((IGeoDataset)layer).SpatialReference.FactoryCode);
        }

        /// <summary>
        /// A new display for each call, so the tile count covers only this layer in the geography
        /// phase. No cancel tracker is passed.
        /// </summary>
        private static void Draw(ILayer layer)
        {
            var display = new DisplayClass();
            layer.Draw(esriDrawPhase.esriDPGeography, display, null);
            Console.WriteLine("Drew " + display.Drawn.Count + " tiles:");
            foreach (var drawn in display.Drawn)
                Console.WriteLine("  " + drawn.Key + " at " + drawn.Value.X + " " + drawn.Value.Y);
        }
    }
}
