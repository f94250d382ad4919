/*
 * The output formats a print can use: PDF or HTML.
 */
namespace Skup.Models.Settings
{
    public enum PrintLayout
    {
        Pdf, Html
    }
}
