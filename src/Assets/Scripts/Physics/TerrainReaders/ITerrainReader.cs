/*
 * Declares a method that returns an array of terrain point values for a given time.
 */
namespace Assets.Scripts.Physics.TerrainReaders
{
    public interface ITerrainReader
    {
        float[] GetTerrainPoints(float time);
    }
}
