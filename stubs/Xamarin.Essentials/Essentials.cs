// Stand-in for Xamarin.Essentials (no NuGet here serves it): the app's data folder and the launcher that opens a file.
// The phone has no viewer here: a file opened reaches whoever drives the app through Launcher.FileOpenRequested.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory => Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "AppData")).FullName;
    }

    public class ReadOnlyFile
    {
        public ReadOnlyFile(string fullPath) { FullPath = fullPath; }
        public string FullPath { get; }
    }

    public class OpenFileRequest
    {
        public ReadOnlyFile File { get; set; }
    }

    public static class Launcher
    {
        /// <summary>The stand-in's platform side: raised for each file that the app opens.</summary>
        public static event EventHandler<OpenFileRequest> FileOpenRequested;

        public static Task OpenAsync(OpenFileRequest request)
        {
            FileOpenRequested?.Invoke(null, request);
            return Task.CompletedTask;
        }
    }
}
