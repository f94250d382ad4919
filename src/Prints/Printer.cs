using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Skup.Models.Settings;

namespace Skup.Prints
{
    /// <summary>
    /// Prints a model through the HTML template of the given name (Templates/name.html beside the
    /// program): the model goes into the page as JSON, the page is written to the temp folder,
    /// turned into a PDF with wkhtmltopdf when the layout asks for it, and opened for the user.
    /// </summary>
    public class Printer<T> : IPrinter<T>
    {
        readonly string templateName;
        readonly ISettingsManager settingsManager;

        public Printer(string templateName, ISettingsManager settingsManager)
        {
            this.templateName = templateName;
            this.settingsManager = settingsManager;
        }

        public void Print(T printModel)
        {
            string template = File.ReadAllText(
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", templateName + ".html"), Encoding.UTF8);
            // The template reads the model from this placeholder in its script.
            string page = template.Replace("{{model}}", JsonConvert.SerializeObject(printModel));
            string path = Path.Combine(Path.GetTempPath(), string.Format("{0}-{1:N}.html", templateName, Guid.NewGuid()));
            File.WriteAllText(path, page, Encoding.UTF8);

            if (settingsManager.Get().Layout == PrintLayout.Pdf)
            {
                string pdfPath = Path.ChangeExtension(path, ".pdf");
                Run("wkhtmltopdf", string.Format("--quiet --encoding utf-8 \"{0}\" \"{1}\"", path, pdfPath));
                path = pdfPath;
            }
            Open(path);
        }

        static void Run(string fileName, string arguments)
        {
            var startInfo = new ProcessStartInfo(fileName, arguments) { UseShellExecute = false };
            using (Process process = Process.Start(startInfo))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(string.Format("{0} zakończył się kodem {1}.", fileName, process.ExitCode));
                }
            }
        }

        /// <summary>
        /// Windows opens the document in its default program; Mono cannot shell-open an existing
        /// file, so elsewhere the path goes to xdg-open.
        /// </summary>
        static void Open(string path)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                Process.Start(path);
            }
            else
            {
                Process.Start(new ProcessStartInfo("xdg-open", string.Format("\"{0}\"", path)) { UseShellExecute = false });
            }
        }
    }
}
