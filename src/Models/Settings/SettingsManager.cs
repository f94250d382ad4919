/*
 * Returns new settings with the PDF layout on every call; nothing is read from storage.
 */
namespace Skup.Models.Settings
{
    public class SettingsManager : ISettingsManager
    {
        public Settings Get()
        {
            return new Settings
            {
                Layout = PrintLayout.Pdf
            };
        }
    }
}
