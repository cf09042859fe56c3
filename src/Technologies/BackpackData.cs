/*
 * Immutable backpack capacity, built by TechnologiesData from the Backpack level.
 */
namespace CodeBase.Technologies
{
    public class BackpackData
    {
        public BackpackData(int _capacity)
        {
            Capacity = _capacity;
        }

        public int Capacity { get; }
    }
}
