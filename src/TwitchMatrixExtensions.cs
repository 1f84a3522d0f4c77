public static class TwitchMatrixExtensions
{
    // The upper 3x3 (rotation and scale) of an engine matrix, as the game's math types use it.
    public static float[,] ToTwitchMatrix(this UnityEngine.Matrix4x4 m)
    {
        float[,] result = new float[3, 3];
        for (int row = 0; row < 3; row++)
        {
            for (int column = 0; column < 3; column++)
            {
                result[row, column] = m[row, column];
            }
        }
        return result;
    }
}
