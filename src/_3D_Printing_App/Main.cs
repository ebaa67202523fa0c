/*
 * Adds a "3D Printing App" entry to the application menu and a ribbon button, which, like the
 * 3DPrintingApp command, export selected solids, meshes or block references to a temporary STL
 * file and pass it to a native uploader. MyPlugin runs at load and builds the UI either at once or
 * through event handlers that remove themselves after running, if the ribbon is not built yet.
 * Both UI items carry a Handler, whose Execute calls SendToPrintService. SendToPrintService gets a
 * temp path from the native library and lets the user pick objects. It turns them into one
 * Solid3d, shifts that solid toward positive coordinates while writing the STL, and uploads the
 * file with the drawing's unit if one was written.
 */
using System;
using System.IO;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;

using Autodesk.Windows;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;

namespace _3D_Printing_App
{
    /// <summary>
    /// Command object shared by the menu item and the ribbon button. CanExecute returns true, so
    /// both stay enabled.
    /// </summary>
    public class Handler : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter)
        {
            // Both branches make the same call; a parameter of any other type does nothing.
            if (parameter is RibbonButton)
            {
                MyCommands.SendToPrintService();
            }
            else if (parameter is RibbonMenuItem)
            {
                MyCommands.SendToPrintService();
            }
        }
    }
    /// <summary>
    /// The host calls Initialize when it loads the assembly, because the class implements
    /// IExtensionApplication.
    /// </summary>
    public class MyPlugin : Autodesk.AutoCAD.Runtime.IExtensionApplication
    {
        void Autodesk.AutoCAD.Runtime.IExtensionApplication.Initialize()
        {
            // If the ribbon does not exist yet, the menu entry is added the first time the
            // application menu opens, and the panel once the ribbon is initialized. Otherwise both
            // are added right away.
            if (ComponentManager.Ribbon == null)
            {
                ComponentManager.ApplicationMenu.Opening += ApplicationMenu_Opening;
                // ItemInitialized fires for items created before the ribbon exists, so
                // Ribbon_Initialized has to check for it itself.
                ComponentManager.ItemInitialized += Ribbon_Initialized;
            }
            else
            {
                Menuadd();
                Ribbonadd();
            }
        }

        private void Ribbon_Initialized(object sender, EventArgs e)
        {
            // The handler stays subscribed until Ribbon is set, then unsubscribes so that the
            // panel is added only once.
            if (ComponentManager.Ribbon != null)
            {
                ComponentManager.ItemInitialized -= Ribbon_Initialized;
                Ribbonadd();
            }
        }

        void Autodesk.AutoCAD.Runtime.IExtensionApplication.Terminate()
        {
        }

        private void ApplicationMenu_Opening(object sender, EventArgs e)
        {
            // Unsubscribing before adding means only the first opening adds the entry; later
            // openings would otherwise add duplicates.
            ComponentManager.ApplicationMenu.Opening -= ApplicationMenu_Opening;
            Menuadd();
        }
        /// <summary>
        /// Builds one menu item and adds it under each top-level entry whose Id is "AcPublish". If
        /// the menu or its content is null, nothing is added. Runtime exceptions are swallowed so
        /// that a failure here does not stop loading.
        /// </summary>
        private void Menuadd()
        {
            try
            {
                ApplicationMenu am = ComponentManager.ApplicationMenu;

                if (am != null)
                {
                    if (am.MenuContent != null)
                    {
                        ApplicationMenuItem appItem = new ApplicationMenuItem();
                        appItem.Text = "3D Printing App";
                        // Text values and icons come from the resource manager that Resources3yd
                        // caches.
                        appItem.Description = Resources3yd.RM.GetString("shortdescription");
                        appItem.CommandHandler = new Handler();
                        appItem.LargeImage = GetIcon("icon_32x32");
                        appItem.Image = GetIcon("icon_16x16");
                        appItem.IsVisible = true;
                        appItem.Id = "ID_Printing_App";
                        appItem.ShowText = true;
                        appItem.Size = RibbonItemSize.Standard;

                        // The matched item is cast to ApplicationMenuItem so that its Items
                        // collection can be used.
                        for (int i = 0; i < am.MenuContent.Items.Count; i++)
                        {
                            // Each matching entry gets the item; if nothing matches, the item is
                            // built and then dropped.
                            if (am.MenuContent.Items[i].Id == "AcPublish")
                            {
                                ((ApplicationMenuItem)am.MenuContent.Items[i]).Items.Add(appItem);
                            }
                        }

                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            {
            }
        }
        /// <summary>
        /// Wraps the button in a panel and adds it to tabs with the expected titles, or to a new
        /// tab if none has them. Only AutoCAD runtime exceptions are caught here.
        /// </summary>
        private void Ribbonadd()
        {
            try
            {
                RibbonControl rc = ComponentManager.Ribbon;
                RibbonButton ribbonButton = createButton();
                RibbonPanelSource rps = new RibbonPanelSource();
                rps.Title = Resources3yd.RM.GetString("company");
                rps.Items.Add(ribbonButton);
                RibbonPanel panel = new RibbonPanel();
                panel.Source = rps;

                bool foundpanel = false;
                foreach (RibbonTab tab in rc.Tabs)
                {
                    // ToLower makes the title match case-insensitive, so "Add-Ins" and "PLUG-INS"
                    // both qualify; each matching tab gets the panel.
                    if (tab.Title.ToLower() == "add-ins" || tab.Title.ToLower() == "plug-ins")
                    {
                        tab.Panels.Add(panel);
                        foundpanel = true;
                    }
                }
                // With no matching tab, a new tab titled from the "shortcompany" resource holds
                // the panel.
                if (foundpanel == false)
                {
                    RibbonTab tabb = new RibbonTab();
                    tabb.Title = Resources3yd.RM.GetString("shortcompany");
                    tabb.Panels.Add(panel);
                    rc.Tabs.Add(tabb);
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            {
                                
            }
        }
        /// <summary>
        /// Builds a large, vertical button with its text shown. Its Id and CommandParameter are the
        /// same string as the registered command name.
        /// </summary>
        private RibbonButton createButton()
        {
            RibbonButton ribbonButton = new RibbonButton();
            ribbonButton.LargeImage = GetIcon("icon_32x32");
            ribbonButton.ShowImage = true;
            ribbonButton.Text = "3D Printing App";
            ribbonButton.ShowText = true;
            ribbonButton.CommandParameter = "3DPrintingApp";
            ribbonButton.Orientation = System.Windows.Controls.Orientation.Vertical;
            ribbonButton.Size = RibbonItemSize.Large;
            ribbonButton.Description = Resources3yd.RM.GetString("description");
            ribbonButton.Id = "3DPrintingApp";
            ribbonButton.CommandHandler = new Handler();
            return ribbonButton;
        }
        /// <summary>
        /// Loads a named bitmap resource and converts it to a WPF ImageSource, the image type the
        /// ribbon items take.
        /// </summary>
        private ImageSource GetIcon(string ico)
        {
            System.Drawing.Bitmap bm = (Resources3yd.RM.GetObject(ico)) as System.Drawing.Bitmap;
            // GetHbitmap creates a GDI bitmap handle, which is turned into a WPF image. The WPF image
            // holds its own copy, so the handle and the bitmap are freed.
            IntPtr hbitmap = bm.GetHbitmap();
            // Int32Rect.Empty takes the whole bitmap, and FromEmptyOptions keeps its pixel size.
            ImageSource ic = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hbitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(hbitmap);
            bm.Dispose();
            return ic;
        }
        /// <summary>
        /// GDI's DeleteObject frees the handle made by GetHbitmap, which the garbage collector does
        /// not release.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
    }
    /// <summary>
    /// Holds the export command and the two native entry points it uses.
    /// </summary>
    public class MyCommands
    {
        /// <summary>
        /// Cdecl has to match the native export. All three strings are passed as UTF-16 pointers:
        /// the STL path, the unit and an origin tag.
        /// </summary>
        [DllImport("upload3yd.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void StartUpload([MarshalAs(UnmanagedType.LPWStr)]string filePath, [MarshalAs(UnmanagedType.LPWStr)]string unit, [MarshalAs(UnmanagedType.LPWStr)]string origin);
        /// <summary>
        /// CharSet.Unicode marshals the StringBuilder as a writable UTF-16 buffer. bufferLength
        /// gives the native side the number of characters it may write.
        /// </summary>
        [DllImport("upload3yd.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetTempStlFilePath(System.Text.StringBuilder desiredFileName, int bufferLength);

        /// <summary>
        /// The attribute registers the command for the command line. The ribbon Handler calls this
        /// same static method directly.
        /// </summary>
        [CommandMethod("3DPrintingApp")]
        public static void SendToPrintService()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // The lock is held for the whole run, so objects can be opened for write even when the
            // call comes from the ribbon handler rather than from a command.
            using (doc.LockDocument())
            {
                // The value read here is written back to the database once an export has been
                // attempted.
                double facetres = doc.Database.Facetres;
                // This keeps the text after the last backslash, so a name like a\b.dwg gives
                // b.dwg. With no backslash, LastIndexOf returns -1 and the whole name is kept.
                string currdoc = doc.Name.Substring(doc.Name.LastIndexOf("\\") + 1);
                // The buffer starts with the drawing name and gets a capacity of 260, and that
                // capacity is passed to the native call as the buffer length. The call writes the
                // temporary STL path back into it, and the STL is written there.
                System.Text.StringBuilder sb = new System.Text.StringBuilder(currdoc, 260);
                GetTempStlFilePath(sb, sb.Capacity);
                string filePath = sb.ToString();

                Editor ed = doc.Editor;

                // The filter limits picks to 3D solids, meshes and block references, the same
                // three DXF names handled below.
                PromptSelectionResult selection = SelectSolids(ed, "\nSelect solid objects to print");

                // If the selection is cancelled or empty, nothing is deleted, written or uploaded.
                if (selection.Status == PromptStatus.OK)
                {
                    if (selection.Value.Count > 0)
                    {
                        // An STL left at filePath by an earlier run is removed, so only what this run
                        // writes is uploaded.
                        File.Delete(filePath);
                        // Clones, converted solids and exploded pieces are built inside this
                        // transaction but never appended to the database, so the drawing itself is
                        // not changed.
                        using (Transaction tr = doc.TransactionManager.StartTransaction())
                        {
                            ObjectId[] ids = selection.Value.GetObjectIds();
                            string type;
                            // With one object, its DXF class name decides how it becomes a single
                            // Solid3d.
                            if (ids.Length == 1)  //If only one item is selected
                            {
                                type = ids[0].ObjectClass.DxfName;

                                switch (type)  //Get results if there is only one selection
                                {
                                    case "3DSOLID":
                                        // The solid is opened for write but only cloned. The clone
                                        // is what gets moved and written, so the drawing's solid
                                        // stays where it is.
                                        Solid3d solidwork = tr.GetObject(ids[0], OpenMode.ForWrite) as Solid3d;
                                        if (solidwork != null)
                                        {
                                            Solid3d solclone = solidwork.Clone() as Solid3d;

                                            // A negative minimum on any axis sends the clone
                                            // through MoveObject, which writes it shifted;
                                            // otherwise it is written in place.
                                            if (solclone.GeometricExtents.MinPoint.X < 0 || solclone.GeometricExtents.MinPoint.Y < 0 || solclone.GeometricExtents.MinPoint.Z < 0)
                                            {
                                                MoveObject(solclone, filePath, true);
                                            }
                                            else
                                            {
                                                solclone.StlOut(filePath, false);
                                            }
                                            solclone.Dispose();
                                        }
                                        break;
                                    case "MESH":
                                        SubDMesh solidmesh = tr.GetObject(ids[0], OpenMode.ForWrite) as SubDMesh;
                                        if (solidmesh != null)
                                        {
                                            // The mesh is converted into a new Solid3d; if
                                            // conversion gives null, nothing is written.
                                            Solid3d solidmeshclone = solidmesh.ConvertToSolid(true, true);
                                            if (solidmeshclone != null)
                                            {
                                                if (solidmeshclone.GeometricExtents.MinPoint.X < 0 || solidmeshclone.GeometricExtents.MinPoint.Y < 0 || solidmeshclone.GeometricExtents.MinPoint.Z < 0)
                                                {
                                                    MoveObject(solidmeshclone, filePath, true);
                                                }
                                                else
                                                {
                                                    solidmeshclone.StlOut(filePath, false);
                                                }
                                            }
                                        }
                                        break;
                                    case "INSERT":
                                        // Explode fills eBOs with new objects for the block's
                                        // entities and leaves the block reference as it is.
                                        DBObjectCollection eBOs = new DBObjectCollection();
                                        (tr.GetObject(ids[0], OpenMode.ForRead) as BlockReference).Explode(eBOs);
                                        Solid3d blockclone = null;
                                        foreach (DBObject eBO in eBOs)
                                        {
                                            Solid3d subsol = eBO as Solid3d;
                                            if (subsol != null)
                                            {
                                                Solid3dMassProperties mp = subsol.MassProperties;
                                                // Pieces with zero volume are skipped. All solids
                                                // with volume are united into one clone, which is
                                                // written once.
                                                if (mp.Volume > 0)
                                                {
                                                    if (blockclone == null)
                                                    {
                                                        blockclone = subsol.Clone() as Solid3d;
                                                    }
                                                    else
                                                    {
                                                        blockclone.BooleanOperation(BooleanOperationType.BoolUnite, subsol);
                                                    }
                                                }
                                            }
                                        }
                                        if (blockclone != null)
                                        {
                                            // Same negative-extents test as for a single solid,
                                            // applied to the united block pieces.
                                            if (blockclone.GeometricExtents.MinPoint.X < 0 || blockclone.GeometricExtents.MinPoint.Y < 0 || blockclone.GeometricExtents.MinPoint.Z < 0)
                                            {
                                                MoveObject(blockclone, filePath, true);
                                            }
                                            else
                                                blockclone.StlOut(filePath, false);
                                            blockclone.Dispose();
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else     //if multiple items get selected
                            {
                                // With several objects, the first one becomes the base solid
                                // full3dsol, and every later object is united into a clone of it.
                                Solid3d full3dsol = null;
                                type = ids[0].ObjectClass.DxfName;
                                switch (type)
                                {
                                    case "3DSOLID":
                                        // Here the base is the drawing's own solid; the clone
                                        // taken below keeps all unions off it.
                                        full3dsol = tr.GetObject(ids[0], OpenMode.ForWrite) as Solid3d;
                                        break;
                                    case "MESH":
                                        SubDMesh solidmesh = tr.GetObject(ids[0], OpenMode.ForWrite) as SubDMesh;
                                        if (solidmesh != null)
                                        {
                                            full3dsol = solidmesh.ConvertToSolid(true, true);
                                        }
                                        break;
                                    case "INSERT":
                                        DBObjectCollection eBOs = new DBObjectCollection();
                                        (tr.GetObject(ids[0], OpenMode.ForRead) as BlockReference).Explode(eBOs);
                                        foreach (DBObject eBO in eBOs)
                                        {
                                            // The block's first solid becomes the base and its other
                                            // solids are united into it; other entities are skipped.
                                            Solid3d subsol = eBO as Solid3d;
                                            if (subsol != null)
                                            {
                                                if (full3dsol == null)
                                                {
                                                    // The first exploded solid itself becomes the base;
                                                    // it is a product of Explode, not a database object.
                                                    full3dsol = subsol;
                                                }
                                                else
                                                {
                                                    full3dsol.BooleanOperation(BooleanOperationType.BoolUnite, subsol);
                                                }
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                if (full3dsol != null)
                                {
                                    try
                                    {
                                        // lastone is set on the final index, so the STL is written
                                        // once, after every union. For three objects, k=1 leaves
                                        // it false and k=2 sets it true.
                                        bool lastone = false;
                                        // All later unions accumulate in this clone.
                                        Solid3d full3dclone = full3dsol.Clone() as Solid3d;

                                        for (int k = 1; k < ids.Length; k++)
                                        {
                                            if (k == ids.Length - 1)
                                            {
                                                lastone = true;
                                            }
                                            type = ids[k].ObjectClass.DxfName;
                                            switch (type)
                                            {
                                                case "3DSOLID":
                                                    Solid3d solid = tr.GetObject(ids[k], OpenMode.ForWrite) as Solid3d;
                                                    if (solid != null)
                                                    {
                                                        Solid3d solclone = solid.Clone() as Solid3d;

                                                        full3dclone.BooleanOperation(BooleanOperationType.BoolUnite, solclone);
                                                        // The test runs after each union. With lastone
                                                        // false, MoveObject moves the clone and moves it
                                                        // straight back, so nothing changes until the last
                                                        // object.
                                                        if (full3dclone.GeometricExtents.MinPoint.X < 0 || full3dclone.GeometricExtents.MinPoint.Y < 0 || full3dclone.GeometricExtents.MinPoint.Z < 0)
                                                        {
                                                            MoveObject(full3dclone, filePath, lastone);
                                                        }
                                                        else if (lastone)
                                                        {
                                                            full3dclone.StlOut(filePath, false);
                                                            // After the final write, the united clone is
                                                            // disposed.
                                                            full3dclone.Dispose();
                                                        }
                                                    }
                                                    break;
                                                case "MESH":
                                                    SubDMesh solidmesh = tr.GetObject(ids[k], OpenMode.ForWrite) as SubDMesh;
                                                    if (solidmesh != null)
                                                    {
                                                        Solid3d solidmeshclone = solidmesh.ConvertToSolid(true, true);

                                                        if (solidmeshclone != null)
                                                        {
                                                            // The converted mesh solid is united into the
                                                            // running clone, just as a solid clone is above.
                                                            full3dclone.BooleanOperation(BooleanOperationType.BoolUnite, solidmeshclone);
                                                            if (full3dclone.GeometricExtents.MinPoint.X < 0 || full3dclone.GeometricExtents.MinPoint.Y < 0 || full3dclone.GeometricExtents.MinPoint.Z < 0)
                                                            {
                                                                MoveObject(full3dclone, filePath, lastone);
                                                            }
                                                            else if (lastone)
                                                            {
                                                                full3dclone.StlOut(filePath, false);
                                                                full3dclone.Dispose();
                                                            }
                                                        }
                                                    }
                                                    break;
                                                case "INSERT":
                                                    DBObjectCollection eBOs = new DBObjectCollection();
                                                    (tr.GetObject(ids[k], OpenMode.ForRead) as BlockReference).Explode(eBOs);
                                                    foreach (DBObject eBO in eBOs)
                                                    {
                                                        Solid3d subsol = eBO as Solid3d;
                                                        if (subsol != null)
                                                        {
                                                            Solid3d subsolclone = subsol.Clone() as Solid3d;

                                                            // Each solid from the exploded block is cloned and
                                                            // united in turn. When the block is last, the write
                                                            // runs after each of its pieces, so the final file
                                                            // holds the full union.
                                                            full3dclone.BooleanOperation(BooleanOperationType.BoolUnite, subsolclone);
                                                            if (full3dclone.GeometricExtents.MinPoint.X < 0 || full3dclone.GeometricExtents.MinPoint.Y < 0 || full3dclone.GeometricExtents.MinPoint.Z < 0)
                                                            {
                                                                MoveObject(full3dclone, filePath, lastone);
                                                            }
                                                            else if (lastone)
                                                            {
                                                                full3dclone.StlOut(filePath, false);
                                                            }
                                                        }
                                                    }
                                                    // The union is disposed only once the last block's
                                                    // solids are all united into it.
                                                    if (lastone)
                                                    {
                                                        full3dclone.Dispose();
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                    catch (Autodesk.AutoCAD.Runtime.Exception)
                                    {
                                        // A failed union may have left a partial STL, which is not
                                        // uploaded.
                                        File.Delete(filePath);
                                    }

                                }
                            }
                            // Committing closes the transaction. The objects were only read or
                            // cloned, so no geometry in the drawing is altered.
                            tr.Commit();
                        }
                        // The uploader is called only when this run wrote an STL file at filePath.
                        if (File.Exists(filePath))
                        {
                            int units = doc.Database.Lunits;
                            string unit;
                            // Lunits values 3 and 4 send "in"; any other value, for example 2,
                            // sends "mm".
                            if (units == 3 || units == 4)
                            {
                                unit = "in";
                            }
                            else
                            {
                                unit = "mm";
                            }
                            // The origin tag is passed to the uploader unchanged.
                            StartUpload(filePath, unit, "autocad_1_2");
                        }
                        // The facet resolution read at the start is written back.
                        doc.Database.Facetres = facetres;
                    }
                }
            }
        }
        /// <summary>
        /// Displaces the solid by the vector from its mass-property extents minimum to the point
        /// from checkLocation, writes the STL if lastone, then applies the inverse displacement.
        /// The solid therefore ends where it began, calls with lastone false leave no trace, and
        /// later unions in the loop stay in drawing coordinates.
        /// </summary>
        private static void MoveObject(Solid3d solclone, string filePath, bool lastone)
        {
            Point3d minpoint = solclone.MassProperties.Extents.MinPoint;
            Point3d cent = checkLocation(solclone);
            Vector3d movevector = minpoint.GetVectorTo(cent);
            solclone.TransformBy(Matrix3d.Displacement(movevector));
            if (lastone)
            {
                solclone.StlOut(filePath, false);
            }
            solclone.TransformBy(Matrix3d.Displacement(movevector).Inverse());
        }
        /// <summary>
        /// Picks a target point for the solid's minimum, axis by axis: a negative minimum m maps to
        /// -m, and a non-negative axis takes the centroid coordinate. The branches cover each mix
        /// of negative axes, and the final else covers all three negative. For min (-5, 2, 0) and
        /// centroid (1, 7, 3), the first branch gives (5, 7, 3); if both extents share that
        /// minimum, MoveObject then moves by (10, 5, 3).
        /// </summary>
        private static Point3d checkLocation(Solid3d sol)
        {

            if (sol.GeometricExtents.MinPoint.X < 0 && sol.GeometricExtents.MinPoint.Y >= 0 && sol.GeometricExtents.MinPoint.Z >= 0)
            {
                return new Point3d(-sol.GeometricExtents.MinPoint.X, sol.MassProperties.Centroid.Y, sol.MassProperties.Centroid.Z);
            }
            else if (sol.GeometricExtents.MinPoint.X >= 0 && sol.GeometricExtents.MinPoint.Y < 0 && sol.GeometricExtents.MinPoint.Z >= 0)
            {
                return new Point3d(sol.MassProperties.Centroid.X, -sol.GeometricExtents.MinPoint.Y, sol.MassProperties.Centroid.Z);
            }
            else if (sol.GeometricExtents.MinPoint.X >= 0 && sol.GeometricExtents.MinPoint.Y >= 0 && sol.GeometricExtents.MinPoint.Z < 0)
            {
                return new Point3d(sol.MassProperties.Centroid.X, sol.MassProperties.Centroid.Y, -sol.GeometricExtents.MinPoint.Z);
            }
            else if (sol.GeometricExtents.MinPoint.X < 0 && sol.GeometricExtents.MinPoint.Y < 0 && sol.GeometricExtents.MinPoint.Z >= 0)
            {
                return new Point3d(-sol.GeometricExtents.MinPoint.X, -sol.GeometricExtents.MinPoint.Y, sol.MassProperties.Centroid.Z);
            }
            else if (sol.GeometricExtents.MinPoint.X < 0 && sol.GeometricExtents.MinPoint.Y >= 0 && sol.GeometricExtents.MinPoint.Z < 0)
            {
                return new Point3d(-sol.GeometricExtents.MinPoint.X, sol.MassProperties.Centroid.Y, -sol.GeometricExtents.MinPoint.Z);
            }
            else if (sol.GeometricExtents.MinPoint.X >= 0 && sol.GeometricExtents.MinPoint.Y < 0 && sol.GeometricExtents.MinPoint.Z < 0)
            {
                return new Point3d(sol.MassProperties.Centroid.X, -sol.GeometricExtents.MinPoint.Y, -sol.GeometricExtents.MinPoint.Z);
            }
            else
            {
                return new Point3d(-sol.GeometricExtents.MinPoint.X, -sol.GeometricExtents.MinPoint.Y, -sol.GeometricExtents.MinPoint.Z);
            }
        }
        /// <summary>
        /// Prompts with the given message and returns the selection result. Status decides whether
        /// the caller goes on.
        /// </summary>
        private static PromptSelectionResult SelectSolids(Editor ed, string prompt)
        {
            // Ask to select objects
            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = prompt;
            // Specify the filter
            SelectionFilter ftrSolids = new SelectionFilter(
                    new TypedValue[]
                    {
                            new TypedValue((int)DxfCode.Operator,"<or"),
                            new TypedValue((int)DxfCode.Start,"3DSOLID"),
                            new TypedValue((int)DxfCode.Start,"MESH"),
                            new TypedValue((int)DxfCode.Start,"INSERT"),
                            new TypedValue((int)DxfCode.Operator,"or>")
                    }
            );

            // The <or ... or> pair lets an object pass if its entity type (DxfCode.Start) equals
            // any one of the three names; without the operators, all conditions would have to
            // match at once.
            return ed.GetSelection(pso, ftrSolids);

        }


    }
}
