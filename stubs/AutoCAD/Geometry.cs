// Stand-in for AutoCAD's geometry API (Autodesk.AutoCAD.Geometry): not AutoCAD's code, only the members that the
// plug-in calls. Matrix3d holds a displacement alone, the only transform the plug-in makes.
namespace Autodesk.AutoCAD.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public Vector3d GetVectorTo(Point3d point)
        {
            return new Vector3d(point.X - X, point.Y - Y, point.Z - Z);
        }
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public struct Matrix3d
    {
        private readonly Vector3d displacement;

        private Matrix3d(Vector3d displacement)
        {
            this.displacement = displacement;
        }

        public static Matrix3d Displacement(Vector3d vector)
        {
            return new Matrix3d(vector);
        }

        public Matrix3d Inverse()
        {
            return new Matrix3d(new Vector3d(-displacement.X, -displacement.Y, -displacement.Z));
        }

        internal Point3d Transform(Point3d point)
        {
            return new Point3d(point.X + displacement.X, point.Y + displacement.Y, point.Z + displacement.Z);
        }
    }
}
