/*
 * Runs the plug-in's command on drawings built by the host's OpenDrawing and checks the uploads
 * list and the uploaded STL bytes under TMPDIR/print-service. The expected bytes come from the
 * stub's own StlOut, run on a solid that the test unites or moves by hand, so a passing test means
 * the command chose the same pieces, in the same order and at the same place. Each test first
 * makes its drawing the active document through Open, and only then calls the command.
 */
using System;
using System.IO;
using System.Linq;
using _3D_Printing_App;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Windows;
using Host;
using Xunit;

namespace _3D_Printing_App.Tests
{
    /// <summary>
    /// Runs the command on a drawing made active as the host makes it. Each test has its own temp folder (TMPDIR), so
    /// the uploader stand-in writes the STL there and its print service keeps the uploads in TMPDIR/print-service.
    /// </summary>
    public class ExportTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder under the
        /// real temp path.
        /// </summary>
        private readonly string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so that Dispose can put it back; if TMPDIR was unset this is null, and setting null
        /// removes the variable again.
        /// </summary>
        private readonly string oldTemp = Environment.GetEnvironmentVariable("TMPDIR");

        public ExportTests()
        {
            Directory.CreateDirectory(temp);
            // On Unix, Path.GetTempPath reads TMPDIR, so every later temp path in the test points
            // into this folder.
            Environment.SetEnvironmentVariable("TMPDIR", temp);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("TMPDIR", oldTemp);
            // The recursive delete also removes print-service and expected.stl.
            Directory.Delete(temp, true);
        }

        private string PrintService(string file)
        {
            return Path.Combine(temp, "print-service", file);
        }

        private static Document Open(int lunits, params string[] entities)
        {
            // The drawing's path has a folder and a .dwg extension, but the tests expect the
            // upload to be named gear.stl.
            Document doc = Program.OpenDrawing(@"C:\parts\gear.dwg", lunits, entities);
            // This replaces any drawing that an earlier Open left active, which is what lets one
            // test run the command twice on two drawings.
            Application.DocumentManager.MdiActiveDocument = doc;
            return doc;
        }

        private byte[] Expected(Solid3d solid)
        {
            // The file goes in temp itself rather than in print-service, and each call overwrites
            // it.
            string path = Path.Combine(temp, "expected.stl");
            // The stub ignores asciiFormat and always writes binary: an 80-byte header, a count,
            // then 50 bytes per triangle, so one box of 12 triangles gives 84 + 600 = 684 bytes.
            solid.StlOut(path, false);
            return File.ReadAllBytes(path);
        }

        [Fact]
        public void OneSolidAtPositiveCoordinatesIsUploadedWhereItIs()
        {
            Document doc = Open(2, "solid:1,2,3,4,6,8");
            doc.Database.Facetres = 2;

            MyCommands.SendToPrintService();

            // Lunits 2 gives "mm" here, and Lunits 4 gives "in" in
            // SeveralPicksAreUnitedIntoOneStl.
            Assert.Equal(new[] { "gear.stl mm autocad_1_2" }, File.ReadAllLines(PrintService("uploads.txt")));
            Assert.Equal(Expected((Solid3d)doc.Database.Entities[0]), File.ReadAllBytes(PrintService("gear.stl")));
            // The command must leave Facetres as it found it.
            Assert.Equal(2, doc.Database.Facetres);
        }

        [Fact]
        public void SolidBelowZeroIsUploadedMovedIntoPositiveSpace()
        {
            // Min (-5, 2, 3) and centroid (0, 4, 6): checkLocation's target is (5, 4, 6), a move of (10, 2, 3).
            Document doc = Open(2, "solid:-5,2,3,5,6,9");
            Solid3d drawn = (Solid3d)doc.Database.Entities[0];

            MyCommands.SendToPrintService();

            // TransformBy replaces the clone's triangle array rather than changing it in place, so
            // the drawn solid keeps its place.
            Solid3d moved = (Solid3d)drawn.Clone();
            moved.TransformBy(Matrix3d.Displacement(new Vector3d(10, 2, 3)));
            Assert.Equal(Expected(moved), File.ReadAllBytes(PrintService("gear.stl")));
            // Only a copy was moved: the drawing still reaches -5.
            Assert.Equal(-5, drawn.GeometricExtents.MinPoint.X);
        }

        /// <summary>The solids between the given corners, united as the command unites its picks.</summary>
        private static Solid3d Union(params string[] boxes)
        {
            // Going through OpenDrawing winds the boxes exactly as the drawn ones are wound, so
            // the bytes can match.
            Solid3d[] solids = Program.OpenDrawing("union", 2, boxes.Select(box => "solid:" + box)).Database.Entities.Cast<Solid3d>().ToArray();
            foreach (Solid3d solid in solids.Skip(1))
            {
                // The stub's union appends triangles, so the boxes must be united in the order
                // they were picked.
                solids[0].BooleanOperation(BooleanOperationType.BoolUnite, solid);
            }
            return solids[0];
        }

