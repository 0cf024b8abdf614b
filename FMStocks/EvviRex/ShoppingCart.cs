/*
 * Defines a cart class whose buy call takes an account ID.
 */
namespace EvviRex
{
    public class ShoppingCart
    {
        public ShoppingCart()
        {
            
        }

        public void ExecuteBuy(int AccountID)
        {
            
        }
    }
}
