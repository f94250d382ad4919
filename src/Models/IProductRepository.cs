/*
 * Product storage that offers all products or only visible ones, plus lookup by id, insert and
 * update.
 */
using System.Collections.Generic;

namespace Skup.Models
{
    public interface IProductRepository
    {
        IEnumerable<Product> GetAllProducts();

        IEnumerable<Product> GetVisibleProducts();

        Product Find(long id);

        void Insert(Product product);

        void Update(Product product);
    }
}
