/*
 * Declares an empty POSInventoryPOROModule class with no members.
 */
namespace POSInventoryPOROModule
{
    public class POSInventoryPOROModule
    {
    }
}
