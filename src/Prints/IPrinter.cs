/*
 * Prints a model of type T, so each kind of print supplies its own model type.
 */
namespace Skup.Prints
{
    public interface IPrinter<T>
    {
        void Print(T printModel);
    }
}
