using UnityEngine;

namespace CodeBase.ShopCode
{
    /// <summary>
    /// Finds the scene's view for a kind of game system.
    /// </summary>
    public static class SystemsWrapper
    {
        public static CashRegisterController GetUnitView(GameMonobeh _kind)
        {
            return _kind == GameMonobeh.CashFlow ? Object.FindObjectOfType<CashRegisterController>() : null;
        }
    }
}
