// Stand-in for AutoCAD's runtime API (Autodesk.AutoCAD.Runtime): not AutoCAD's code, only what the plug-in and the
// host program call.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>What the host creates and initializes when it loads a plug-in.</summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    /// <summary>Marks a static method as the command typed under GlobalName.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; }
    }

    public class Exception : System.Exception
    {
    }

    /// <summary>The class of a drawing object, known by its DXF name.</summary>
    public class RXClass
    {
        internal RXClass(string dxfName)
        {
            DxfName = dxfName;
        }

        public string DxfName { get; }
    }
}
