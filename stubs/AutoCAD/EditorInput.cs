// Stand-in for AutoCAD's command-line input (Autodesk.AutoCAD.EditorInput): not AutoCAD's code, only the members
// that the plug-in calls. The user picks everything that the filter admits.
using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus
    {
        Error,
        OK
    }

    public class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; }
    }

    public class SelectionFilter
    {
        public SelectionFilter(TypedValue[] value)
        {
            Value = value;
        }

        internal TypedValue[] Value { get; }
    }

    public class SelectionSet
    {
        private readonly ObjectId[] ids;

        internal SelectionSet(ObjectId[] ids)
        {
            this.ids = ids;
        }

        public int Count
        {
            get { return ids.Length; }
        }

        public ObjectId[] GetObjectIds()
        {
            return ids;
        }
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value)
        {
            Status = status;
            Value = value;
        }

        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public class Editor
    {
        private readonly Database database;

        internal Editor(Database database)
        {
            this.database = database;
        }

        /// <summary>
        /// Prints the prompt and picks the drawing's entities whose DXF name is one of the filter's Start values,
        /// which the plug-in's filter joins with "or". Picking nothing is an error, as when the user picks nothing.
        /// </summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            object[] names = filter.Value.Where(v => v.TypeCode == (int)DxfCode.Start).Select(v => v.Value).ToArray();
            ObjectId[] ids = database.Entities.Where(e => names.Contains(e.DxfName)).Select(e => e.ObjectId).ToArray();
            Console.WriteLine(options.MessageForAdding + ": " + ids.Length + " found");
            return new PromptSelectionResult(ids.Length > 0 ? PromptStatus.OK : PromptStatus.Error, new SelectionSet(ids));
        }
    }
}
