/*
 * Outcome kinds with fixed integer values, where None is 0 and the others run 1 to 7.
 */
namespace CodeBase.VisitorCode
{
    public enum ResultType
    {
        None = 0,
        OnlyQueue = 1,
        Queue = 2,
        Stage1 = 3,
        Market = 4,
        MarketDontHaveGirdFreeCell = 5,
        WithoutReaction = 6,
        MarketDontHaveFreeStorage = 7,
    }
}
