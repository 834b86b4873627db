/*
 * Callbacks a product receives when the user accepts or refuses its EULA.
 */
namespace fenrivo.Abstractions
{
    public interface IEulaHandler : IProduct
    {
        void user_agreed_to_eula();
        void user_refused_eula();
    }
}
