/*
 * Turns a monetary amount into its written-out words.
 */
namespace Skup.Models.Spelling
{
    public interface ISpeller
    {
        string SpellAmount(decimal amount);
    }
}
