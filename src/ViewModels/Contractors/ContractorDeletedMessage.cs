/*
 * Empty class with no members; its instances carry no data beyond their type.
 */
using Skup.Models;

namespace Skup.ViewModels.Contractors
{
    public class ContractorDeletedMessage
    {
    }
}
