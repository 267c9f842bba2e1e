/*
 * Delivery types numbered from 1: Collect is 1, Delivery is 2 and Free is 3.
 */
namespace CrossCutting.Helpers
{
    public static class Enums
    {
        public static class Delivery
        {
            public enum Types
            {
                Collect = 1,
                Delivery,
                Free
            }
        }
    }
}
