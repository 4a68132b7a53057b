// Stand-in for Plugin.Iconize's font modules: each one only keeps the icon-name prefix it serves.
namespace Plugin.Iconize.Fonts
{
    public abstract class IconModuleBase : IIconModule
    {
        protected IconModuleBase(string prefix) { Prefix = prefix; }
        public string Prefix { get; }
    }

    public sealed class FontAwesomeRegularModule : IconModuleBase { public FontAwesomeRegularModule() : base("far-") { } }
    public sealed class FontAwesomeSolidModule : IconModuleBase { public FontAwesomeSolidModule() : base("fas-") { } }
    public sealed class FontAwesomeBrandsModule : IconModuleBase { public FontAwesomeBrandsModule() : base("fab-") { } }
    public sealed class MaterialDesignIconsModule : IconModuleBase { public MaterialDesignIconsModule() : base("mdi-") { } }
}
