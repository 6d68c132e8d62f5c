/*
 * Declares an int Rank that can be read and set.
 */
namespace Ranking
{
    public interface IRankeable
    {
        int Rank { get; set; }
    }
}
