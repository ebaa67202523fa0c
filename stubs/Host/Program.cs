// Stand-in for AutoCAD as the host program: not AutoCAD. It does AutoCAD's part for a plug-in and no more: it loads
// the plug-in assembly, creates its IExtensionApplication and calls Initialize (with no ribbon, as at AutoCAD's
// start-up), makes the drawing given on its command line the active document, then runs each command typed on
// standard input, found by its CommandMethod name.
// Usage: Host.exe PLUGIN.dll DRAWING-NAME LUNITS [ENTITY ...], an entity being solid:x0,y0,z0,x1,y1,z1 (the box
// between two corners), mesh: with the same corners (that box as a mesh) or block: with the corners of several
// boxes joined by / (a block reference holding those box solids).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Host
{
    public static class Program
    {
        // The corners of a box's faces, counter-clockwise seen from outside; bits 1, 2 and 4 of a corner pick the
        // high X, Y and Z.
        private static readonly int[] Faces = { 0, 2, 3, 1, 4, 5, 7, 6, 0, 1, 5, 4, 2, 6, 7, 3, 0, 4, 6, 2, 1, 3, 7, 5 };

        public static void Main(string[] args)
        {
            Type[] types = Assembly.LoadFrom(args[0]).GetTypes();
            foreach (Type type in types.Where(t => typeof(IExtensionApplication).IsAssignableFrom(t)))
            {
                ((IExtensionApplication)Activator.CreateInstance(type)).Initialize();
            }
            Application.DocumentManager.MdiActiveDocument = OpenDrawing(args[1], int.Parse(args[2]), args.Skip(3));
            ILookup<string, MethodInfo> commands = types.SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Where(m => m.IsDefined(typeof(CommandMethodAttribute)))
                .ToLookup(m => m.GetCustomAttribute<CommandMethodAttribute>().GlobalName, StringComparer.OrdinalIgnoreCase);
            Console.Write("Command: ");
            for (string typed; (typed = Console.ReadLine()?.Trim()) != null; Console.Write("Command: "))
            {
                MethodInfo command = commands[typed].FirstOrDefault();
                if (command == null)
                {
                    Console.WriteLine("Unknown command \"" + typed + "\".");
                }
                else
                {
                    command.Invoke(null, null);
                }
            }
        }

        public static Document OpenDrawing(string name, int lunits, IEnumerable<string> entities)
        {
            Database database = new Database { Lunits = lunits };
            foreach (string entity in entities)
            {
                string[] kind = entity.Split(new[] { ':' }, 2);
                Point3d[][] boxes = kind[1].Split('/').Select(Box).ToArray();
                switch (kind[0])
                {
                    case "solid":
                        database.Entities.Add(new Solid3d(boxes[0]));
                        break;
                    case "mesh":
                        database.Entities.Add(new SubDMesh(boxes[0]));
                        break;
                    case "block":
                        database.Entities.Add(new BlockReference(boxes.Select(box => new Solid3d(box))));
                        break;
                    default:
                        throw new ArgumentException("Unknown entity " + entity);
                }
            }
            return new Document(name, database);
        }

        /// <summary>The twelve triangles of the box between two corners given as x0,y0,z0,x1,y1,z1.</summary>
        private static Point3d[] Box(string corners)
        {
            double[] c = corners.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            Func<int, int, double> at = (corner, axis) => (corner >> axis & 1) == 0 ? Math.Min(c[axis], c[axis + 3]) : Math.Max(c[axis], c[axis + 3]);
            return Enumerable.Range(0, 6).SelectMany(face => new[] { 0, 1, 2, 0, 2, 3 }.Select(k => Faces[face * 4 + k]))
                .Select(corner => new Point3d(at(corner, 0), at(corner, 1), at(corner, 2))).ToArray();
        }
    }
}
