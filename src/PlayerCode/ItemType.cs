/*
 * Item kinds; values 3 to 8 have lowercase names, and None, 0, is the default.
 */
namespace CodeBase.PlayerCode
{
    public enum ItemType
    {
        None = 0,
        Shotgun = 1,
        Knife = 2,
        head = 3,
        torso = 4,
        legs = 5,
        cargo = 6,
        weapon = 7,
        resource = 8
    }
}
