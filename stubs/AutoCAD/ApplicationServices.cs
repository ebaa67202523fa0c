// Stand-in for AutoCAD's documents (Autodesk.AutoCAD.ApplicationServices): not AutoCAD's code, only the members that
// the plug-in calls and what the host program needs to make a drawing the active document.
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }
    }

    public class Document
    {
        public Document(string name, Database database)
        {
            Name = name;
            Database = database;
            Editor = new Editor(database);
        }

        public string Name { get; }
        public Database Database { get; }
        public Editor Editor { get; }
        public TransactionManager TransactionManager { get; } = new TransactionManager();

        public DocumentLock LockDocument()
        {
            return new DocumentLock();
        }
    }

    public sealed class DocumentLock : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
