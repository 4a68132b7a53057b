// Stand-in for Xamarin.Essentials.FileSystem: the app's data folder is $BMI_DATA_DIR, else bmi_data under local app data.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>Environment variable naming the data folder (database and preferences).</summary>
        public const string DataDirVariable = "BMI_DATA_DIR";

        /// <summary>The data folder; read on each call, created if missing.</summary>
        public static string AppDataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable(DataDirVariable);
                if (string.IsNullOrWhiteSpace(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "bmi_data");
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }
}
