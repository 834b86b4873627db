/*
 * Exposes a product's name and a second name string, perr_product_name.
 */
namespace fenrivo.Abstractions
{
    public interface IProduct
    {
        string product_name { get; }
        string perr_product_name { get; }
    }
}
