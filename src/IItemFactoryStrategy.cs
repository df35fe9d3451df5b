/// <summary>
/// Item store contract: read a count, add, check and remove items.
/// </summary>
public interface IItemFactoryStrategy
{
    double GetItemCount(int itemId);

    bool AddItem(DYItemDTO itemDTO);

    bool ReduceItem(DYItemDTO itemDTO);

    bool CanReduceItem(DYItemDTO itemDTO);
}