        [Fact]
        public void SeveralPicksAreUnitedIntoOneStl()
        {
            // Four boxes are picked through three kinds of entity: a solid, a mesh, and a block
            // holding two box solids.
            Open(4, "solid:0,0,0,1,1,1", "mesh:2,0,0,3,1,1", "block:4,0,0,5,1,1/6,0,0,7,1,1");

            MyCommands.SendToPrintService();

            Assert.Equal(new[] { "gear.stl in autocad_1_2" }, File.ReadAllLines(PrintService("uploads.txt")));
            Assert.Equal(Expected(Union("0,0,0,1,1,1", "2,0,0,3,1,1", "4,0,0,5,1,1", "6,0,0,7,1,1")), File.ReadAllBytes(PrintService("gear.stl")));
        }

        [Fact]
        public void ABlockPickedAloneOrFirstIsWrittenWithAllItsSolids()
        {
            Open(2, "block:0,0,0,1,1,1/2,0,0,3,1,1");
            MyCommands.SendToPrintService();
            Assert.Equal(Expected(Union("0,0,0,1,1,1", "2,0,0,3,1,1")), File.ReadAllBytes(PrintService("gear.stl")));

            Open(2, "block:0,0,0,1,1,1/2,0,0,3,1,1", "solid:4,0,0,5,1,1");
            MyCommands.SendToPrintService();
            Assert.Equal(Expected(Union("0,0,0,1,1,1", "2,0,0,3,1,1", "4,0,0,5,1,1")), File.ReadAllBytes(PrintService("gear.stl")));
        }

        [Fact]
        public void UnionReachingBelowZeroIsMovedOnlyOnceWhenWritten()
        {
            // The mesh takes the union below zero before the last pick. The union's min is (-2, 0, 0) and its
            // centroid (2/3, 1/2, 1/2), so checkLocation's target is (2, 1/2, 1/2), a move of (4, 1/2, 1/2).
            Open(2, "solid:0,0,0,1,1,1", "mesh:-2,0,0,-1,1,1", "solid:2,0,0,3,1,1");

            MyCommands.SendToPrintService();

            Solid3d expected = Union("0,0,0,1,1,1", "-2,0,0,-1,1,1", "2,0,0,3,1,1");
            expected.TransformBy(Matrix3d.Displacement(new Vector3d(4, 0.5, 0.5)));
            Assert.Equal(Expected(expected), File.ReadAllBytes(PrintService("gear.stl")));
        }

        [Fact]
        public void NothingSelectableWritesAndUploadsNothing()
        {
            // Nothing is selectable, so not even the print-service folder may appear.
            Open(2);

            MyCommands.SendToPrintService();

            Assert.Empty(Directory.GetFileSystemEntries(temp));
        }

        [Fact]
        public void APickThatWritesNothingDoesNotUploadTheLastRunsStl()
        {
            Open(2, "solid:0,0,0,1,1,1");
            MyCommands.SendToPrintService();
            // A block whose only piece is flat has no volume, so nothing is written for it.
            Open(2, "block:0,0,0,1,1,0");
            MyCommands.SendToPrintService();

            // Only the first run's upload is listed.
            Assert.Single(File.ReadAllLines(PrintService("uploads.txt")));
        }

        [Fact]
        public void RibbonButtonAndMenuItemRunTheCommandAndOtherParametersDoNothing()
        {
            Open(2, "solid:1,1,1,2,2,2");
            Handler handler = new Handler();

            // Both ribbon and menu entries run the command, while a string parameter does nothing,
            // so two uploads are expected.
            handler.Execute(new RibbonButton());
            handler.Execute(new ApplicationMenuItem());
            handler.Execute("3DPrintingApp");

            Assert.Equal(2, File.ReadAllLines(PrintService("uploads.txt")).Length);
        }

        [Fact]
        public void ResourcesHoldTheTextsAndIcons()
        {
            foreach (string name in new[] { "shortdescription", "description", "company", "shortcompany" })
            {
                Assert.False(string.IsNullOrEmpty(Resources3yd.RM.GetString(name)), name);
            }
            // The icon names must match their pixel widths, 16 and 32.
            Assert.Equal(16, ((System.Drawing.Bitmap)Resources3yd.RM.GetObject("icon_16x16")).Width);
            Assert.Equal(32, ((System.Drawing.Bitmap)Resources3yd.RM.GetObject("icon_32x32")).Width);
        }
    }
}
