/*
 * Loads the skin copied from Data/AllViews into a temporary folder and checks that every concrete
 * CView subclass in the assembly appears somewhere in its view tree. It then takes that skin
 * through drawing, edge-case settings, cloning, a save and reload, and pasting the copies back.
 * Tree flattens the hierarchy, Draw renders into a throwaway bitmap, SaveAndRead writes and parses
 * interface.xml, and AssertSameTree compares two saved XML trees. Settings reads a view's saved
 * attributes without the position ones, so a view and its clone can be compared. The finally block
 * resets the shared paste settings and removes the temporary folder whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using GUIEditor.GUI;
using Xunit;

namespace GUIEditor.Tests
{
    /// <summary>
    /// Every view class of the build, from the skin in Data/AllViews, through the skin's own load,
    /// draw, clone and save.
    /// </summary>
    public class AllViewsTests
    {
        /// <summary>
        /// CallerFilePath fills source with this source file's path at compile time, so the data
        /// folder is found beside the test source whatever the working directory.
        /// </summary>
        static string DataFolder([CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(source), "Data", "AllViews");
        }

        /// <summary>
        /// Yields the view first, then each child's subtree in Views order, depth first; a view
        /// that is not a container yields only itself. Example: a frame holding a panel with a knob
        /// gives frame, panel, knob.
        /// </summary>
        static IEnumerable<CView> Tree(CView view)
        {
            CViewContainer container = view as CViewContainer;
            return new[] { view }.Concat(container == null ? new CView[0] : container.Views.SelectMany(Tree));
        }

        /// <summary>
        /// Matches element names and attribute sets, then recurses into child elements paired by
        /// position; text and other non-element nodes are not compared. The path grows like
        /// "/Frame/Views[0]/..." so a failure names the element that differs.
        /// </summary>
        static void AssertSameTree(XmlElement expected, XmlElement actual, string path)
        {
            path += "/" + expected.Name;
            // Attributes become sorted "name=value" strings, so the order in which they were
            // written does not matter.
            Func<XmlElement, string> attributes = e => string.Join(" ", e.Attributes.Cast<XmlAttribute>().Select(a => a.Name + "=" + a.Value).OrderBy(a => a));
            string want = expected.Name + " " + attributes(expected), got = actual.Name + " " + attributes(actual);
            Assert.True(want == got, path + "\n  saved:    " + want + "\n  resaved:  " + got);
            List<XmlElement> expectedChildren = expected.ChildNodes.OfType<XmlElement>().ToList();
            List<XmlElement> actualChildren = actual.ChildNodes.OfType<XmlElement>().ToList();
            // The counts are checked before the loop, so indexing actualChildren cannot run past
            // its end.
            Assert.True(expectedChildren.Count == actualChildren.Count, path + ": " + expectedChildren.Count + " children saved, " + actualChildren.Count + " resaved");
            for (int i = 0; i < expectedChildren.Count; i++)
                AssertSameTree(expectedChildren[i], actualChildren[i], path + "[" + i + "]");
        }

        /// <summary>
        /// The bitmap is discarded, so the call only proves that drawing the whole frame does not
        /// throw.
        /// </summary>
        static void Draw(CSkin skin)
        {
            using (Bitmap bitmap = new Bitmap(skin.Frame.Width, skin.Frame.Height))
            using (Graphics g = Graphics.FromImage(bitmap))
                skin.Frame.Draw(0, 0, g, 1);
        }

        static XmlElement SaveAndRead(CSkin skin)
        {
            skin.Save();
            XmlDocument document = new XmlDocument();
            // The test relies on Save writing the skin's interface.xml into skin.Path.
            document.Load(Path.Combine(skin.Path, "interface.xml"));
            return document.DocumentElement;
        }

        /// <summary>The attributes that the view saves, but for its place.</summary>
        static string Settings(CView view)
        {
            // Saving into an element of a new, detached document writes nothing to disk and leaves
            // the skin's own XML alone.
            XmlElement saved = view.Save(new XmlDocument().CreateElement("Views"));
            string[] place = { "top", "left", "bottom", "right" };
            return string.Join(" ", saved.Attributes.Cast<XmlAttribute>().Where(a => !place.Contains(a.Name)).Select(a => a.Name + "=" + a.Value));
        }

        [Fact]
        public void EveryViewClassLoadsDrawsClonesAndSavesBack()
        {
            // A unique temporary folder keeps the checked-in data unchanged and keeps parallel
            // runs apart.
            string folder = Path.Combine(Path.GetTempPath(), "AllViews-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Only top-level files are copied, because Directory.GetFiles does not recurse.
            foreach (string file in Directory.GetFiles(DataFolder()))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            try
            {
                CSkin skin = new CSkin();
                skin.Load(folder);
                List<CView> views = Tree(skin.Frame).ToList();
                // IsSubclassOf leaves CView itself out, and classes are matched by simple name
                // only.
                IEnumerable<string> classes = typeof(CView).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(CView)) && !t.IsAbstract).Select(t => t.Name);
                // Asserting on the sorted difference makes a failure list the missing class names.
                Assert.Empty(classes.Except(views.Select(v => v.GetType().Name)).OrderBy(c => c));

                Draw(skin);
                // Slopes at their top value draw the last curve in full.
                List<CParameter> slopes = CParameterMetadata.Instance.Parameters.Where(p => p.Name.EndsWith("Slope")).ToList();
                // The parameter metadata is a shared instance, so the finally block sets the
                // defaults to 64 even if drawing throws.
                slopes.ForEach(p => p.DefaultValue = 127);
                try
                {
                    Draw(skin);
                }
                finally
                {
                    slopes.ForEach(p => p.DefaultValue = 64);
                }

                // A filter view narrower than its cutoff index draws, and a pattern view takes no note width below 1.
                views.Single(v => v.GetType().Name == "CFilterSpectrumView").Width = 60;
                Draw(skin);
                // ThrowsAny accepts any exception type the setter raises.
                Assert.ThrowsAny<Exception>(() => views.OfType<CPatternKeyView>().Single().NoteWidth = 0);

                // Settings that a copy keeps.
                views.OfType<CBankListbox>().Single().Columns = 2;
                views.OfType<CMultiLineLabel>().First().Columns = 2;
                views.OfType<CBankListbox>().Single().SeparatorColor = skin.NamedColors[0];
                views.OfType<CTreeView>().Single().FolderImage = skin.Images[0];
                views.OfType<CArpeggiatorView>().Single().VelocityHeight = 12;
                views.OfType<CModMatrixModulationType>().Single().ModulationIndex = 2;
                CTabHeader header = views.OfType<CTabHeader>().Single();
                header.MenuItemStyle = skin.Styles[0];
                header.HighlightColor = skin.NamedColors[0];
                header.LayerIndex = 1;
                List<CView> copies = new List<CView>();
                foreach (CView view in views)
                {
                    CView copy = (CView)view.Clone();
                    Assert.IsType(view.GetType(), copy);
                    // Only these classes have their saved settings compared; every other copy is
                    // checked for its type alone.
                    if (view is CBankListbox || view is CMultiLineLabel || view is CTreeView || view is CArpeggiatorView || view is CModMatrixModulationType || view is CModMatrixParameter || view is CTabHeader || view is CSynthModulesMultiView)
                        Assert.Equal(Settings(view), Settings(copy));
                    // Only copies of the frame's direct children are kept for pasting.
                    if (view.Parent == skin.Frame)
                        copies.Add(copy);
                }

                // A container without a scrollbar style saves.
                views.OfType<CModulationSourcesContainer>().Single().ScrollbarStyle = null;

                // This first save captures the edited skin; the resave of the reloaded skin
                // overwrites the same file, but the first result is already parsed into memory.
                XmlElement saved = SaveAndRead(skin);
                CSkin reloaded = new CSkin();
                reloaded.Load(folder);
                AssertSameTree(saved, SaveAndRead(reloaded), "");

                // Pasted, the copies draw and save like the views they copy.
                foreach (CView copy in copies)
                    skin.Frame.AddView(copy);
                // Drawing and saving after the paste only have to succeed.
                Draw(skin);
                skin.Save();
            }
            finally
            {
                // Clones leave the paste source and destination set on the shared paste settings.
                CSkin.PasteProperties.DestinationSkin = null;
                // The recursive delete removes the saved files along with the copied data.
                Directory.Delete(folder, true);
            }
        }
    }
}
