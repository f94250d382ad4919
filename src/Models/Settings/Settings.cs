/*
 * Settings hold only the chosen print layout.
 */
namespace Skup.Models.Settings
{
    public class Settings
    {
        public PrintLayout Layout { get; set; }
    }
}
