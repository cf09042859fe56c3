/*
 * Kinds of game system; SystemsWrapper resolves only CashFlow to a view.
 */
namespace CodeBase.ShopCode
{
    public enum GameMonobeh
    {
        None = 0,
        CashFlow = 1,
    }
}
