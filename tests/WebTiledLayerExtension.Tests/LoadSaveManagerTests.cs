/*
 * Tests for the load/save managers that write values to an ArcObjects IVariantStream and read them
 * back in order. Most tests save through one manager and load through another on the same stream,
 * so each Load consumes the next entries in the order they were written. The assertions check both
 * the loaded value and where the stream is left afterwards. The Stream helper prefills a stream
 * with raw entries so loaders can be fed values directly.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using BraleMex.ArcGIS.WebTiledLayerExtension.LoadSaveManager;
using ESRI.ArcGIS.esriSystem;
using Xunit;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.Tests
{
    public class LoadSaveManagerTests
    {
        /// <summary>
        /// Writes each argument in turn, so the first argument is the first entry a loader reads; a
        /// null argument is passed to Write like any other value, which the null-string test
        /// depends on.
        /// </summary>
        private static IVariantStream Stream(params object[] values)
        {
            IVariantStream stream = new VariantStreamClass();
            foreach (object value in values)
                stream.Write(value);
            return stream;
        }

        [Fact]
        public void Doubles_keep_NaN_and_load_under_either_decimal_separator()
        {
            // The test switches the thread culture several times, and restoring it in finally
            // keeps a comma decimal separator from leaking into later tests on this thread.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                IVariantStream stream = new VariantStreamClass();
                // NaN is saved under the starting culture, 3.5 under de-DE (comma separator) and
                // 1.25 under the invariant culture (point separator); loading 3.5 under invariant
                // and 1.25 under de-DE shows each value survives a change of separator.
                new DoubleLoadSaveManager(stream, double.NaN).Save();
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                new DoubleLoadSaveManager(stream, 3.5).Save();
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                new DoubleLoadSaveManager(stream, 1.25).Save();

                // One loader is reused, and each Load call advances to the next saved double.
                var load = new DoubleLoadSaveManager(stream);
                load.Load();
                Assert.True(double.IsNaN(load.Value));
                load.Load();
                Assert.Equal(3.5, load.Value);
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                load.Load();
                Assert.Equal(1.25, load.Value);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Bools_read_true_only_from_1_and_ints_read_back()
        {
            // "2" loads as false, so only the exact entry "1" counts as true, not every nonzero
            // value.
            var load = new BoolLoadSaveManager(Stream("1", "0", "2"));
            load.Load();
            Assert.True(load.Value);
            load.Load();
            Assert.False(load.Value);
            load.Load();
            Assert.False(load.Value);

            IVariantStream stream = new VariantStreamClass();
            new BoolLoadSaveManager(stream, false).Save();
            new IntLoadSaveManager(stream, -42).Save();
            // Reading the raw entry shows false is stored as the string "0", which leaves the int
            // as the next entry for the loader.
            Assert.Equal("0", stream.Read());
            var ints = new IntLoadSaveManager(stream);
            ints.Load();
            Assert.Equal(-42, ints.Value);
        }

        [Fact]
        public void A_list_writes_its_count_before_its_items_and_reads_them_back()
        {
            IVariantStream stream = new VariantStreamClass();
            var items = new List<object> { "a", 7 };
            new ListLoadSaveManager<object>(stream, items).Save();
            // The count is written as the string "2" ahead of the items, and the items keep their
            // own types, so 7 stays an int.
            Assert.Equal(new object[] { "2", "a", 7 }, new[] { stream.Read(), stream.Read(), stream.Read() });

            // Two lists are stored back to back, followed by "after"; each Load must read exactly
            // its count of items, so "after" is still unread at the end.
            stream = Stream("2", "a", 7, "1", "b", "after");
            var load = new ListLoadSaveManager<object>(stream);
            load.Load();
            Assert.Equal(items, load.Value);
            load.Load();
            Assert.Equal(new List<object> { "b" }, load.Value);
            Assert.Equal("after", stream.Read());
        }

        [Fact]
        public void A_list_assigned_again_or_empty_saves_only_its_own_entries()
        {
            IVariantStream stream = new VariantStreamClass();
            var list = new ListLoadSaveManager<object>(stream, new List<object> { "a", "b" });
            // Assigning Value replaces the initial list, so the save writes only "c" and not "a"
            // and "b".
            list.Value = new List<object> { "c" };
            Assert.Equal(new List<object> { "c" }, list.Value);
            list.Save();
            // The empty list is followed directly by an int, which checks that saving and loading
            // an empty list reads no items past the count.
            new ListLoadSaveManager<object>(stream, new List<object>()).Save();
            new IntLoadSaveManager(stream, 5).Save();

            var load = new ListLoadSaveManager<object>(stream);
            load.Load();
            Assert.Equal(new List<object> { "c" }, load.Value);
            load = new ListLoadSaveManager<object>(stream);
            load.Load();
            Assert.Empty(load.Value);
            Assert.Equal("5", stream.Read());
        }

        [Fact]
        public void A_string_not_loaded_or_saved_as_null_reads_as_null()
        {
            var load = new StringLoadSaveManager(Stream(null, "x"));
            // Before any Load, Value is null rather than an empty string.
            Assert.Null(load.Value);
            load.Load();
            Assert.Null(load.Value);
            load.Load();
            Assert.Equal("x", load.Value);
        }
    }
}
