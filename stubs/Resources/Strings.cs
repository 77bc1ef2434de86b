// Stand-in for the client's hidden strings. The texts that these calls stand for are not shown:
// each call answers a placeholder made of its number alone.
namespace PELDEBEX.Client.Resources
{
    public static class Strings
    {
        public static string IIrqw6aUab(int index)
        {
            return "[" + index + "]";
        }
    }
}
