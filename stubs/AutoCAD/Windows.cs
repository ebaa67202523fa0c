// Stand-in for AutoCAD's ribbon and application menu (Autodesk.Windows): not AutoCAD's code, only the members that the
// plug-in calls. The real one is WPF; this one holds no WPF-typed member (images and orientation are plain objects),
// so it loads under Mono. It draws nothing and raises no event: there is no ribbon, as at AutoCAD's start-up, and the
// menu never opens, so the plug-in's menu entry and ribbon panel run only inside AutoCAD.
#pragma warning disable 67 // the events are never raised
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        public static RibbonControl Ribbon { get; }
        public static ApplicationMenu ApplicationMenu { get; } = new ApplicationMenu();
        public static event EventHandler ItemInitialized;
    }

    public class ApplicationMenu
    {
        public event EventHandler Opening;
        public RibbonMenuItem MenuContent { get; } = new RibbonMenuItem();
    }

    public enum RibbonItemSize
    {
        Standard,
        Large
    }

    public class RibbonItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
        public object Image { get; set; }
        public object LargeImage { get; set; }
        public bool ShowText { get; set; }
        public bool ShowImage { get; set; }
        public bool IsVisible { get; set; }
        public RibbonItemSize Size { get; set; }
        public ICommand CommandHandler { get; set; }
        public object CommandParameter { get; set; }
    }

    public class RibbonButton : RibbonItem
    {
        public object Orientation { get; set; }
    }

    public class RibbonMenuItem : RibbonItem
    {
        public Collection<RibbonItem> Items { get; } = new Collection<RibbonItem>();
    }

    public class ApplicationMenuItem : RibbonMenuItem
    {
    }

    public class RibbonControl
    {
        public Collection<RibbonTab> Tabs { get; } = new Collection<RibbonTab>();
    }

    public class RibbonTab
    {
        public string Title { get; set; }
        public Collection<RibbonPanel> Panels { get; } = new Collection<RibbonPanel>();
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
    }

    public class RibbonPanelSource
    {
        public string Title { get; set; }
        public Collection<RibbonItem> Items { get; } = new Collection<RibbonItem>();
    }
}
