// Stands for Android.Content, Android.Content.PM and Android.Content.Res of Mono.Android: context, intents, manifest flags, resources.
using System.Collections.Generic;
using Android.Graphics.Drawables;

namespace Android.Content
{
    public abstract class Context { }

    public class Intent
    {
        readonly Dictionary<string, string> _extras = new Dictionary<string, string>();

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value : null;

        public bool HasExtra(string name) => _extras.ContainsKey(name);
    }
}

namespace Android.Content.PM
{
    [System.Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>
        /// In this stub any id gives a new Drawable, unlike Android, which throws
        /// Resources.NotFoundException for an unknown id.
        /// </summary>
        public Drawable GetDrawable(int id) => new Drawable(id);
    }
}
