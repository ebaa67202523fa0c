// Stand-in for AutoCAD's drawing database (Autodesk.AutoCAD.DatabaseServices): not AutoCAD's code, only the members
// that the plug-in calls and the constructors that the host program needs to make a drawing. A solid or a mesh is a
// list of triangles wound so that their normals point outwards; volume, centroid and extents are computed from them.
// A union takes in the other solid's triangles and cuts no overlap away, so overlapping solids count twice in the
// volume and keep their inner faces in the STL. Disposing a solid releases its triangles, as AutoCAD frees the native
// object, so a disposed solid fails when it is used again.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode
    {
        ForRead,
        ForWrite
    }

    public enum BooleanOperationType
    {
        BoolUnite
    }

    /// <summary>DXF group codes: Start holds an entity's type name, Operator a filter's grouping.</summary>
    public enum DxfCode
    {
        Operator = -4,
        Start = 0
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value)
        {
            TypeCode = typeCode;
            Value = value;
        }

        public int TypeCode { get; }
        public object Value { get; }
    }

    /// <summary>Points at an object of the drawing.</summary>
    public struct ObjectId
    {
        internal ObjectId(DBObject target)
        {
            Target = target;
        }

        internal DBObject Target { get; }

        public RXClass ObjectClass
        {
            get { return new RXClass(Target.DxfName); }
        }
    }

    /// <summary>An object of the drawing. Its data is never changed in place, so a member-wise clone is a copy.</summary>
    public abstract class DBObject : IDisposable
    {
        protected DBObject(string dxfName)
        {
            DxfName = dxfName;
        }

        internal string DxfName { get; }

        public ObjectId ObjectId
        {
            get { return new ObjectId(this); }
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public virtual void Dispose()
        {
        }
    }

    public class DBObjectCollection : Collection<DBObject>
    {
    }

    public struct Extents3d
    {
        public Extents3d(Point3d minPoint, Point3d maxPoint)
        {
            MinPoint = minPoint;
            MaxPoint = maxPoint;
        }

        public Point3d MinPoint { get; }
        public Point3d MaxPoint { get; }
    }

    public struct Solid3dMassProperties
    {
        public Solid3dMassProperties(double volume, Point3d centroid, Extents3d extents)
        {
            Volume = volume;
            Centroid = centroid;
            Extents = extents;
        }

        public double Volume { get; }
        public Point3d Centroid { get; }
        public Extents3d Extents { get; }
    }

    public class Solid3d : DBObject
    {
        // Three corners a triangle.
        private Point3d[] corners;

        public Solid3d(IEnumerable<Point3d> corners) : base("3DSOLID")
        {
            this.corners = corners.ToArray();
        }

        public Extents3d GeometricExtents
        {
            get
            {
                return new Extents3d(
                    new Point3d(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z)),
                    new Point3d(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z)));
            }
        }

        /// <summary>
        /// Sums the tetrahedra that each triangle makes with the origin: their signed volumes give the volume, and
        /// their centroids weighted by volume give the centroid.
        /// </summary>
        public Solid3dMassProperties MassProperties
        {
            get
            {
                double volume = 0, x = 0, y = 0, z = 0;
                for (int i = 0; i < corners.Length; i += 3)
                {
                    Point3d a = corners[i], b = corners[i + 1], c = corners[i + 2];
                    double v = (a.X * (b.Y * c.Z - b.Z * c.Y) + a.Y * (b.Z * c.X - b.X * c.Z) + a.Z * (b.X * c.Y - b.Y * c.X)) / 6;
                    volume += v;
                    x += v * (a.X + b.X + c.X) / 4;
                    y += v * (a.Y + b.Y + c.Y) / 4;
                    z += v * (a.Z + b.Z + c.Z) / 4;
                }
                return new Solid3dMassProperties(volume, new Point3d(x / volume, y / volume, z / volume), GeometricExtents);
            }
        }

        public void TransformBy(Matrix3d transform)
        {
            corners = corners.Select(transform.Transform).ToArray();
        }

        public void BooleanOperation(BooleanOperationType operation, Solid3d solid)
        {
            corners = corners.Concat(solid.corners).ToArray();
        }

        public override void Dispose()
        {
            corners = null;
        }

        /// <summary>Writes the triangles as a binary STL file, the only format the plug-in asks for.</summary>
        public void StlOut(string fileName, bool asciiFormat)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(fileName)))
            {
                writer.Write(new byte[80]);
                writer.Write((uint)(corners.Length / 3));
                for (int i = 0; i < corners.Length; i += 3)
                {
                    Vector3d u = corners[i].GetVectorTo(corners[i + 1]), v = corners[i].GetVectorTo(corners[i + 2]);
                    Vector3d normal = new Vector3d(u.Y * v.Z - u.Z * v.Y, u.Z * v.X - u.X * v.Z, u.X * v.Y - u.Y * v.X);
                    double length = Math.Sqrt(normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z);
                    foreach (double value in new[] { normal.X / length, normal.Y / length, normal.Z / length })
                    {
                        writer.Write((float)value);
                    }
                    for (int k = i; k < i + 3; k++)
                    {
                        writer.Write((float)corners[k].X);
                        writer.Write((float)corners[k].Y);
                        writer.Write((float)corners[k].Z);
                    }
                    writer.Write((ushort)0);
                }
            }
        }
    }

    public class SubDMesh : DBObject
    {
        private readonly Point3d[] corners;

        public SubDMesh(IEnumerable<Point3d> corners) : base("MESH")
        {
            this.corners = corners.ToArray();
        }

        public Solid3d ConvertToSolid(bool convertAsSmooth, bool optimize)
        {
            return new Solid3d(corners);
        }
    }

    public class BlockReference : DBObject
    {
        private readonly DBObject[] entities;

        public BlockReference(IEnumerable<DBObject> entities) : base("INSERT")
        {
            this.entities = entities.ToArray();
        }

        /// <summary>Hands back copies of the block's entities.</summary>
        public void Explode(DBObjectCollection entitySet)
        {
            foreach (DBObject entity in entities)
            {
                entitySet.Add((DBObject)entity.Clone());
            }
        }
    }

    public class Database
    {
        public double Facetres { get; set; } = 0.5;
        public int Lunits { get; set; } = 2;

        /// <summary>The drawing's entities, in the order they were drawn.</summary>
        public List<DBObject> Entities { get; } = new List<DBObject>();
    }

    public class Transaction : IDisposable
    {
        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            return id.Target;
        }

        public void Commit()
        {
        }

        public void Dispose()
        {
        }
    }

    public class TransactionManager
    {
        public Transaction StartTransaction()
        {
            return new Transaction();
        }
    }
}
