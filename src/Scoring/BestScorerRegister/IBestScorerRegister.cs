/*
 * Declares storing a best score and reading it back, with the getter returning a bool alongside
 * the score it passes out.
 */
namespace Scoring.BestScorerRegister
{
    public interface IBestScorerRegister
    {
        void SetBestScore(int score);
        bool GetBestScore(out int score);
    }
}
