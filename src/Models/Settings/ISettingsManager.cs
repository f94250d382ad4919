/*
 * Supplies the application's settings object.
 */
namespace Skup.Models.Settings
{
    public interface ISettingsManager
    {
        Settings Get();
    }
}
