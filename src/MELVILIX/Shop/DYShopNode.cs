/*
 * Shop contracts: one-time and repeated UI setup, and item init from typed data.
 */
namespace MELVILIX.Shop
{
    public interface IShop
    {
        void InitUI();
        void InitOnce();
        void RefreshUI();
    }

    public interface IShopNodeItem<T>
    {
        void InitUI(T data);
    }
}
