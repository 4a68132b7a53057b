// Stand-in for Plugin.Iconize (Xam.Plugin.Iconize): icon modules are registered and kept by prefix; no icons are drawn.
using System.Collections.Generic;

namespace Plugin.Iconize
{
    /// <summary>A font module that serves the icons whose names start with its prefix.</summary>
    public interface IIconModule
    {
        string Prefix { get; }
    }

    public static class Iconize
    {
        static readonly IconModules modules = new IconModules();

        /// <summary>Layout ids given to Init by the Android activity (0 until Init runs).</summary>
        public static int ToolbarResourceId { get; private set; }
        public static int TabLayoutResourceId { get; private set; }

        public static IconModules With(IIconModule module) => modules.With(module);

        public static void Init(int toolbarResourceId, int tabLayoutResourceId)
        {
            ToolbarResourceId = toolbarResourceId;
            TabLayoutResourceId = tabLayoutResourceId;
        }
    }

    /// <summary>Returned by Iconize.With so registrations can be chained.</summary>
    public sealed class IconModules
    {
        internal readonly List<IIconModule> List = new List<IIconModule>();

        public IconModules With(IIconModule module)
        {
            if (module != null && !List.Exists(m => m.GetType() == module.GetType())) List.Add(module);
            return this;
        }
    }
}
