/*
 * Resource kinds, numbered 0 to 21 with no gaps; None is 0, the default. Digits inside names are
 * not the values: Torso13 is 16 and Head01 is 18.
 */
namespace CodeBase.ResourceCode
{
    public enum ResourceType
    {
        None = 0,
        Money = 1,
        Toy = 2,
        RedMaterial = 3,
        BlueMaterial = 4,
        GreenMaterial = 5,
        Stuffing = 6,
        RedHead = 7,
        GreenHead = 8,
        RedBody = 9,
        GreenBody = 10,
        RedLegs = 11,
        GreenLegs = 12,
        Head13 = 13,
        Head14 = 14,
        Head15 = 15,
        Torso13 = 16,
        Legs13 = 17,
        Head01 = 18,
        Torso01 = 19,
        Core = 20,
        ShopItem = 21
    }
}
