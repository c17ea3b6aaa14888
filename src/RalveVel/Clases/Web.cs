/*
 * Offers small helpers for URLs and files. One helper checks with a HEAD request whether a URL
 * answers, another writes bytes into the app data folder and returns the path, and a third opens a
 * file with the platform launcher. Failures are swallowed and turned into false, an empty string
 * or a console message.
 */
using System;
using System.IO;

namespace RalveVel.Clases
{
    public static class Web
    {

        public static bool fileURLExists(string sURL)
        {
            try
            {
                System.Net.HttpWebResponse response = null;
                System.Net.HttpWebRequest request =
                    (System.Net.HttpWebRequest)System.Net.WebRequest.Create(sURL);
                request.Method = "HEAD";

                try
                {
                    // The timeout is 300 milliseconds, so a slow server counts as missing.
                    request.Timeout = 300;
                    response = (System.Net.HttpWebResponse)request.GetResponse();
                    return true;
                }
                catch
                {
                    // Any error, including a 404 or a timeout, yields false.
                    return false;
                }
                finally
                {
                    // Don't forget to close your response.
                    if (response != null)
                    {
                        response.Close();
                    }
                }
            }
            catch
            {
                // Covers failures from WebRequest.Create, such as a malformed URL.
                return false;
            }
        }

        public static string SaveFile(byte[] fileBytes, string filename)
        {
            try
            {
                var filePath = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, filename);

                // Any existing file with that name is removed first, so a repeated save replaces
                // it.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                File.WriteAllBytes(filePath, fileBytes);
                return filePath;
            }
            catch
            {
                // An empty string signals failure; callers must test for it before using the path.
                return "";
            }
        }



        public static void AbrirPDF(string rutaPDF)
        {
            try
            {
                // OpenAsync is not awaited, so only errors thrown synchronously reach this catch.
                Xamarin.Essentials.Launcher.OpenAsync(new Xamarin.Essentials.OpenFileRequest
                {
                    File = new Xamarin.Essentials.ReadOnlyFile(rutaPDF)
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error al abrir el PDF: " + ex.Message);
            }
        }
    }
}
