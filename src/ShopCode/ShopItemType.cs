/*
 * Shop item kinds: shelves 1 to 4, machines 5 to 8, then simpleScale at 9; None is 0.
 */
namespace CodeBase.ShopCode
{
    public enum ShopItemType
    {
        None = 0,
        FirstShelf = 1,
        SecondShelf = 2,
        ThirdShelf = 3,
        ForceShelf = 4,
        FirstMachine = 5,
        SecondMachine = 6,
        ThirdMachine = 7,
        AssemblyMachine = 8,
        simpleScale = 9
    }
}
