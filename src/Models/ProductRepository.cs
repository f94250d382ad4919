/*
 * Product storage on a Datagateway context. Queries return deferred, name-sorted results, and
 * writes save immediately. Update copies an incoming product onto the tracked row using an
 * AutoMapper map that the static constructor registers once.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;

namespace Skup.Models
{
    internal class ProductRepository : IProductRepository
    {
        static ProductRepository()
        {
            // A product-to-product map, so Update can copy every property onto an existing
            // instance.
            Mapper.CreateMap<Product, Product>();
        }

        private Datagateway gateway;

        public ProductRepository(Datagateway gateway)
        {
            this.gateway = gateway;
        }

        public IEnumerable<Product> GetAllProducts()
        {
            return gateway.Products.OrderBy(product => product.Name);
        }

        public IEnumerable<Product> GetVisibleProducts()
        {
            return gateway
                .Products
                .OrderBy(product => product.Name)
                .Where(product => product.Visible);
        }

        public Product Find(long id)
        {
            return gateway.Products.Find(id);
        }

        public void Insert(Product product)
        {
            gateway.Products.Add(product);

            gateway.SaveChanges();
        }

        /// <summary>
        /// Loads the tracked entity by Id and overwrites its properties from the argument, so the
        /// change tracker sees the differences that SaveChanges writes.
        /// </summary>
        public void Update(Product product)
        {
            var productToEdit = gateway.Products.Find(product.Id);

            Mapper.Map(product, productToEdit);

            gateway.SaveChanges();
        }
    }
}
